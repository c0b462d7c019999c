/*
 * Runs the game screen. It loads the game data and the player, then builds a Game or reuses the
 * last one, and turns its state into bindable properties and animated show/hide steps for
 * interface elements. A visit starts in NavigateToAsync. After that, each example ends either in
 * ConfirmSelectedOptionAsync or, when the countdown driven by TimerTick runs out, in
 * PassGameAsync. That leads to the next example, a level or final achievement, or the game-over
 * view. Back, restart and scores all leave through NavigateFromAsync or RestartGameAsync, which
 * must hide exactly what the current Game.State left visible. UserInteractionEnabled is switched
 * off while each animation sequence runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Extensions;
using System.IO;
using Schnittkraftmeister.Interfaces;
using Schnittkraftmeister.Models;

namespace Schnittkraftmeister.ViewModels
{
    public sealed class SharedGameViewModel : ViewModelBase<GameInterfaceElements, IGameScreenController>
    {
        /// <summary>
        /// Reads the live state of the current Game and raises no change notification of its own.
        /// </summary>
        public GameStates GameState { get { return Game.State; } }

        #region example

        /// <summary>
        /// Each property below has a private setter that raises NotifyPropertyChanged only when the
        /// value differs. Uri compares by value through its overloaded operator, but the Uri[]
        /// properties compare by reference, so any newly built array notifies even if its contents
        /// are unchanged.
        /// </summary>
        private ExampleTypes _typeValue;
        public const string TypeValuePropertyName = "TypeValue";
        public ExampleTypes TypeValue
        {
            get { return _typeValue; }
            private set
            {
                if (_typeValue != value)
                {
                    _typeValue = value;
                    NotifyPropertyChanged(TypeValuePropertyName);
                }
            }
        }

        private Uri _designationImageUri;
        public const string DesignationImageUriPropertyName = "DesignationImageUri";
        public Uri DesignationImageUri
        {
            get { return _designationImageUri; }
            private set
            {
                if (_designationImageUri != value)
                {
                    _designationImageUri = value;
                    NotifyPropertyChanged(DesignationImageUriPropertyName);
                }
            }
        }

        /// <summary>
        /// One image per displayed option slot, in the order of Game.CurrentOptionIndices; it is
        /// built in UpdateExampleUris.
        /// </summary>
        private Uri[] _optionImageUris;
        public const string OptionImageUrisPropertyName = "OptionImageUris";
        public Uri[] OptionImageUris
        {
            get { return _optionImageUris; }
            private set
            {
                if (_optionImageUris != value)
                {
                    _optionImageUris = value;
                    NotifyPropertyChanged(OptionImageUrisPropertyName);
                }
            }
        }

        /// <summary>
        /// Slot of the correct option after an answer or a timeout; null while an example is still
        /// being answered.
        /// </summary>
        private int? _correctOptionIndex;
        public const string CorrectOptionIndexPropertyName = "CorrectOptionIndex";
        public int? CorrectOptionIndex
        {
            get { return _correctOptionIndex; }
            private set
            {
                if (_correctOptionIndex != value)
                {
                    _correctOptionIndex = value;
                    NotifyPropertyChanged(CorrectOptionIndexPropertyName);
                }
            }
        }

        /// <summary>
        /// Parallel to OptionImageUris, with a null entry for the slot that shows the answer; the
        /// whole array stays null when the example has no corrections.
        /// </summary>
        private Uri[] _correctionImageUris;
        public const string CorrectionImageUrisPropertyName = "CorrectionImageUris";
        public Uri[] CorrectionImageUris
        {
            get { return _correctionImageUris; }
            private set
            {
                if (_correctionImageUris != value)
                {
                    _correctionImageUris = value;
                    NotifyPropertyChanged(CorrectionImageUrisPropertyName);
                }
            }
        }

        /// <summary>
        /// Set by Game_LevelCompleted. ConfirmSelectedOptionAsync treats a non-null value as the
        /// sign that the last answer finished a level, and it clears the value again after showing
        /// the achievement.
        /// </summary>
        private Uri _levelCompletedAchievementPictureUri;
        public const string LevelCompletedAchievementPictureUriPropertyName = "LevelCompletedAchievementPictureUri";
        public Uri LevelCompletedAchievementPictureUri
        {
            get { return _levelCompletedAchievementPictureUri; }
            private set
            {
                if (_levelCompletedAchievementPictureUri != value)
                {
                    _levelCompletedAchievementPictureUri = value;
                    NotifyPropertyChanged(LevelCompletedAchievementPictureUriPropertyName);
                }
            }
        }

        private string _levelCompletedAchievementDegree;
        public const string LevelCompletedAchievementDegreePropertyName = "LevelCompletedAchievementDegree";
        public string LevelCompletedAchievementDegree
        {
            get { return _levelCompletedAchievementDegree; }
            private set
            {
                if (_levelCompletedAchievementDegree != value)
                {
                    _levelCompletedAchievementDegree = value;
                    NotifyPropertyChanged(LevelCompletedAchievementDegreePropertyName);
                }
            }
        }

        private string _levelCompletedAchievementDescription;
        public const string LevelCompletedAchievementDescriptionPropertyName = "LevelCompletedAchievementDescription";
        public string LevelCompletedAchievementDescription
        {
            get { return _levelCompletedAchievementDescription; }
            private set
            {
                if (_levelCompletedAchievementDescription != value)
                {
                    _levelCompletedAchievementDescription = value;
                    NotifyPropertyChanged(LevelCompletedAchievementDescriptionPropertyName);
                }
            }
        }

        /// <summary>
        /// Set by Game_AllLevelsCompleted. ConfirmSelectedOptionAsync uses a non-null value to
        /// switch to the final achievement screen, and StartGame clears it.
        /// </summary>
        private Uri _allLevelsCompletedAchievementPictureUri;
        public const string AllLevelsCompletedAchievementPictureUriPropertyName = "AllLevelsCompletedAchievementPictureUri";
        public Uri AllLevelsCompletedAchievementPictureUri
        {
            get { return _allLevelsCompletedAchievementPictureUri; }
            private set
            {
                if (_allLevelsCompletedAchievementPictureUri != value)
                {
                    _allLevelsCompletedAchievementPictureUri = value;
                    NotifyPropertyChanged(AllLevelsCompletedAchievementPictureUriPropertyName);
                }
            }
        }

        /// <summary>
        /// Slot the user currently has selected (0 to 2). It is reset to 1, the middle of three,
        /// whenever a new example starts.
        /// </summary>
        public int? SelectedOptionIndex { get; set; }

        private string _progressText;
        public const string ProgressTextPropertyName = "ProgressText";
        public string ProgressText
        {
            get { return _progressText; }
            private set
            {
                if (_progressText != value)
                {
                    _progressText = value;
                    NotifyPropertyChanged(ProgressTextPropertyName);
                }
            }
        }

        private string _scoreText;
        public const string ScoreTextPropertyName = "ScoreText";
        public string ScoreText
        {
            get { return _scoreText; }
            private set
            {
                if (_scoreText != value)
                {
                    _scoreText = value;
                    NotifyPropertyChanged(ScoreTextPropertyName);
                }
            }
        }

        #endregion example

        #region TimeIndicator

        /// <summary>
        /// Countdown for the current example. It starts at 10 and each TimerTick removes one;
        /// ConfirmSelectedOptionAsync passes it to the Game as tenths, so 7 becomes 0.7.
        /// </summary>
        private int _timeIndicatorValue;
        public const string TimeIndicatorValuePropertyName = "TimeIndicatorValue";
        public int TimeIndicatorValue
        {
            get { return _timeIndicatorValue; }
            private set
            {
                if (_timeIndicatorValue != value)
                {
                    _timeIndicatorValue = value;
                    NotifyPropertyChanged(TimeIndicatorValuePropertyName);
                }
            }
        }

        #endregion TimeIndicator

        /// <summary>
        /// Null until the first NavigateToAsync and again after an aborted game. It is kept across
        /// visits so that a finished game's summary can be shown again.
        /// </summary>
        private Game Game;

        /// <summary>
        /// To be called if the user agreed on leaving the game.
        /// </summary>
        public async Task ConfirmAbortingGameButton_Tapped()
        {
            UserInteractionEnabled = false;
            // The aborted game's ticks must not count down the next game.
            Skm.StopTimer();
            // Only the dialog is hidden; the game elements stay visible until NavigateFromAsync
            // hides them according to the AwaitingInput state.
            await HideInterfaceElementsAsync(TimeSpan.FromMilliseconds(250),
                GameInterfaceElements.AbortGameDialog);
            UserInteractionEnabled = true;

            // NavigateFromAsync still reads Game to decide what to hide, so Game is dropped only
            // afterwards. A null Game makes the next NavigateToAsync build a new one, which
            // matters because that method throws for the AwaitingInput state.
            await NavigateFromAsync();
            if (ScreenController != null) ScreenController.NavigateBack();

            // Declare incompletetly played game as uncompleted.
            Game = null;
        }

        /// <summary>
        /// To be called if the user decided against leaving the game.
        /// </summary>
        public async Task CancelAbortingGameButton_Tapped()
        {
            // Closes the confirmation dialog and leaves the running game and its timer untouched.
            UserInteractionEnabled = false;
            await HideInterfaceElementsAsync(TimeSpan.FromMilliseconds(250),
                GameInterfaceElements.AbortGameDialog);
            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Maps an option slot (0, 1, 2) to the feedback element drawn over that slot; every index
        /// into it is a slot number.
        /// </summary>
        private readonly GameInterfaceElements[] OptionSelectionFeedbacks = new GameInterfaceElements[]
        {
            GameInterfaceElements.FirstOptionSelectionFeedback,
            GameInterfaceElements.SecondOptionSelectionFeedback,
            GameInterfaceElements.ThirdOptionSelectionFeedback
        };

        /// <summary>
        /// VisibleInterfaceElements tracks what is currently shown; BackButton_Tapped and
        /// ConfirmSelectedOptionAsync test it with Contains.
        /// </summary>
        internal SharedGameViewModel(AbstractSkm skm)
            : base(skm)
        {
            // HINT typical: ~20 elements
            VisibleInterfaceElements = new Helpers.EnumerableList<GameInterfaceElements>(20);
        }

        /// <summary>
        /// Loads data and player, creates a Game when needed, subscribes to its level events and
        /// then rebuilds the view for whichever of the three states the game is in. Any other state
        /// throws InvalidOperationException.
        /// </summary>
        public override async Task NavigateToAsync()
        {
            NavigateTo();

            UserInteractionEnabled = false;

            // Both loads are started before either is awaited, so they run at the same time.
            var loadGameDataTask = Skm.GetGameDataAsync();
            var loadPlayerTask = Skm.GetPlayerAsync();

            // show indicator in case of taking more then 50ms
            var delayTask = Task.Delay(50);
            // WhenAny returns as soon as any of the three tasks finishes. The busy indicator
            // therefore appears only if neither load has finished within 50 ms; if one load
            // finishes first, the other is awaited in the else branch without an indicator.
            if (await Task.WhenAny(delayTask, loadGameDataTask, loadPlayerTask) == delayTask)
            {
                await ShowInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    GameInterfaceElements.BusyIndicator);

                await Task.WhenAll(loadGameDataTask, loadPlayerTask);

                await HideInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    GameInterfaceElements.BusyIndicator);
            }
            else
            {
                await Task.WhenAll(loadGameDataTask, loadPlayerTask);
            }

            // Result is read only after WhenAll, so both tasks have completed and these calls do
            // not block.
            var gameData = loadGameDataTask.Result;
            var player = loadPlayerTask.Result;

            // The Game is replaced when either the loaded data or the player differs from the one
            // it was built with; otherwise its state, such as a finished game, is kept.
            if (Game == null || Game.Data != gameData || Game.Player != player)
                Game = new Game(player, gameData);

            // These handlers are removed again in NavigateFromAsync. The pairing keeps handlers
            // from being added twice on repeated visits.
            Game.LevelCompleted += Game_LevelCompleted;
            Game.AllLevelsCompleted += Game_AllLevelsCompleted;

            switch (Game.State)
            {
                // start new game
                case GameStates.NotStarted:
                    StartGame();

                    // FlashIntro: Show intro in an animation that flashes once.
                    await FlashIntro();

                    // StartGame ran before the intro; the first example is fetched only now, and
                    // its images and texts are refreshed for it.
                    Game.NextExample();

                    SelectedOptionIndex = 1;

                    UpdateExampleUris();
                    UpdateProgressAndScoreText();

                    // TimeIndicatorValue is set before the indicator is shown so that it appears
                    // full.
                    TimeIndicatorValue = 10;

                    await ShowInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.BackButton,
                        GameInterfaceElements.Status,
                        GameInterfaceElements.TimeIndicator);

                    await ShowInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.Designation,
                        GameInterfaceElements.Type,
                        GameInterfaceElements.Options);

                    // The timer starts only after all elements are visible, so the countdown does
                    // not run during the animations. Each tick calls TimerTick.
                    Skm.StartTimer(Game.GetCurrentLevel().TotalTimeLimit, TimerTick);
                    break;

                // game already played - show info
                case GameStates.GameCompleted:
                    await ShowInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.BackButton,
                        GameInterfaceElements.AllLevelsCompletedAchievement,
                        GameInterfaceElements.RestartButton,
                        GameInterfaceElements.ScoresButton,
                        GameInterfaceElements.Status);
                    break;

                // game already played - show summary again
                case GameStates.GameOver:
                    await ShowInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.BackButton,
                        GameInterfaceElements.RestartButton,
                        GameInterfaceElements.ScoresButton,
                        GameInterfaceElements.Status,
                        GameInterfaceElements.GameOverHeading,
                        GameInterfaceElements.TimeIndicator);

                    // With corrections, only the feedback on the slot whose CurrentOptionIndices
                    // entry is null, which is the slot showing the answer (see UpdateExampleUris),
                    // is shown again together with the corrections. Without corrections, all three
                    // feedbacks are shown, which matches what PassGameAsync leaves visible.
                    if (Game.GetCurrentExample().Corrections != null)
                    {
                        var selectedOptionFeedbackIndex =
                            Game.CurrentOptionIndices.IndexOf(null); // null indicates implicit selection
                        await ShowInterfaceElementsAsync(
                            DefaultAnimationDuration,
                            GameInterfaceElements.Designation,
                            GameInterfaceElements.Type,
                            GameInterfaceElements.Options,
                            OptionSelectionFeedbacks[selectedOptionFeedbackIndex],
                            GameInterfaceElements.Corrections);
                    }
                    else
                    {
                        await ShowInterfaceElementsAsync(
                            DefaultAnimationDuration,
                            GameInterfaceElements.Designation,
                            GameInterfaceElements.Type,
                            GameInterfaceElements.Options,
                            GameInterfaceElements.FirstOptionSelectionFeedback,
                            GameInterfaceElements.SecondOptionSelectionFeedback,
                            GameInterfaceElements.ThirdOptionSelectionFeedback);
                    }
                    break;

                default:
                    throw new InvalidOperationException(
                        "cannot navigate to while in game state " + Game.State);
            }

            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Hides what NavigateToAsync or the game flow showed for the current state and detaches
        /// the level event handlers. It uses the same state-by-state element lists, so any change
        /// to what a state shows must be repeated here and in RestartGameAsync.
        /// </summary>
        protected override async Task NavigateFromAsync()
        {
            NavigateFrom();

            UserInteractionEnabled = false;

            Game.LevelCompleted -= Game_LevelCompleted;
            Game.AllLevelsCompleted -= Game_AllLevelsCompleted;

            switch (Game.State)
            {
                case GameStates.AwaitingInput:
                    // Content is hidden before the header, the reverse of the order in which it
                    // was shown.
                    await HideInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.Designation,
                        GameInterfaceElements.Type,
                        GameInterfaceElements.Options);

                    await HideInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.BackButton,
                        GameInterfaceElements.Status,
                        GameInterfaceElements.TimeIndicator);

                    break;

                case GameStates.GameCompleted:
                    await HideInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.BackButton,
                        GameInterfaceElements.AllLevelsCompletedAchievement,
                        GameInterfaceElements.RestartButton,
                        GameInterfaceElements.ScoresButton,
                        GameInterfaceElements.Status);
                    break;

                case GameStates.GameOver:
                    // Uses the same null-slot rule as NavigateToAsync to find which feedback
                    // element is visible.
                    if (Game.GetCurrentExample().Corrections != null)
                    {
                        var selectedOptionFeedbackIndex =
                            Game.CurrentOptionIndices.IndexOf(null); // null indicates implicit selection
                        await HideInterfaceElementsAsync(
                            DefaultAnimationDuration,
                            GameInterfaceElements.Designation,
                            GameInterfaceElements.Type,
                            GameInterfaceElements.Options,
                            OptionSelectionFeedbacks[selectedOptionFeedbackIndex],
                            GameInterfaceElements.Corrections);
                    }
                    else
                    {
                        await HideInterfaceElementsAsync(
                            DefaultAnimationDuration,
                            GameInterfaceElements.Designation,
                            GameInterfaceElements.Type,
                            GameInterfaceElements.Options,
                            GameInterfaceElements.FirstOptionSelectionFeedback,
                            GameInterfaceElements.SecondOptionSelectionFeedback,
                            GameInterfaceElements.ThirdOptionSelectionFeedback);
                    }

                    await HideInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.BackButton,
                        GameInterfaceElements.RestartButton,
                        GameInterfaceElements.ScoresButton,
                        GameInterfaceElements.Status,
                        GameInterfaceElements.GameOverHeading,
                        GameInterfaceElements.TimeIndicator);

                    break;

                default:
                    throw new InvalidOperationException(
                        "cannot navigate from while in game state " + Game.State);
            }

            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Submits the selected slot. A wrong answer ends the game with feedback and, if there are
        /// points, a reported result. A right answer may show a level or final achievement and then
        /// moves on to the next example while the Game is ReadyToProceed. A null or out-of-range
        /// SelectedOptionIndex throws before any state changes.
        /// </summary>
        public async Task ConfirmSelectedOptionAsync()
        {
            if (SelectedOptionIndex == null || SelectedOptionIndex < 0 || SelectedOptionIndex >= 3)
                throw new ArgumentOutOfRangeException("SelectedOptionIndex");

            UserInteractionEnabled = false;
            // The timer is stopped before the Game is told about the answer so that a late
            // TimerTick cannot pass an example that has already been answered.
            Skm.StopTimer();
            Game.SelectOption(SelectedOptionIndex.Value, TimeIndicatorValue / 10.0F);

            // Element [0] is used as the correct slot and [1] and [2] as the other two. For
            // example, with [0, 1, 2] and slot 2 selected, the answer is wrong and the remaining
            // incorrect slot is 1.
            var optionIndices = Game.GetCorrectIncorrectOptionIndices();
            CorrectOptionIndex = optionIndices[0];

            if (SelectedOptionIndex.Value != optionIndices[0])
            {
                // HINT fast flash
                await ShowInterfaceElementsAsync(TimeSpan.FromMilliseconds(200), OptionSelectionFeedbacks[SelectedOptionIndex.Value]);
                await Task.Delay(50);

                if (Game.GetCurrentExample().Corrections != null)
                {
                    // When corrections exist, the flash on the wrongly chosen slot is removed and
                    // only the correct slot is marked beside the corrections.
                    await HideInterfaceElementsAsync(TimeSpan.FromMilliseconds(200), OptionSelectionFeedbacks[SelectedOptionIndex.Value]);

                    UpdateProgressAndScoreText();

                    await ShowInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        OptionSelectionFeedbacks[optionIndices[0]],
                        GameInterfaceElements.Corrections,
                        GameInterfaceElements.BusyIndicator,
                        GameInterfaceElements.GameOverHeading,
                        GameInterfaceElements.RestartButton,
                        GameInterfaceElements.ScoresButton);
                }
                else
                {
                    UpdateProgressAndScoreText();

                    // The selected slot's feedback is already showing, so adding the correct slot
                    // and the remaining incorrect slot leaves all three marked.
                    var otherOptionIndex = SelectedOptionIndex.Value == optionIndices[2] ? optionIndices[1] : optionIndices[2];
                    await ShowInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        OptionSelectionFeedbacks[optionIndices[0]],
                        OptionSelectionFeedbacks[otherOptionIndex],
                        GameInterfaceElements.BusyIndicator,
                        GameInterfaceElements.GameOverHeading,
                        GameInterfaceElements.RestartButton,
                        GameInterfaceElements.ScoresButton);
                }

                // The result is reported only when points were scored. The busy indicator shown
                // above is hidden in either case.
                if (Game.Result.Points > 0)
                {
                    await Skm.ReportGameResultAsync(Game.Result);
                }
                await HideInterfaceElementsAsync(
                    TimeSpan.FromMilliseconds(200),
                    GameInterfaceElements.BusyIndicator);
            }
            else
            {
                await ShowInterfaceElementsAsync(
                    TimeSpan.FromMilliseconds(200),
                    OptionSelectionFeedbacks[optionIndices[0]]);
                UpdateProgressAndScoreText();
                await Task.Delay(50);

                // A null value means the answer did not complete a level, so only the current
                // example is hidden before the next one is shown.
                if (LevelCompletedAchievementPictureUri == null)
                {
                    await HideInterfaceElementsAsync(DefaultAnimationDuration,
                        GameInterfaceElements.Designation,
                        GameInterfaceElements.Type,
                        GameInterfaceElements.Options,
                        OptionSelectionFeedbacks[optionIndices[0]]);
                }
                else
                {
                    // The header is hidden as well, so the achievement is shown on its own. The
                    // TimeIndicator check further down brings the header back if play continues.
                    await HideInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.BackButton,
                        GameInterfaceElements.Designation,
                        GameInterfaceElements.Type,
                        GameInterfaceElements.Options,
                        OptionSelectionFeedbacks[optionIndices[0]],
                        GameInterfaceElements.TimeIndicator,
                        GameInterfaceElements.Status);

                    await ShowInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.LevelCompletedAchievement);
                    await Task.Delay(2300);
                    await HideInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.LevelCompletedAchievement);
                    // Clearing these values matters because the null test above is the only signal
                    // that a level was completed. Without it, the next correct answer would show
                    // the achievement again.
                    LevelCompletedAchievementPictureUri = null;
                    LevelCompletedAchievementDegree = null;
                    LevelCompletedAchievementDescription = null;

                    // The final achievement screen stays up with restart and scores. Here the
                    // result is reported without the points check used on the game-over paths.
                    if (AllLevelsCompletedAchievementPictureUri != null)
                    {
                        await ShowInterfaceElementsAsync(
                            DefaultAnimationDuration,
                            GameInterfaceElements.AllLevelsCompletedAchievement,
                            GameInterfaceElements.Status);
                        await ShowInterfaceElementsAsync(
                            DefaultAnimationDuration,
                            GameInterfaceElements.BackButton,
                            GameInterfaceElements.BusyIndicator,
                            GameInterfaceElements.RestartButton,
                            GameInterfaceElements.ScoresButton);

                        await Skm.ReportGameResultAsync(Game.Result);

                        await HideInterfaceElementsAsync(
                            DefaultAnimationDuration,
                            GameInterfaceElements.BusyIndicator);
                    }
                }

                // When the Game is not ReadyToProceed, for example after the last level, nothing
                // more is shown and the current view stays.
                if (Game.State == GameStates.ReadyToProceed)
                {
                    CorrectOptionIndex = null;
                    Game.NextExample();

                    SelectedOptionIndex = 1;

                    UpdateExampleUris();
                    UpdateProgressAndScoreText();

                    TimeIndicatorValue = 10;

                    // The header is missing only when the level-completed branch hid it, so it is
                    // shown again before the next example.
                    if (!VisibleInterfaceElements.Contains(GameInterfaceElements.TimeIndicator))
                    {
                        await ShowInterfaceElementsAsync(
                            DefaultAnimationDuration,
                            GameInterfaceElements.BackButton,
                            GameInterfaceElements.TimeIndicator,
                            GameInterfaceElements.Status);
                    }

                    await ShowInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.Designation,
                        GameInterfaceElements.Type,
                        GameInterfaceElements.Options);

                    Skm.StartTimer(Game.GetCurrentLevel().TotalTimeLimit, TimerTick);
                }
            }

            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Called by the timer started through Skm.StartTimer. As an async void method it has no
        /// caller to observe failures, so every exception is caught and logged here.
        /// </summary>
        private async void TimerTick()
        {
            try
            {
                // The value counts down from 10. When it reaches 0, the timer stops and the
                // example is passed as timed out; any other tick only updates the indicator.
                if (--TimeIndicatorValue == 0)
                {
                    Skm.StopTimer();
                    await PassGameAsync();
                }
            }
            catch (Exception e)
            {
                e.Log();
            }
        }

        /// <summary>
        /// Starts the Game and resets the bound example, progress and achievement values.
        /// NavigateToAsync and RestartGameAsync both call it before the intro and before the first
        /// NextExample.
        /// </summary>
        private void StartGame()
        {
            Game.Start(0);
            AllLevelsCompletedAchievementPictureUri = null;

            UpdateExampleUris();
            UpdateProgressAndScoreText();

            CorrectOptionIndex = null;
            AllLevelsCompletedAchievementPictureUri = null;
        }

        /// <summary>
        /// Handles a timeout. The Game records a pass, the correct slot is revealed with or without
        /// corrections, the game-over controls appear, and a result with points above zero is
        /// reported while the busy indicator shows.
        /// </summary>
        private async Task PassGameAsync()
        {
            UserInteractionEnabled = false;

            Game.Pass();

            UpdateProgressAndScoreText();

            var optionIndices = Game.GetCorrectIncorrectOptionIndices();
            CorrectOptionIndex = optionIndices[0];

            // This uses the same split as ConfirmSelectedOptionAsync: corrections mark only the
            // correct slot, and otherwise all three slots get feedback.
            if (Game.GetCurrentExample().Corrections != null)
            {
                await ShowInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    OptionSelectionFeedbacks[optionIndices[0]],
                    GameInterfaceElements.Corrections,
                    GameInterfaceElements.GameOverHeading,
                    GameInterfaceElements.RestartButton,
                    GameInterfaceElements.ScoresButton);
            }
            else
            {
                await ShowInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    GameInterfaceElements.FirstOptionSelectionFeedback,
                    GameInterfaceElements.SecondOptionSelectionFeedback,
                    GameInterfaceElements.ThirdOptionSelectionFeedback,
                    GameInterfaceElements.GameOverHeading,
                    GameInterfaceElements.RestartButton,
                    GameInterfaceElements.ScoresButton);
            }

            if (Game.Result.Points > 0)
            {
                await ShowInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    GameInterfaceElements.BusyIndicator);
                await Skm.ReportGameResultAsync(Game.Result);
                await HideInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    GameInterfaceElements.BusyIndicator);
            }

            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Only a finished game can be restarted: GameOver hides the summary view and GameCompleted
        /// hides the final achievement view. Any other state throws before anything is reset. After
        /// that, it follows the same start sequence as the NotStarted branch of NavigateToAsync.
        /// </summary>
        private async Task RestartGameAsync()
        {
            UserInteractionEnabled = false;

            switch (Game.State)
            {
                case GameStates.GameOver:
                    // Element [0] is the correct slot, whose feedback is still visible when the
                    // example has corrections.
                    var optionIndices = Game.GetCorrectIncorrectOptionIndices();

                    if (Game.GetCurrentExample().Corrections != null)
                    {
                        await HideInterfaceElementsAsync(
                            DefaultAnimationDuration,
                            GameInterfaceElements.BackButton,
                            GameInterfaceElements.RestartButton,
                            GameInterfaceElements.ScoresButton,
                            GameInterfaceElements.Status,
                            GameInterfaceElements.GameOverHeading,
                            GameInterfaceElements.TimeIndicator,
                            GameInterfaceElements.Designation,
                            GameInterfaceElements.Type,
                            GameInterfaceElements.Options,
                            OptionSelectionFeedbacks[optionIndices[0]],
                            GameInterfaceElements.Corrections);
                    }
                    else
                    {
                        await HideInterfaceElementsAsync(
                            DefaultAnimationDuration,
                            GameInterfaceElements.BackButton,
                            GameInterfaceElements.RestartButton,
                            GameInterfaceElements.ScoresButton,
                            GameInterfaceElements.Status,
                            GameInterfaceElements.GameOverHeading,
                            GameInterfaceElements.TimeIndicator,
                            GameInterfaceElements.Designation,
                            GameInterfaceElements.Type,
                            GameInterfaceElements.Options,
                            GameInterfaceElements.FirstOptionSelectionFeedback,
                            GameInterfaceElements.SecondOptionSelectionFeedback,
                            GameInterfaceElements.ThirdOptionSelectionFeedback);
                    }
                    break;

                case GameStates.GameCompleted:
                    await HideInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        GameInterfaceElements.BackButton,
                        GameInterfaceElements.AllLevelsCompletedAchievement,
                        GameInterfaceElements.RestartButton,
                        GameInterfaceElements.ScoresButton,
                        GameInterfaceElements.Status);
                    break;

                default:
                    throw new InvalidOperationException(
                        "cannot restart game from within state " + Game.State);
            }

            // The Game is reset first and then started by StartGame, which refreshes the bound
            // values for the empty state.
            Game.Reset();
            StartGame();

            // FlashIntro: Show intro in an animation that flashes once.
            await FlashIntro();

            Game.NextExample();

            SelectedOptionIndex = 1;

            UpdateExampleUris();
            UpdateProgressAndScoreText();

            TimeIndicatorValue = 10;

            await ShowInterfaceElementsAsync(
                DefaultAnimationDuration,
                GameInterfaceElements.BackButton,
                GameInterfaceElements.Status,
                GameInterfaceElements.TimeIndicator);

            await ShowInterfaceElementsAsync(
                DefaultAnimationDuration,
                GameInterfaceElements.Designation,
                GameInterfaceElements.Type,
                GameInterfaceElements.Options);

            // As in NavigateToAsync, the countdown starts only after the example is fully visible.
            Skm.StartTimer(Game.GetCurrentLevel().TotalTimeLimit, TimerTick);

            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Builds a relative Uri from the achievements folder and the picture name, and looks up
        /// the degree and description under Skm.LanguageCode. ConfirmSelectedOptionAsync displays
        /// these values and then clears them.
        /// </summary>
        private void Game_LevelCompleted(Game game, Game.LevelCompletedEventArgs e)
        {
            LevelCompletedAchievementPictureUri = new Uri(Path.Combine(Skm.AchievementsPathPrefix, e.Achievement.Picture), UriKind.Relative);
            LevelCompletedAchievementDegree = e.Achievement.Degree[Skm.LanguageCode];
            LevelCompletedAchievementDescription = e.Achievement.Description[Skm.LanguageCode];
        }

        /// <summary>
        /// Only the picture is stored; its non-null value sends ConfirmSelectedOptionAsync to the
        /// final achievement screen.
        /// </summary>
        private void Game_AllLevelsCompleted(Game game, Game.AllLevelsCompletedEventArgs e)
        {
            AllLevelsCompletedAchievementPictureUri = new Uri(Path.Combine(Skm.AchievementsPathPrefix, e.Achievement.Picture), UriKind.Relative);
        }

        /// <summary>
        /// Shows the intro, holds it for 500 ms and hides it again, so the whole step lasts 500 ms
        /// plus two animation durations.
        /// </summary>
        private async Task FlashIntro()
        {
            await ShowInterfaceElementsAsync(DefaultAnimationDuration,
                GameInterfaceElements.Intro);
            await Task.Delay(TimeSpan.FromMilliseconds(500));
            await HideInterfaceElementsAsync(DefaultAnimationDuration,
                GameInterfaceElements.Intro);
        }

        /// <summary>
        /// The image properties are cleared first, so a null current example leaves no old images
        /// bound.
        /// </summary>
        private void UpdateExampleUris()
        {
            DesignationImageUri = null;
            OptionImageUris = null;
            CorrectionImageUris = null;

            var example = Game.GetCurrentExample();
            if (example != null)
            {
                var path = Skm.ExamplesPathPrefix;
                // Without its own Path, an example's files are looked up directly under
                // ExamplesPathPrefix.
                if (example.Path != null) path = Path.Combine(path, example.Path);

                TypeValue = example.Type;
                DesignationImageUri = new Uri(Path.Combine(path, example.Designation), UriKind.Relative);
                // A null entry in CurrentOptionIndices stands for the slot holding the answer. For
                // example, [2, null, 0] yields Options[2], Answer and Options[0].
                OptionImageUris = Game.CurrentOptionIndices.Select(oi => new Uri(Path.Combine(path,
                    oi != null ? example.Options[oi.Value] : example.Answer), UriKind.Relative)).ToArray();
                // Corrections are looked up per option index and language; the answer slot gets a
                // null Uri, so the array keeps its slot order.
                if (example.Corrections != null)
                    CorrectionImageUris = Game.CurrentOptionIndices.Select(oi => oi == null ? null :
                        new Uri(Path.Combine(path, example.Corrections[oi.Value][Skm.LanguageCode]), UriKind.Relative)).ToArray();
            }
        }

        /// <summary>
        /// Progress reads as level position and example position within the level. For example,
        /// level index 1 of 5 levels, with the current example third in ExampleIndices of a level
        /// of length 8, gives "L 2/5 3/8".
        /// </summary>
        private void UpdateProgressAndScoreText()
        {
            if (Game.State == GameStates.NotStarted
                || !Game.CurrentLevelIndex.HasValue
                || !Game.CurrentExampleIndex.HasValue)
            {
                // This placeholder is used before the game starts or while no level or example is
                // selected.
                ProgressText = "L 0/0 0/0";
            }
            else
            {
                ProgressText = String.Format("L {0}/{1} {2}/{3}",
                    Game.CurrentLevelIndex.Value + 1,
                    Game.Data.Levels.Count,
                    Game.ExampleIndices.IndexOf(Game.CurrentExampleIndex.Value) + 1,
                    Game.GetCurrentLevel().Length);
            }

            // Once the Game has a Result, the total points are shown. Before that, the current
            // level's points and the previous levels' points are each rounded and shown
            // separately.
            if (Game.Result != null)
            {
                ScoreText = String.Format("{0:0}", Game.Result.Points); // simply show scores.
            }
            else
            {
                ScoreText = String.Format("{0:0}/{1:0}", // show current level points / previous levels points
                    Math.Round(Game.GetCurrentLevelPoints()),
                    Math.Round(Game.GetPreviousLevelsPoints()));
            }
        }

        /// <summary>
        /// Back acts in three ways. It closes an open abort dialog, asks for confirmation while an
        /// example is being answered, and otherwise leaves the screen directly.
        /// </summary>
        public override async Task BackButton_Tapped()
        {
            UserInteractionEnabled = false;

            if (VisibleInterfaceElements.Contains(GameInterfaceElements.AbortGameDialog))
            {
                await HideInterfaceElementsAsync(TimeSpan.FromMilliseconds(250),
                    GameInterfaceElements.AbortGameDialog);
            }
            else if (Game.State == GameStates.AwaitingInput)
            {
                await ShowInterfaceElementsAsync(TimeSpan.FromMilliseconds(250),
                    GameInterfaceElements.AbortGameDialog);
            }
            else
            {
                await NavigateFromAsync();
                if (ScreenController != null) ScreenController.NavigateBack();    
            }

            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Fails with InvalidOperationException unless the game is in GameOver or GameCompleted,
        /// since those are the only states that show the restart button.
        /// </summary>
        public Task RestartButton_Tapped()
        {
            return RestartGameAsync();
        }

        /// <summary>
        /// NavigateFromAsync switches user interaction off and back on itself, so there is no extra
        /// toggling here.
        /// </summary>
        public async Task ScoresButton_Tapped()
        {
            await NavigateFromAsync();
            if (ScreenController != null) ScreenController.NavigateToScores();
        }
    }
}
