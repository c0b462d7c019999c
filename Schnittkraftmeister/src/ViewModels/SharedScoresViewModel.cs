using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Interfaces;
using Schnittkraftmeister.Models;

namespace Schnittkraftmeister.ViewModels
{
    #region SharedScoresViewModel Class

    /// <summary>
    /// Implements the scores screen logic and content controls.
    /// </summary>
    public class SharedScoresViewModel : ViewModelBase<ScoresInterfaceElements, IScreenController<ScoresInterfaceElements>>
    {
        #region Content

        #region CurrentContent Field

        private ScoresContentTypes _currentContent;

        /// <summary>
        /// Name of the <see cref="CurrentContent" /> property.
        /// </summary>
        public const string CurrentContentPropertyName = "CurrentContent";

        /// <summary>
        /// Gets the currently displayed content.
        /// </summary>
        /// <value>The currently displayed content.</value>
        public ScoresContentTypes CurrentContent
        {
            get
            {
                return _currentContent;
            }
            private set
            {
                if (_currentContent != value)
                {
                    _currentContent = value;
                    NotifyPropertyChanged(CurrentContentPropertyName);
                }
            }
        }

        #endregion // CurrentContent Field

        /// <summary>
        /// Gets the content scroll positions.
        /// </summary>
        /// <value>The content scroll positions.</value>
        public Dictionary<ScoresContentTypes, float> ContentScrollPositions { get; private set; }

        #region Leaderboard Property

        /// <summary>
        /// Name of the <see cref="Leaderboard" /> property.
        /// </summary>
        public const string LeaderboardPropertyName = "Leaderboard";

        /// <summary>
        /// Gets the displayed leaderboard.
        /// </summary>
        /// <value>The displayed leaderboard.</value>
        public List<GameResult> Leaderboard { get; private set; }

        #endregion // Leaderboard Property

        #region Achievements Property

        /// <summary>
        /// Name of the <see cref="Achievements" /> property.
        /// </summary>
        public const string AchievementsPropertyName = "Achievements";

        /// <summary>
        /// Gets the displayed achievements.
        /// </summary>
        /// <value>The displayed achievements.</value>
        public List<KeyValuePair<Achievement, AchievementViewModel>> Achievements { get; private set; }

        /// <summary>
        /// Represents the view model of an <see cref="Achievement" />.
        /// </summary>
        public class AchievementViewModel
        {
            /// <summary>
            /// Gets or sets the thumbnail URI.
            /// </summary>
            /// <value>The thumbnail URI.</value>
            public Uri ThumbnailUri { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="Achievement" /> has been achieved.
            /// </summary>
            /// <value><see langword="true"/>, if this <see cref="Achievement" /> has been achieved; otherwise <see langword="false"/>.</value>
            public bool Achieved { get; set; }
        }

        #endregion // Achievements Property

        #region PersonalBest Property

        private float? _personalBest;

        /// <summary>
        /// Name of the <see cref="PersonalBest" /> property.
        /// </summary>
        public const string PersonalBestPropertyName = "PersonalBest";

        /// <summary>
        /// Gets the displayed personal best.
        /// </summary>
        /// <value>The displayed personal best.</value>
        public float? PersonalBest
        {
            get
            {
                return _personalBest;
            }
            private set
            {
                if (_personalBest != value)
                {
                    _personalBest = value;
                    NotifyPropertyChanged(PersonalBestPropertyName);
                }
            }
        }

        #endregion // PersonalBest Property

        #region HighlightedScoreIndex Property

        private int? _highlightedScoreIndex;

        /// <summary>
        /// Name of the <see cref="HighlightedScoreIndex" /> property.
        /// </summary>
        public const string HighlightedScoreIndexPropertyName = "HighlightedScoreIndex";

        /// <summary>
        /// Gets the currently highlighted score index.
        /// </summary>
        /// <value>The currently highlighted score index.</value>
        public int? HighlightedScoreIndex
        {
            get
            {
                return _highlightedScoreIndex;
            }
            private set
            {
                if (_highlightedScoreIndex != value)
                {
                    _highlightedScoreIndex = value;
                    NotifyPropertyChanged(HighlightedScoreIndexPropertyName);
                }
            }
        }

        #endregion // HighlightedScoreIndex Property

