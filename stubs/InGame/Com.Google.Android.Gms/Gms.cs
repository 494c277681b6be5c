// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms) that src's interfaces name:
// Status, PendingResult<R>, GoogleApiClient, PlayerStats, Stats_LoadPlayerStatsResultObject. Plain holders.
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
        public int StatusCode;
        public bool isSuccess() => StatusCode == 0;
    }

    public class GoogleApiClient { }

    /// <summary>Hands the result to the callback once both are set.</summary>
    public class PendingResult<R> where R : Result
    {
        R m_result;
        bool m_done;
        ResultCallback<R> m_callback;
        public void setResult(R result) { m_result = result; m_done = true; m_callback?.onResult(result); }
        public void setResultCallback(ResultCallback<R> callback) { m_callback = callback; if (m_done) callback.onResult(m_result); }
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
        public int NumberOfSessions;
        public int getNumberOfSessions() => NumberOfSessions;
    }

    public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        public Status Status;
        public PlayerStats PlayerStats;
        public Status getStatus() => Status;
        public PlayerStats getPlayerStats() => PlayerStats;
    }
}
