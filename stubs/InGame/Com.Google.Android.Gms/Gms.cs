// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms) that src's interfaces name:
// Status, PendingResult<R>, GoogleApiClient, PlayerStats, Stats_LoadPlayerStatsResultObject. Plain holders.
using Com.Google.Android.Gms.Games.Stats;

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
        public int StatusCode;
        public string StatusMessage;
        public Status(int statusCode, string statusMessage = null) { StatusCode = statusCode; StatusMessage = statusMessage; }
        public bool isSuccess() { return StatusCode == 0; }
        public int getStatusCode() { return StatusCode; }
    }

    public class GoogleApiClient
    {
        public bool Connected;
        public bool isConnected() { return Connected; }
    }

    /// <summary>A result to come: setResultCallback gets it once it is set (at once when already set).</summary>
    public class PendingResult<R> where R : Result
    {
        private R m_result;
        private bool m_done;
        private ResultCallback<R> m_callback;

        public void setResult(R result)
        {
            m_result = result;
            m_done = true;
            m_callback?.onResult(result);
        }

        public void setResultCallback(ResultCallback<R> callback)
        {
            m_callback = callback;
            if (m_done)
            {
                callback.onResult(m_result);
            }
        }

        public R await() { return m_result; }
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
        public float AverageSessionLength;
        public int DaysSinceLastPlayed;
        public int NumberOfPurchases;
        public int NumberOfSessions;
        public float getAverageSessionLength() { return AverageSessionLength; }
        public int getDaysSinceLastPlayed() { return DaysSinceLastPlayed; }
        public int getNumberOfPurchases() { return NumberOfPurchases; }
        public int getNumberOfSessions() { return NumberOfSessions; }
    }

    public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        public Common.Api.Status Status;
        public PlayerStats PlayerStats;
        public Common.Api.Status getStatus() { return Status; }
        public PlayerStats getPlayerStats() { return PlayerStats; }
    }
}