        private ScoresInterfaceElements GetContentButtonActiveStateInterfaceElement(ScoresContentTypes content)
        {
            switch (content)
            {
                case ScoresContentTypes.Leaderboard: return ScoresInterfaceElements.LeaderboardButtonActiveState;
                case ScoresContentTypes.Achievements: return ScoresInterfaceElements.AchievementsButtonActiveState;
                default: throw new ArgumentException("content");
            }
        }

        /// <summary>
        /// A boolean value indicating whether <see cref="ReloadContentAsync" /> is currently in progress.
        /// </summary>
        /// <value><see langword="true"/> when <see cref="ReloadContentAsync" /> is currently in progress, otherwise <see langword="false"/>.</value>
        private bool ReloadingContent = false;

        #endregion // Content

        #region ViewModelBase<ScoresInterfaceElements,IScreenController<ScoresInterfaceElements>> Members

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedScoresViewModel" /> class.
        /// </summary>
        /// <param name="skm">The parent Skm-instance.</param>
        /// <exception cref="ArgumentNullException"><paramref name="skm"/> is <see langword="null"/>.</exception>
        protected internal SharedScoresViewModel(AbstractSkm skm) : base(skm)
        {
            // Capacity 13 for the visible element list. The constructor does not set
            // CurrentContent, so it starts with the enum's default value.
            VisibleInterfaceElements = new EnumerableList<ScoresInterfaceElements>(13);

            // Each content type keeps its own scroll offset, starting at the top.
            ContentScrollPositions = new Dictionary<ScoresContentTypes, float>() {
                { ScoresContentTypes.Leaderboard, 0 },
                { ScoresContentTypes.Achievements, 0 }
            };
        }

        /// <summary>
        /// Runs tasks which are executed when the parent screen is navigated to.
        /// </summary>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public async override Task NavigateToAsync()
        {
            // Call MVVM methods:
            NavigateTo();

            UserInteractionEnabled = false;

            // Content other than Leaderboard or Achievements shows nothing here. The active-state
            // element shown must match the one NavigateFromAsync later hides.
            switch (CurrentContent)
            {
                case ScoresContentTypes.Leaderboard:
                    await ShowInterfaceElementsAsync(DefaultAnimationDuration,
                        ScoresInterfaceElements.BusyIndicator,
                        ScoresInterfaceElements.BackButton,
                        ScoresInterfaceElements.DeleteScoresButton,
                        ScoresInterfaceElements.ScreenHeading,
                        ScoresInterfaceElements.PersonalBestLabel,
                        ScoresInterfaceElements.PersonalBestBorder,
                        ScoresInterfaceElements.ContentButtons,
                        ScoresInterfaceElements.LeaderboardButtonActiveState,
                        ScoresInterfaceElements.ContentBorder);

                    break;
                case ScoresContentTypes.Achievements:
                    await ShowInterfaceElementsAsync(DefaultAnimationDuration,
                        ScoresInterfaceElements.BusyIndicator,
                        ScoresInterfaceElements.BackButton,
                        ScoresInterfaceElements.DeleteScoresButton,
                        ScoresInterfaceElements.ScreenHeading,
                        ScoresInterfaceElements.PersonalBestLabel,
                        ScoresInterfaceElements.PersonalBestBorder,
                        ScoresInterfaceElements.ContentButtons,
                        ScoresInterfaceElements.AchievementsButtonActiveState,
                        ScoresInterfaceElements.ContentBorder);

                    break;
            }

            UserInteractionEnabled = true;

            // Data is loaded only after the frame is shown and interaction is enabled again, so
            // the busy indicator is visible while loading.
            await ReloadContentAsync();
        }

