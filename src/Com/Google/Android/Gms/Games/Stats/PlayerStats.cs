namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// <para>Snapshot of player stats. For instructions on fetching player stats, check out this solution.</para>
    /// </summary>
    public interface PlayerStats
    {
        /// <summary>
        /// Lifetime player statistics exposed through the Android binding.
        /// </summary>
        float getAverageSessionLength();
        float getChurnProbability();
        int getDaysSinceLastPlayed();
        int getNumberOfPurchases();
        int getNumberOfSessions();
        float getSessionPercentile();
        float getSpendPercentile();
        float getSpendProbability();
        float getHighSpenderProbability();
        float getTotalSpendNext28Days();
    }
}
