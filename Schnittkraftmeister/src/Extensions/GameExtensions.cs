using System.Linq;

using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Models;

namespace Schnittkraftmeister.Extensions
{
    /// <summary>
    /// Game extensions.
    /// </summary>
    public static class GameExtensions
    {
        /// <summary>
        /// Retrieves the current level instance at the current &lt;paramref name="game"/&gt; state.
        /// </summary>
        /// <param name="game">The game to operate on.</param>
        /// <returns>The current level instance or null of there is no current level.</returns>
        public static Level GetCurrentLevel(this Game game)
        {
            // The current level index must be set whenever the game is initialized, or the cast
            // throws.
            return game == null || game.State == GameStates.NotStarted ? null : game.Data.Levels[(int)game.CurrentLevelIndex];
        }

        /// <summary>
        /// Retrieves the current example instance at the current &lt;paramref name="game"/&gt; state.
        /// </summary>
        /// <param name="game">The game to operate on.</param>
        /// <returns>The current example instance or null of there is no current example.</returns>
        public static Example GetCurrentExample(this Game game)
        {
            return game == null || game.State == GameStates.NotStarted || game.CurrentExampleIndex == null ? null : game.GetCurrentLevel().Examples[(int)game.CurrentExampleIndex];
        }

        /// <summary>
        /// Retrieves the indices of the correct and incorrect options in &lt;paramref name="game"/&gt; for the currently solved example.
        /// </summary>
        /// <param name="game">The game to operate on.</param>
        /// <returns>If &lt;paramref name="game"/&gt; is initialized, an array with the indices of the correct and incorrect options in &lt;paramref name="game"/&gt;, null otherwise.</returns>
        public static int[] GetCorrectIncorrectOptionIndices(this Game game)
        {
            if (game == null || game.State == GameStates.NotStarted)
            {
                return null;
            }

            // The correct option is marked by a null entry; the other two indices follow
            // cyclically, e.g. correct 2 gives {2, 0, 1}.
            var correctOptionIndex = game.CurrentOptionIndices.IndexOf(null);
            // Assumes exactly three options.
            return new int[] { correctOptionIndex, (correctOptionIndex + 1) % 3, (correctOptionIndex + 2) % 3 };
        }

        /// <summary>
        /// Returns the sum of all points the user gathered in &lt;paramref name="game"/&gt; for the currently running level.
        /// </summary>
        /// <param name="game">The game to operate on.</param>
        /// <returns>The sum of all points the user gathered in &lt;paramref name="game"/&gt; for the currently running level.</returns>
        public static float GetCurrentLevelPoints(this Game game)
        {
            if (game == null || game.State == GameStates.NotStarted || game.CurrentLevelIndex == null)
            {
                return 0.0f;
            }
            var currentLevel = (int)game.CurrentLevelIndex;

            if (!game.LevelsBonusPoints.ContainsKey(currentLevel))
            {
                return 0.0f;
            }

            var currentLevelInstance = game.Data.Levels[currentLevel];
            // Each answered example is worth the level minimum plus its bonus, e.g. min 10 with
            // bonuses 2 and 5 gives 27.
            return game.LevelsBonusPoints[currentLevel].Select(bp => currentLevelInstance.MinPoints + bp).Sum();
        }

        /// <summary>
        /// Returns the sum of all points the user gathered in &lt;paramref name="game"/&gt; for the previous levels except the currently running.
        /// </summary>
        /// <param name="game">The game to operate on.</param>
        /// <returns>The sum of all points the user gathered in &lt;paramref name="game"/&gt; for the previous levels except the currently running.</returns>
        public static float GetPreviousLevelsPoints(this Game game)
        {
            if (game == null || game.State == GameStates.NotStarted || game.CurrentLevelIndex == null)
            {
                return 0.0f;
            }

            // Previous levels count the minimum for every example in the level, e.g. min 10,
            // length 5, bonuses summing 8 gives 58.
            return game.LevelsBonusPoints.Where(lbp => lbp.Key != game.CurrentLevelIndex).Select(lbp => game.Data.Levels[lbp.Key].MinPoints * game.Data.Levels[lbp.Key].Length + lbp.Value.Sum()).Sum();
        }
    }
}
