/*
 * A result that carries the loaded player stats as well as its status.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats_LoadPlayerStatsResult : global::Com.Google.Android.Gms.Common.Api.Result
	{
		PlayerStats getPlayerStats();
	}
}
