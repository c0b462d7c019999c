namespace Schnittkraftmeister.Enums
{
    /// <summary>
    /// This class is used to know what type of content to display on the scores screen:
    /// the leaderboard list or the achievements list.
    /// </summary>
    public enum ScoresContentTypes
    {
        /// <summary>
        /// Leaderboard is the zero value and so the default list shown.
        /// </summary>
        Leaderboard, Achievements
    }
}
