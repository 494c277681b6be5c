// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms) that src's interfaces name:
// Status, PendingResult<R>, GoogleApiClient, PlayerStats, Stats_LoadPlayerStatsResultObject. Nothing calls
// into them, so they are plain holders.
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class GoogleApiClient { }

    public class PendingResult<R> where R : Result { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }

    public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        public Status Status;
        public PlayerStats PlayerStats;
        public Status getStatus() => Status;
        public PlayerStats getPlayerStats() => PlayerStats;
    }
}
