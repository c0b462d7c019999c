/*
 * Runs one play-through as a state machine. Start draws a random example order for the first
 * level. NextExample moves to the next example, and to the next level when the current one is used
 * up, and arranges its answer slots; SelectOption or Pass ends the turn. Each step checks the
 * state it requires and throws InvalidOperationException otherwise, so calls go Start, then
 * NextExample and SelectOption in turn until GameOver or GameCompleted; Reset returns to
 * NotStarted. Bonus points are kept per level and turned into a GameResult when the game ends,
 * while events report level and whole-game achievements to subscribers.
 */
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Extensions;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Models;
using System;
using System.Linq;

namespace Schnittkraftmeister
{
    public sealed class Game
    {
        /// <summary>
        /// Static, so all games draw from one shared generator.
        /// </summary>
        private static readonly Random Random = new Random();

        public Player Player { get; private set; }
        public GameData Data { get; private set; }
        public int StartLevelIndex { get; private set; }
        public GameStates State { get; private set; }
        public int? CurrentLevelIndex { get; private set; }
        public EnumerableList<int> ExampleIndices { get; private set; }
        public int? CurrentExampleIndex { get; private set; }
        /// <summary>
        /// Three answer slots for the current example. Exactly one is null, and choosing it counts
        /// as correct; the other two hold option indices that end the game when chosen.
        /// </summary>
        public EnumerableList<int?> CurrentOptionIndices { get; private set; }
        /// <summary>
        /// Bonus points per correctly answered example, keyed by level index; a level gets its
        /// entry when play enters it.
        /// </summary>
        public EnumerableDictionary<int, EnumerableList<float>> LevelsBonusPoints { get; private set; }
        public GameResult Result { get; private set; }

        /// <summary>
        /// Both arguments are required; Reset then puts the game into NotStarted.
        /// </summary>
        public Game(Player player, GameData gameData)
        {
            if (player == null)
            {
                throw new ArgumentNullException("player");
            }
            if (gameData == null)
            {
                throw new ArgumentNullException("gameData");
            }
            Player = player;
            Data = gameData;
            Reset();
        }

        public void Reset()
        {
            StartLevelIndex = 0;
            State = GameStates.NotStarted;
            CurrentLevelIndex = null;
            ExampleIndices = null;
            CurrentExampleIndex = null;
            CurrentOptionIndices = null;
            LevelsBonusPoints = new EnumerableDictionary<int, EnumerableList<float>>(0);
            Result = null;
        }

        public void Start(int startLevelIndex = 0)
        {
            if (startLevelIndex >= Data.Levels.Count)
            {
                throw new ArgumentOutOfRangeException("startLevelIndex");
            }
            AssertState(GameStates.NotStarted);
            StartLevelIndex = startLevelIndex;
            CurrentLevelIndex = startLevelIndex;
            var level = Data.Levels[startLevelIndex];
            ExampleIndices = Random.NextDistinct(level.Length, level.Examples.Count);
            // Entering a level always creates its bonus list, which SelectOption appends to.
            LevelsBonusPoints[startLevelIndex] = new EnumerableList<float>(0);
            State = GameStates.ReadyToProceed;
        }

        public void NextExample()
        {
            AssertState(GameStates.ReadyToProceed);
            var level = Data.Levels[CurrentLevelIndex.Value];
            // The first call after Start takes the first drawn example; later calls take the one
            // after the current example in ExampleIndices.
            if (CurrentExampleIndex == null)
            {
                CurrentExampleIndex = ExampleIndices[0];
            }
            else
            {
                var index = ExampleIndices.IndexOf(CurrentExampleIndex.Value) + 1;
                // The previous example was the level's last, so play moves to the next level with
                // a fresh example order and bonus list. This never runs past the last level,
                // because finishing that level sets GameCompleted, after which NextExample throws.
                if (index == ExampleIndices.Count)
                {
                    CurrentLevelIndex++;
                    level = Data.Levels[CurrentLevelIndex.Value];
                    ExampleIndices = Random.NextDistinct(level.Length, level.Examples.Count);
                    LevelsBonusPoints[CurrentLevelIndex.Value] = new EnumerableList<float>(0);
                    index = 0;
                }
                CurrentExampleIndex = ExampleIndices[index];
            }
            var example = level.Examples[CurrentExampleIndex.Value];
            // Two option indices are drawn and placed around one null slot at a random position.
            // For example, rnd = 2 gives [opt0, opt1, null] and rnd = 0 gives [null, opt0, opt1].
            var correctIndices = Random.NextDistinct(2, example.Options.Count);
            var optionIndices = new int?[3];
            var rnd = Random.Next(3);
            optionIndices[rnd] = null;
            optionIndices[(rnd + 1) % 3] = correctIndices[0];
            optionIndices[(rnd + 2) % 3] = correctIndices[1];
            CurrentOptionIndices = new EnumerableList<int?>(optionIndices);
            State = GameStates.AwaitingInput;
        }