        /// <summary>
        /// Runs tasks which are executed when the parent screen is navigated away from.
        /// </summary>
        /// <returns>The <see cref="Task" /> object representing the asynchronous operation.</returns>
        protected async override Task NavigateFromAsync()
        {
            // Call MVVM methods:
            NavigateFrom();

            UserInteractionEnabled = false;

            // The scroll view is visible only after a reload finished. Otherwise the busy
            // indicator is still showing and is hidden instead.
            if (VisibleInterfaceElements.Contains(ScoresInterfaceElements.ContentScrollView))
            {
                await HideInterfaceElementsAsync(DefaultAnimationDuration,
                    ScoresInterfaceElements.PersonalBestValueLabel,
                    ScoresInterfaceElements.ContentScrollView);
            }
            else
            {
                await HideInterfaceElementsAsync(DefaultAnimationDuration,
                    ScoresInterfaceElements.BusyIndicator);
            }

            switch (CurrentContent)
            {
                case ScoresContentTypes.Leaderboard:
                    await HideInterfaceElementsAsync(DefaultAnimationDuration,
                        ScoresInterfaceElements.BackButton,
                        ScoresInterfaceElements.DeleteScoresButton,
                        ScoresInterfaceElements.ScreenHeading,
                        ScoresInterfaceElements.PersonalBestLabel,
                        ScoresInterfaceElements.PersonalBestBorder,
                        ScoresInterfaceElements.ContentButtons,
                        ScoresInterfaceElements.LeaderboardButtonActiveState,
                        ScoresInterfaceElements.ContentBorder);

                    break;
                case ScoresContentTypes.Achievements:
                    await HideInterfaceElementsAsync(DefaultAnimationDuration,
                        ScoresInterfaceElements.BackButton,
                        ScoresInterfaceElements.DeleteScoresButton,
                        ScoresInterfaceElements.ScreenHeading,
                        ScoresInterfaceElements.PersonalBestLabel,
                        ScoresInterfaceElements.PersonalBestBorder,
                        ScoresInterfaceElements.ContentButtons,
                        ScoresInterfaceElements.AchievementsButtonActiveState,
                        ScoresInterfaceElements.ContentBorder);

                    break;
            }

            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Shows a content.
        /// </summary>
        /// <param name="content">The content to show.</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public async Task ShowContentAsync(ScoresContentTypes content)
        {
            UserInteractionEnabled = false;

            // CurrentContent is still the old value here, so the old button's active state is
            // hidden. Passing content outside the two handled types throws ArgumentException.
            await HideInterfaceElementsAsync(TimeSpan.FromMilliseconds(100), GetContentButtonActiveStateInterfaceElement(CurrentContent));
            await ShowInterfaceElementsAsync(TimeSpan.FromMilliseconds(100), GetContentButtonActiveStateInterfaceElement(content));

            await HideInterfaceElementsAsync(TimeSpan.FromMilliseconds(150), ScoresInterfaceElements.ContentScrollView);

            // Switching content while the scroll view is hidden avoids showing the old content
            // re-laid out in the new template.
            CurrentContent = content;

            await ShowInterfaceElementsAsync(TimeSpan.FromMilliseconds(150), ScoresInterfaceElements.ContentScrollView);

            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Reloads the content.
        /// </summary>
        /// <returns>The task object representing the asynchronous operation.</returns>
        protected async Task ReloadContentAsync()
        {
            // Guards against overlapping reloads, for example navigation and delete confirmation
            // both triggering one. A second call returns immediately without waiting for the
            // running reload to finish.
            if (ReloadingContent)
            {
                return;
            }

            try
            {
                ReloadingContent = true;
                // The finally block always restores interaction, even when loading data throws.
                // That also re-enables interaction for callers that turned it off themselves
                // before awaiting this method.
                UserInteractionEnabled = false;

                // The old content is hidden first so stale data is never visible while the new
                // data loads.
                if (VisibleInterfaceElements.Contains(ScoresInterfaceElements.ContentScrollView))
                {
                    await HideInterfaceElementsAsync(DefaultAnimationDuration,
                        ScoresInterfaceElements.PersonalBestValueLabel,
                        ScoresInterfaceElements.ContentScrollView);
                }

                // Skips the fade-in if the indicator is already visible, as it is after navigation
                // or delete confirmation.
                if (!VisibleInterfaceElements.Contains(ScoresInterfaceElements.BusyIndicator))
                {
                    await ShowInterfaceElementsAsync(TimeSpan.FromMilliseconds(150), ScoresInterfaceElements.BusyIndicator);
                }

                // These are cleared before awaiting, so bindings that re-read them see no data
                // rather than stale data. PersonalBest must be null before the loop below, because
                // the loop compares against it.
                Leaderboard = null;
                Achievements = null;
                PersonalBest = null;

                var gameData = await Skm.GetGameDataAsync();
                var player = await Skm.GetPlayerAsync();
                var gameResults = await Skm.GetGameResultsAsync();

                // Sorted by points, highest first, so index 0 is the top result and the
                // highlighted index is a rank position. The OrderByDescending sort is stable, so
                // equal scores keep the order returned by GetGameResultsAsync.
                Leaderboard = gameResults.OrderByDescending(gr => gr.Points).ToList();
                int index = -1;
                for (int i = 0; i < Leaderboard.Count; i++)
                {
                    var gameResult = Leaderboard[i];
                    // Only a strictly higher score replaces the current best. With ties, the
                    // earliest position in the sorted list keeps the highlight. For example, if
                    // the player has two results of 500 at positions 2 and 4, index stays 2.
                    // PersonalBest is set through its property, so a change notification can fire
                    // on each improvement inside this loop.
                    if (gameResult.Player.Identifier == player.Identifier && (!PersonalBest.HasValue || gameResult.Points > PersonalBest))
                    {
                        PersonalBest = gameResult.Points;
                        index = i;
                    }
                }
                // Leaderboard has an auto-property setter that never raises change notifications.
                // The notification is sent once here, after the list is complete and sorted, so
                // bindings never see a half-built list.
                NotifyPropertyChanged(LeaderboardPropertyName);

                // -1 means the current player has no result in the list. It becomes null so the
                // view highlights nothing.
                HighlightedScoreIndex = index >= 0 ? index : new int?();

                // Capacity is two entries per level plus two for the all-levels achievements. For
                // example, 5 levels give 2 * (5 + 1) = 12 entries.
                Achievements = new List<KeyValuePair<Achievement, AchievementViewModel>>(2 * (gameData.Levels.Count + 1));

                // Create a visual representation of all possible achievements.
                foreach(var level in gameData.Levels)
                {
                    Achievements.Add(new KeyValuePair<Achievement, AchievementViewModel>(
                        level.CompletedAchievement,
                        new AchievementViewModel() { ThumbnailUri = new Uri(Path.Combine(Skm.AchievementsPathPrefix, level.CompletedAchievement.Thumbnail), UriKind.Relative), Achieved = false }));
                    Achievements.Add(new KeyValuePair<Achievement, AchievementViewModel>(
                        level.CompletedQuicklyAchievement,
                        new AchievementViewModel() { ThumbnailUri = new Uri(Path.Combine(Skm.AchievementsPathPrefix, level.CompletedQuicklyAchievement.Thumbnail), UriKind.Relative), Achieved = false }));
                }

                // Mark achievements for the current player.
                foreach (var gameResult in gameResults.Where(gr => gr.Player.Identifier == player.Identifier))
                {
                    // gameResult.LevelCompletedStates.Count should be equal gameData.Levels.Count but we want the
                    // code to work with different versions of the game data. Therefore only indices present in both lists are processed.
                    for (int i = 0; i < gameResult.LevelCompletedStates.Count; i++)
                    {
                        // The loop bound already guarantees the first check. The second check
                        // ignores states for levels that the game data does not contain.
                        if(i < gameResult.LevelCompletedStates.Count && i < gameData.Levels.Count)
                        {
                            var completedState = gameResult.LevelCompletedStates[i];
                            var level = gameData.Levels[i];
                            switch (completedState)
                            {
                                case LevelCompletedStates.Completed:
                                    // First() throws if the level's achievement was never added.
                                    // The lookup compares by reference (or by Achievement's own
                                    // equality), so it depends on the same instances being used as
                                    // in the loop above. If two levels share an achievement
                                    // instance, only the first entry is ever marked.
                                    Achievements.First(kvp => kvp.Key == level.CompletedAchievement).Value.Achieved = true;
                                    break;
                                case LevelCompletedStates.CompletedQuickly:
                                    // Completing quickly also counts as completing, so both the
                                    // regular and the quick achievement of the level are marked.
                                    Achievements.First(kvp => kvp.Key == level.CompletedAchievement).Value.Achieved = true;
                                    Achievements.First(kvp => kvp.Key == level.CompletedQuicklyAchievement).Value.Achieved = true;
                                    break;
                            }
                        }                  
                    }
                }

                // Mark achievements that are achieved when the game is completed.
                bool allLevelsCompleted = true;
                bool allLevelsCompletedQuickly = true;
                foreach(var level in gameData.Levels)
                {
                    // A level that is not completed makes both all-levels flags false, so the loop
                    // can stop early. With no levels, both flags stay true.
                    if(!Achievements.First(kvp => kvp.Key == level.CompletedAchievement).Value.Achieved)
                    {
                        allLevelsCompleted = allLevelsCompletedQuickly = false;
                        break;
                    }

                    // A level that was completed but not quickly only clears the quick flag. The
                    // loop continues so a later uncompleted level can still clear the regular
                    // flag.
                    if(!Achievements.First(kvp => kvp.Key == level.CompletedQuicklyAchievement).Value.Achieved)
                    {
                        allLevelsCompletedQuickly = false;
                    }
                }
                Achievements.Add(new KeyValuePair<Achievement, AchievementViewModel>(
                    gameData.AllLevelsCompletedAchievement,
                    new AchievementViewModel() { ThumbnailUri = new Uri(Path.Combine(Skm.AchievementsPathPrefix, gameData.AllLevelsCompletedAchievement.Thumbnail), UriKind.Relative), Achieved = allLevelsCompleted }));
                Achievements.Add(new KeyValuePair<Achievement, AchievementViewModel>(
                    gameData.AllLevelsCompletedQuicklyAchievement,
                    new AchievementViewModel() { ThumbnailUri = new Uri(Path.Combine(Skm.AchievementsPathPrefix, gameData.AllLevelsCompletedQuicklyAchievement.Thumbnail), UriKind.Relative), Achieved = allLevelsCompletedQuickly }));

                // Achievements also never notifies from its setter. Like the leaderboard, it is
                // announced only after the list is fully built, including the two all-levels
                // entries at the end.
                NotifyPropertyChanged(AchievementsPropertyName);

                await HideInterfaceElementsAsync(TimeSpan.FromMilliseconds(150), ScoresInterfaceElements.BusyIndicator);
                await ShowInterfaceElementsAsync(DefaultAnimationDuration,
                    ScoresInterfaceElements.PersonalBestValueLabel,
                    ScoresInterfaceElements.ContentScrollView);
            }
            finally
            {
                ReloadingContent = false;
                UserInteractionEnabled = true;
            }
        }

        /// <summary>
        /// Represents the tasks performed when the user taps the back button.
        /// </summary>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public async override Task BackButton_Tapped()
        {
            UserInteractionEnabled = false;
            // While the delete dialog is open, back only closes the dialog and stays on this
            // screen.
            if (VisibleInterfaceElements.Contains(ScoresInterfaceElements.DeleteScoresDialog))
            {
                await HideInterfaceElementsAsync(TimeSpan.FromMilliseconds(250), ScoresInterfaceElements.DeleteScoresDialog);
            }
            else
            {
                await NavigateFromAsync();

                // Navigate back to the previous screen.
                if (ScreenController != null) ScreenController.NavigateBack();
            }
            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Represents the tasks  performed when the user taps the delete scores button.
        /// </summary>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public async Task DeleteScoresButton_Tapped()
        {
            UserInteractionEnabled = false;

            await ShowInterfaceElementsAsync(TimeSpan.FromMilliseconds(250), ScoresInterfaceElements.DeleteScoresDialog);

            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Represents the tasks  performed when the user tapes the button that confirms the deletion of all scores.
        /// </summary>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public async Task ConfirmDeletingScoresButton_Tapped()
        {
            UserInteractionEnabled = false;

            await HideInterfaceElementsAsync(TimeSpan.FromMilliseconds(250), ScoresInterfaceElements.DeleteScoresDialog);
            // The indicator is shown here so it is visible while results are cleared.
            // ReloadContentAsync then sees it visible and skips showing it again.
            await ShowInterfaceElementsAsync(TimeSpan.FromMilliseconds(300), ScoresInterfaceElements.BusyIndicator);
            await Skm.ClearGameResultsAsync();
            await ReloadContentAsync();

            UserInteractionEnabled = true;
        }

        /// <summary>
        /// Represents the tasks  performed when the user tapes the button that cancels the deletion of all scores.
        /// </summary>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public async Task CancelDeletingScoresButton_Tapped()
        {
            UserInteractionEnabled = false;

            await HideInterfaceElementsAsync(TimeSpan.FromMilliseconds(250), ScoresInterfaceElements.DeleteScoresDialog);

            UserInteractionEnabled = true;
        }

        #endregion // ViewModelBase<ScoresInterfaceElements,IScreenController<ScoresInterfaceElements>> Members
    }

    #endregion // SharedScoresViewModel Class
}
