/*
 * Holds, for the difficulty fixed when it is built, the parsed levels and two achievements: one
 * for completing all levels and one for completing them quickly.
 */
using System.Collections.ObjectModel;
using Schnittkraftmeister.Enums;

namespace Schnittkraftmeister.Models
{
    /// <summary>
    /// The levels and achievements as parsed for one difficulty.
    /// </summary>
    public class GameData
    {
        public Difficulties Difficulty { get; private set; }
        public ReadOnlyCollection<Level> Levels { get; set; }
        public Achievement AllLevelsCompletedAchievement { get; set; }
        public Achievement AllLevelsCompletedQuicklyAchievement { get; set; }

        public GameData(Difficulties difficulty)
        {
            Difficulty = difficulty;
        }
    }
}
