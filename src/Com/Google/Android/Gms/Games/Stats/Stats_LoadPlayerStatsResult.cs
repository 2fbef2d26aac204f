namespace Com.Google.Android.Gms.Games.Stats
{
    using Com.Google.Android.Gms.Common.Api;

    /// <summary>
    /// <para>Result delivered when loading player stats.</para>
    /// <para>Player stats for the currently signed in player.</para>
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        /// <summary>
        /// <para>Returns non-null result data.</para>
        /// </summary>
        ///
        /// <returns>
        /// <para>player stats for the currently signed in player..</para>
        /// </returns>
        global::Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
    }
}
