/// <summary>
/// Holds, as compile-time constants, the ID strings that ScoresController passes to Google Play
/// Games and to its AchiveCondition entries.
/// </summary>
public static class GPGSIds
{
    public const string achievement_father_luck = "YOUR_ACHIEVEMENT_FATHER_LUCK_ID";
    public const string achievement_hunt_campaigner = "YOUR_ACHIEVEMENT_HUNT_CAMPAIGNER_ID";
    public const string achievement_nightmare_diver = "YOUR_ACHIEVEMENT_NIGHTMARE_DIVER_ID";
    public const string achievement_officer_child = "YOUR_ACHIEVEMENT_OFFICER_CHILD_ID";
    public const string achievement_fall_into = "YOUR_ACHIEVEMENT_FALL_INTO_ID";
    public const string achievement_true_faith = "YOUR_ACHIEVEMENT_TRUE_FAITH_ID";
    /// <summary>
    /// Used both to load the local user's score after sign-in and to report each new record.
    /// </summary>
    public const string leaderboard_maximum_score = "YOUR_LEADERBOARD_MAXIMUM_SCORE_ID";
    public const string achievement_cephalopod_ink = "YOUR_ACHIEVEMENT_CEPHALOPOD_INK_ID";
}
