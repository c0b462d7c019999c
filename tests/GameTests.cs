/*
 * Unit tests of the Game model on two levels from TestData, with no device involved. Each test
 * advances the game with AnswerRight, where the argument is the share of time left and values
 * above 1 are clamped. The tests then check the points, the game state, the per-level completion
 * states and the achievements raised through the LevelCompleted and AllLevelsCompleted events.
 */
using System;
using System.Collections.Generic;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Extensions;
using Schnittkraftmeister.Models;
using Xunit;

namespace Schnittkraftmeister.Tests
{
    public class GameTests
    {
        /// <summary>
        /// A fresh game per test for one player over the two test levels.
        /// </summary>
        private readonly Game Game = new Game(new Player("id", "name"), TestData.TwoLevels());

        [Fact]
        public void RightAnswersEarnTheMinimumPlusABonusByTheTimeLeft()
        {
            Game.Start();
            Game.AnswerRight(0.5f);
            Game.AnswerRight(0.5f);
            Game.AnswerRight(1f);
            // Two answers with half the time left score 15 each and make up the finished first
            // level. A full-time answer scores 20, which fits a minimum plus the time share of the
            // spread up to the maximum.
            Assert.Equal(15f + 15f, Game.GetPreviousLevelsPoints());
            Assert.Equal(20f, Game.GetCurrentLevelPoints());
            Game.AnswerRight(2f); // clamped to 1
            Assert.Equal(GameStates.GameCompleted, Game.State);
            Assert.Equal(15f + 15f + 20f + 20f, Game.Result.Points);
            // Level one was slow, so it is only Completed; level two at full time is
            // CompletedQuickly.
            Assert.Equal(new[] { LevelCompletedStates.Completed, LevelCompletedStates.CompletedQuickly }, Game.Result.LevelCompletedStates);
        }

        [Fact]
        public void AWrongAnswerDropsTheCurrentLevelsPointsWhilePassingKeepsThem()
        {
            Game.Start();
            Game.AnswerRight(0.5f);
            Game.AnswerRight(0.5f);
            Game.AnswerRight(0.5f);
            Game.NextExample();
            // The null entry in CurrentOptionIndices marks the answer's slot, and the next slot
            // modulo 3 is a wrong one.
            var wrongIndex = (Game.CurrentOptionIndices.IndexOf(null) + 1) % 3;
            Game.SelectOption(wrongIndex, 1f);
            Assert.Equal(GameStates.GameOver, Game.State);
            // Only level one's 30 remain; the 15 already earned in level two are dropped.
            Assert.Equal(30f, Game.Result.Points);
            Assert.Equal(new[] { LevelCompletedStates.Completed }, Game.Result.LevelCompletedStates);

            Game.Reset();
            Game.Start();
            Game.AnswerRight(0.5f);
            Game.AnswerRight(0.5f);
            Game.AnswerRight(0.5f);
            Game.NextExample();
            Game.Pass();
            Assert.Equal(GameStates.GameOver, Game.State);
            // Passing keeps level two's 15, giving 30 + 15 = 45, but the level counts as not
            // completed.
            Assert.Equal(45f, Game.Result.Points);
            Assert.Equal(new[] { LevelCompletedStates.Completed, LevelCompletedStates.NotCompleted }, Game.Result.LevelCompletedStates);
        }

        [Fact]
        public void LevelAndAllLevelsAchievementsFollowTheSpeedAndTheStartLevel()
        {
            var levelAchievements = new List<Achievement>();
            var allLevelsAchievements = new List<Achievement>();
            Game.LevelCompleted += (g, e) => levelAchievements.Add(e.Achievement);
            Game.AllLevelsCompleted += (g, e) => allLevelsAchievements.Add(e.Achievement);

            Game.Start();
            Game.AnswerRight(0.5f);
            Game.AnswerRight(0.5f);
            Game.AnswerRight(1f);
            Game.AnswerRight(1f);
            Assert.Equal(new[] { Game.Data.Levels[0].CompletedAchievement, Game.Data.Levels[1].CompletedQuicklyAchievement }, levelAchievements);
            Assert.Equal(new[] { Game.Data.AllLevelsCompletedAchievement }, allLevelsAchievements);

            Game.Reset();
            Game.Start();
            for (var i = 0; i < 4; i++) Game.AnswerRight(1f);
            // Four answers at full time complete every level quickly, so the quickly variant of
            // the all-levels achievement is raised.
            Assert.Same(Game.Data.AllLevelsCompletedQuicklyAchievement, allLevelsAchievements[1]);

            // A run that starts at a later level completes the game without the all-levels achievement.
            Game.Reset();
            // Starting at level index 1 plays only level two, and the all-levels event stays at
            // its two earlier entries.
            Game.Start(1);
            Game.AnswerRight(1f);
            Game.AnswerRight(1f);
            Assert.Equal(GameStates.GameCompleted, Game.State);
            Assert.Equal(2, allLevelsAchievements.Count);
        }

        [Fact]
        public void CallsOutOfOrderThrow()
        {
            // Before Start there is no current level or option split, and the level points are
            // zero.
            Assert.Null(Game.GetCurrentLevel());
            Assert.Null(Game.GetCorrectIncorrectOptionIndices());
            Assert.Equal(0f, Game.GetCurrentLevelPoints());
            Assert.Throws<InvalidOperationException>(() => Game.NextExample());
            Assert.Throws<InvalidOperationException>(() => Game.Pass());
            // Index 2 is past the two levels.
            Assert.Throws<ArgumentOutOfRangeException>(() => Game.Start(2));
            Game.Start();
            Assert.Throws<InvalidOperationException>(() => Game.Start());
            // An option can be chosen only after NextExample has served an example, and
            // NextExample cannot run twice in a row.
            Assert.Throws<InvalidOperationException>(() => Game.SelectOption(0, 1f));
            Game.NextExample();
            Assert.Throws<InvalidOperationException>(() => Game.NextExample());
        }
    }
}