        public void SelectOption(int selectedIndex, float expedition)
        {
            AssertState(GameStates.AwaitingInput);
            // Expedition is clamped to 0..1, so it scales the bonus between nothing and the full
            // MaxPoints - MinPoints range.
            expedition = Math.Min(1f, expedition);
            expedition = Math.Max(0f, expedition);
            var wrongOptionSelected = CurrentOptionIndices[selectedIndex];
            // A non-null slot is a wrong answer. The current level's bonuses are dropped before
            // the result is built, so a level left unfinished this way adds no points.
            if (wrongOptionSelected != null)
            {
                LevelsBonusPoints.Remove(CurrentLevelIndex.Value);
                SetGameResult();
                State = GameStates.GameOver;
            }
            else
            {
                var level = this.GetCurrentLevel();
                // For example, MinPoints 10, MaxPoints 30 and expedition 0.25 give 5 bonus points.
                // SetGameResult later adds MinPoints back, so this answer is worth 15.
                var bonusPoints = (level.MaxPoints - level.MinPoints)*expedition;
                LevelsBonusPoints[CurrentLevelIndex.Value].Add(bonusPoints);
                var isLevelCompleted = ExampleIndices.IndexOf(CurrentExampleIndex.Value) == ExampleIndices.Count - 1;
                if (isLevelCompleted)
                {
                    var levelCompletedState = GetCompletedState(level, LevelsBonusPoints[CurrentLevelIndex.Value]);
                    Achievement achievement = null;
                    // The achievement is chosen only when a handler is attached, and it is passed
                    // to that handler.
                    if (LevelCompleted != null)
                    {
                        achievement = levelCompletedState == LevelCompletedStates.Completed ? level.CompletedAchievement : level.CompletedQuicklyAchievement;
                        LevelCompleted(this, new LevelCompletedEventArgs(achievement));
                    }
                    if (CurrentLevelIndex.Value == Data.Levels.Count - 1)
                    {
                        // The loop reads bonus lists for every level from 0, and those exist only
                        // when the game began at level 0, so a game started at a later level never
                        // raises AllLevelsCompleted.
                        if (StartLevelIndex == 0 && AllLevelsCompleted != null)
                        {
                            var allCompletedQuickly = true;
                            for (var otherLevelIndex = 0; otherLevelIndex <= CurrentLevelIndex.Value; otherLevelIndex++)
                            {
                                if (GetCompletedState(Data.Levels[otherLevelIndex], LevelsBonusPoints[otherLevelIndex]) != LevelCompletedStates.CompletedQuickly)
                                {
                                    allCompletedQuickly = false;
                                    break;
                                }
                            }
                            achievement = allCompletedQuickly ? Data.AllLevelsCompletedQuicklyAchievement : Data.AllLevelsCompletedAchievement;
                            AllLevelsCompleted(this, new AllLevelsCompletedEventArgs(achievement));
                        }
                        SetGameResult();
                        State = GameStates.GameCompleted;
                        // Returns early so the state is not set back to ReadyToProceed.
                        return;
                    }
                }
                State = GameStates.ReadyToProceed;
            }
        }

        /// <summary>
        /// Unlike a wrong answer, passing keeps the current level's bonuses, so the answered
        /// examples of an unfinished level still count toward the result.
        /// </summary>
        public void Pass()
        {
            AssertState(GameStates.AwaitingInput);
            State = GameStates.GameOver;
            SetGameResult();
        }

        /// <summary>
        /// Sums MinPoints plus the bonus for each answered example over all recorded levels; for
        /// example, bonuses 5, 0 and 20 in a level with MinPoints 10 give 45. One completion state
        /// is added per recorded level, in dictionary enumeration order.
        /// </summary>
        private void SetGameResult()
        {
            Result = new GameResult
            {
                Player = Player,
                DateTime = DateTime.Now,
                Points = 0f,
                LevelCompletedStates = new EnumerableList<LevelCompletedStates>(LevelsBonusPoints.Count)
            };
            foreach (var entry in LevelsBonusPoints)
            {
                var level = Data.Levels[entry.Key];
                var bonusPoints = entry.Value;
                Result.Points += bonusPoints.Sum(bp => level.MinPoints + bp);
                Result.LevelCompletedStates.Add(GetCompletedState(level, bonusPoints));
            }
        }

        /// <summary>
        /// Raised when the last example of a level is answered correctly, carrying that level's
        /// Completed or CompletedQuickly achievement.
        /// </summary>
        public event LevelCompletedEventHandler LevelCompleted;

        public class LevelCompletedEventArgs : EventArgs
        {
            public Achievement Achievement { get; private set; }

            public LevelCompletedEventArgs(Achievement achievement)
            {
                Achievement = achievement;
            }
        }

        public delegate void LevelCompletedEventHandler(Game game, LevelCompletedEventArgs e);

        public event AllLevelsCompletedEventHandler AllLevelsCompleted;

        public class AllLevelsCompletedEventArgs : EventArgs
        {
            public Achievement Achievement { get; private set; }

            public AllLevelsCompletedEventArgs(Achievement achievement)
            {
                Achievement = achievement;
            }
        }

        public delegate void AllLevelsCompletedEventHandler(Game game, AllLevelsCompletedEventArgs e);

        /// <summary>
        /// Guards every public step; the message names the current state and the required one.
        /// </summary>
        private void AssertState(GameStates requiredState)
        {
            if (State != requiredState)
            {
                throw new InvalidOperationException("Wrong game state: " + State + "(required state: " + requiredState + ")");
            }
        }

        /// <summary>
        /// A level with fewer bonuses than its Length is NotCompleted. Otherwise the average bonus,
        /// as a share of the bonus range, is compared with 1 - QuicklyTimeLimit/TotalTimeLimit. For
        /// example, a 20 s quick limit out of 60 s requires about 0.667, so an average share of 0.7
        /// gives CompletedQuickly and 0.6 gives Completed.
        /// </summary>
        private static LevelCompletedStates GetCompletedState(Level level, EnumerableList<float> examplesBonusPoints)
        {
            if (examplesBonusPoints.Count < level.Length)
            {
                return LevelCompletedStates.NotCompleted;
            }
            var completedResult = examplesBonusPoints.Sum() / level.Length / (level.MaxPoints - level.MinPoints);
            var requiredResult = 1f - (float)level.QuicklyTimeLimit.Ticks / (float)level.TotalTimeLimit.Ticks;
            if (completedResult < requiredResult)
            {
                return LevelCompletedStates.Completed;
            }
            return LevelCompletedStates.CompletedQuickly;
        }
    }
}
