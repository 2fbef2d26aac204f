namespace Com.Google.Android.Gms.Games.Stats
{
    using Com.Google.Android.Gms.Common.Api;

    /// <summary>
    /// <para>Contains methods to manage the current player's statistics. For instructions, check out this solution.</para>
    /// </summary>
    // incorrect return type jclass&lt;com.google.android.gms.games.stats.StatsStatusCodes&gt;
    public interface Stats
    {
        /// <summary>
        /// <para>Fetches the player's stats from the server. This is a signed-in only API. This API is NOT supported for game services player IDs.</para>
        /// </summary>
        ///
        /// <returns>
        /// <para>A <code> PendingResult </code>for <code> LoadPlayerStatsResult </code>.</para>
        /// </returns>
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }
}
