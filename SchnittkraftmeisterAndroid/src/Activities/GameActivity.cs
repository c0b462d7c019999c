/*
 * Runs the game screen as an Android activity that draws itself from a shared game view model and
 * serves as that model's screen controller. OnCreate inflates the layout, keeps the animatable
 * views in Views keyed by GameInterfaceElements, and wires taps to view-model calls. OnResume sets
 * every element to its resting state from VisibleInterfaceElements, registers this activity as
 * ScreenController and as PropertyChanged listener, refreshes all bound values once, and starts
 * NavigateToAsync on first entry. OnPause undoes that registration. The view model then drives the
 * screen through AnimateInterfaceElementsAsync, NavigateBack and NavigateToScores, and each tap
 * first turns the scroll position into SelectedOptionIndex as ScrollX / PageWidth.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Views.Animations;
using Android.Util;
using Schnittkraftmeister.Android.Helpers;
using Schnittkraftmeister.Android.Extensions;
using Schnittkraftmeister.Extensions;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Interfaces;
using Schnittkraftmeister.ViewModels;

namespace Schnittkraftmeister.Android.Activities
{
    /// <summary>
    /// Activity the game happens in.
    /// </summary>
    [Activity(Label = "GameActivity", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    class GameActivity : Activity, IGameScreenController
    {
        /// <summary>
        /// The views of the animatable interface elements.
        /// </summary>
        private readonly Dictionary<GameInterfaceElements, View> Views;

        /// <summary>
        /// Child views that property updates or taps change directly. Most are not in Views. All
        /// are looked up in OnCreate, so they are null until it has run.
        /// </summary>
        private TextView TensionForcesExampleTypeTextView;
        private TextView ShearForcesExampleTypeTextView;
        private TextView BendingMomentsExampleTypeTextView;
        private OptionsScrollView OptionsScrollView;
        private ImageView FirstOptionImage;
        private ImageView SecondOptionImage;
        private ImageView ThirdOptionImage;
        /// <summary>
        /// The three selection feedback views in option order, so index i belongs to option i. The
        /// CorrectOptionIndex branch relies on this order when it picks the two wrong ones with
        /// modulo 3.
        /// </summary>
        private ImageView[] FeedbackImages;
        private ImageView FirstCorrectionImage;
        private ImageView SecondCorrectionImage;
        private ImageView ThirdCorrectionImage;
        private TextView ProgressTextView;
        private TextView ScoreTextView;
        private ImageView LevelCompletedAchievementImageView;
        private TextView LevelCompletedAchievementTitleTextView;
        private TextView LevelCompletedAchievementDescriptionTextView;
        private ImageView AllLevelsCompletedAchievementImageView;
        private TextView AlertDialogMessageTextView;
        private Button AlertDialogCancelButton;
        private Button AlertDialogConfirmButton;

        /// <summary>
        /// The width of the space before the first and after the last option.
        /// </summary>
        private int OptionsBufferSize;

        /// <summary>
        /// The horizontal translations of hidden interface elements, relative to their width.
        /// </summary>
        private readonly Dictionary<GameInterfaceElements, float> TranslationsX;

        /// <summary>
        /// The vertical translations of hidden interface elements, relative to their height.
        /// </summary>
        private readonly Dictionary<GameInterfaceElements, float> TranslationsY;

        /// <summary>
        /// Initializes a new instance of the <see cref="Schnittkraftmeister.Android.Activities.GameActivity"/> class.
        /// </summary>
        public GameActivity()
        {
            // Filled in OnCreate. An element without an entry here is never animated by
            // AnimateInterfaceElementsAsync.
            this.Views = new Dictionary<GameInterfaceElements, View>();
            // Each factor is multiplied by the element's width to give its hidden offset. Example:
            // a 200 px wide button with factor -5 rests at -1000 px, off to the left, and the game
            // over heading with 5 rests five widths to the right. Only these three keys exist, and
            // only these three are looked up.
            this.TranslationsX = new Dictionary<GameInterfaceElements, float>
            {
                { GameInterfaceElements.RestartButton, -5 },
                { GameInterfaceElements.ScoresButton, -5 },
                { GameInterfaceElements.GameOverHeading, 5 }
            };
            // All zero, so hidden elements move only horizontally. The entries still have to
            // exist, because OnResume and the animation index these keys.
            this.TranslationsY = new Dictionary<GameInterfaceElements, float>
            {
                { GameInterfaceElements.RestartButton, 0 },
                { GameInterfaceElements.ScoresButton, 0 },
                { GameInterfaceElements.GameOverHeading, 0 }
            };
        }

        /// <summary>
        /// Called when the activity is starting.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // The base call must come first in an activity's OnCreate.
            base.OnCreate(bundle);

            // The layout has to be inflated before any FindViewById below. Without it every lookup
            // returns null.
            this.SetContentView(Resource.Layout.Game);
            // Drops any earlier entries, so the map holds only views of the layout just inflated.
            this.Views.Clear();
            // Registers each animatable element. For BusyIndicator and GameOverHeading, the view
            // stored here is not the one that gets animated; OnResume and the animation work on
            // its parent.
            this.Views[GameInterfaceElements.BusyIndicator] = this.FindViewById<ProgressBar>(Resource.Id.BusyIndicatorProgressBar);
            this.Views[GameInterfaceElements.Intro] = this.FindViewById<ImageView>(Resource.Id.IntroImageView);
            this.Views[GameInterfaceElements.Type] = this.FindViewById<RelativeLayout>(Resource.Id.ExampleTypeRelativeLayout);
            this.Views[GameInterfaceElements.RestartButton] = this.FindViewById<Button>(Resource.Id.RestartButton);
            this.Views[GameInterfaceElements.ScoresButton] = this.FindViewById<Button>(Resource.Id.ScoresButton);
            this.Views[GameInterfaceElements.Designation] = this.FindViewById<ImageView>(Resource.Id.DesignationImageView);
            this.Views[GameInterfaceElements.TimeIndicator] = this.FindViewById<LinearLayout>(Resource.Id.TimeIndicator);
            this.Views[GameInterfaceElements.GameOverHeading] = this.FindViewById<ImageView>(Resource.Id.GameOverHeadingImageView);
            this.Views[GameInterfaceElements.Options] = this.FindViewById<OptionsScrollView>(Resource.Id.OptionsScrollView);
            this.Views[GameInterfaceElements.FirstOptionSelectionFeedback] = this.FindViewById<ImageView>(Resource.Id.FirstOptionSelectionFeedbackImageView);
            this.Views[GameInterfaceElements.SecondOptionSelectionFeedback] = this.FindViewById<ImageView>(Resource.Id.SecondOptionSelectionFeedbackImageView);
            this.Views[GameInterfaceElements.ThirdOptionSelectionFeedback] = this.FindViewById<ImageView>(Resource.Id.ThirdOptionSelectionFeedbackImageView);
            this.Views[GameInterfaceElements.Status] = this.FindViewById<LinearLayout>(Resource.Id.StatusLayout);
            this.Views[GameInterfaceElements.LevelCompletedAchievement] = this.FindViewById<LinearLayout>(Resource.Id.LevelCompletedAchievementLayout);
            this.Views[GameInterfaceElements.AllLevelsCompletedAchievement] = this.FindViewById<RelativeLayout>(Resource.Id.AllLevelsCompletedAchievementLayout);
            this.Views[GameInterfaceElements.AbortGameDialog] = this.FindViewById<RelativeLayout>(Resource.Id.AbortGameDialogRelativeLayout);
            // Parts of the achievement panels that property updates fill in. They are not animated
            // on their own.
            this.LevelCompletedAchievementImageView = this.FindViewById<ImageView>(Resource.Id.LevelCompletedAchievementImageView);
            this.LevelCompletedAchievementTitleTextView = this.FindViewById<TextView>(Resource.Id.LevelCompletedAchievementTitleTextView);
            this.LevelCompletedAchievementDescriptionTextView = this.FindViewById<TextView>(Resource.Id.LevelCompletedAchievementDescriptionTextView);
            this.AllLevelsCompletedAchievementImageView = this.FindViewById<ImageView>(Resource.Id.AllLevelsCompletedImageView);
            // Uses the shared bold typeface that Skm provides.
            this.LevelCompletedAchievementDescriptionTextView.Typeface = Skm.ComicSansBoldTypeface;
            this.LevelCompletedAchievementTitleTextView.Typeface = Skm.ComicSansBoldTypeface;
            this.FindViewById<TextView>(Resource.Id.CreditsTextView).Typeface = Skm.ComicSansBoldTypeface;
            this.FindViewById<TextView>(Resource.Id.DeveloperTextView).Typeface = Skm.ComicSansBoldTypeface;
            ((Button)this.Views[GameInterfaceElements.RestartButton]).EnablePressedState();
            ((Button)this.Views[GameInterfaceElements.ScoresButton]).EnablePressedState();
            // Before the model is told about the tap, the visible option page is worked out by
            // integer division. Example: ScrollX 1000 with PageWidth 500 gives page 2, and a
            // half-finished scroll at 740 gives 1. PageWidth is set by the first global layout,
            // and a zero PageWidth would make the division throw.
            this.Views[GameInterfaceElements.RestartButton].Click += async (s, e) =>
            {
                Skm.Instance.GameViewModel.SelectedOptionIndex = this.OptionsScrollView.ScrollX / this.OptionsScrollView.PageWidth;
                try
                {
                    // Any failure is logged and handed to HandleException, so the async event
                    // handler never lets an exception escape.
                    await Skm.Instance.GameViewModel.RestartButton_Tapped();
                }
                catch (Exception ex)
                {
                    ex.Log();

                    this.HandleException(ex);
                }
            };
            // Same order as the restart button: store the visible page, then notify the view
            // model.
            this.Views[GameInterfaceElements.ScoresButton].Click += async (s, e) =>
            {
                Skm.Instance.GameViewModel.SelectedOptionIndex = this.OptionsScrollView.ScrollX / this.OptionsScrollView.PageWidth;
                try
                {
                    await Skm.Instance.GameViewModel.ScoresButton_Tapped();
                }
                catch(Exception ex)
                {
                    ex.Log();

                    this.HandleException(ex);
                }
            };
            // Consumes touch events that reach the root layout, so they go no further.
            this.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout).Touch += (s, e) => e.Handled = true;
            // Three labels, one per example type. The TypeValue branch of the property handler
            // shows at most one of them.
            this.TensionForcesExampleTypeTextView = this.FindViewById<TextView>(Resource.Id.TensionForcesExampleTypeTextView);
            this.ShearForcesExampleTypeTextView = this.FindViewById<TextView>(Resource.Id.ShearForcesExampleTypeTextView);
            this.BendingMomentsExampleTypeTextView = this.FindViewById<TextView>(Resource.Id.BendingMomentsExampleTypeTextView);
            this.ProgressTextView = this.FindViewById<TextView>(Resource.Id.ProgressTextView);
            this.ScoreTextView = this.FindViewById<TextView>(Resource.Id.ScoreTextView);
            this.TensionForcesExampleTypeTextView.Typeface = Skm.ComicSansBoldTypeface;
            this.ShearForcesExampleTypeTextView.Typeface = Skm.ComicSansBoldTypeface;
            this.BendingMomentsExampleTypeTextView.Typeface = Skm.ComicSansBoldTypeface;
            this.ProgressTextView.Typeface = Skm.ComicSansBoldTypeface;
            this.ScoreTextView.Typeface = Skm.ComicSansBoldTypeface;
            // The same view stored under Options, cast to its own type so that PageWidth can be
            // read and set.
            this.OptionsScrollView = (OptionsScrollView)this.Views[GameInterfaceElements.Options];
            this.FirstOptionImage = this.FindViewById<ImageView>(Resource.Id.FirstOptionImageView);
            this.SecondOptionImage = this.FindViewById<ImageView>(Resource.Id.SecondOptionImageView);
            this.ThirdOptionImage = this.FindViewById<ImageView>(Resource.Id.ThirdOptionImageView);
            // Built from the Views entries, so animation and image updates act on the same
            // feedback views.
            this.FeedbackImages = new[]
            {
                (ImageView)this.Views[GameInterfaceElements.FirstOptionSelectionFeedback],
                (ImageView)this.Views[GameInterfaceElements.SecondOptionSelectionFeedback],
                (ImageView)this.Views[GameInterfaceElements.ThirdOptionSelectionFeedback]
            };
            this.FirstCorrectionImage = this.FindViewById<ImageView>(Resource.Id.FirstCorrectionImageView);
            this.SecondCorrectionImage = this.FindViewById<ImageView>(Resource.Id.SecondCorrectionImageView);
            this.ThirdCorrectionImage = this.FindViewById<ImageView>(Resource.Id.ThirdCorrectionImageView);
            // The first tap on an option that is not centred only scrolls to it. Confirming
            // happens only when the option is already centred and the game is AwaitingInput.
            // Example: ScrollX 500 with PageWidth 500 gives page 1, not 0, so this tap scrolls to
            // 0 and a second tap confirms.
            this.FirstCorrectionImage.Click += async (s, e) =>
            {
                if (this.OptionsScrollView.ScrollX / this.OptionsScrollView.PageWidth != 0)
                {
                    this.OptionsScrollView.SmoothScrollTo((0) * this.OptionsScrollView.PageWidth, 0);
                }
                else if(Skm.Instance.GameViewModel.GameState == GameStates.AwaitingInput)
                {
                    try
                    {
                        // The index is stored before confirming, because
                        // ConfirmSelectedOptionAsync runs after it and the view model exposes the
                        // selection through this property.
                        Skm.Instance.GameViewModel.SelectedOptionIndex = 0;
                        await Skm.Instance.GameViewModel.ConfirmSelectedOptionAsync();
                    }
                    catch (Exception ex)
                    {
                        ex.Log();

                        this.HandleException(ex);
                    }
                }
            };
            // Same two-step behaviour as the first option, for page 1.
            this.SecondCorrectionImage.Click += async (s, e) =>
            {
                if (this.OptionsScrollView.ScrollX / this.OptionsScrollView.PageWidth != 1)
                {
                    this.OptionsScrollView.SmoothScrollTo((1) * this.OptionsScrollView.PageWidth, 0);
                }
                else if(Skm.Instance.GameViewModel.GameState == GameStates.AwaitingInput)
                {
                    try
                    {
                        Skm.Instance.GameViewModel.SelectedOptionIndex = 1;
                        await Skm.Instance.GameViewModel.ConfirmSelectedOptionAsync();
                    }
                    catch (Exception ex)
                    {
                        ex.Log();

                        this.HandleException(ex);
                    }
                }
            };
            // Same two-step behaviour as the first option, for page 2.
            this.ThirdCorrectionImage.Click += async (s, e) =>
            {
                if (this.OptionsScrollView.ScrollX / this.OptionsScrollView.PageWidth != 2)
                {
                    this.OptionsScrollView.SmoothScrollTo((2) * this.OptionsScrollView.PageWidth, 0);
                }
                else if(Skm.Instance.GameViewModel.GameState == GameStates.AwaitingInput)
                {
                    try
                    {
                        Skm.Instance.GameViewModel.SelectedOptionIndex = 2;
                        await Skm.Instance.GameViewModel.ConfirmSelectedOptionAsync();
                    }
                    catch (Exception ex)
                    {
                        ex.Log();

                        this.HandleException(ex);
                    }
                }
            };
            // Views of the abort dialog, which is shown and hidden as the AbortGameDialog element.
            this.AlertDialogMessageTextView = this.FindViewById<TextView>(Resource.Id.AlertDialogMessageTextView);
            this.AlertDialogCancelButton = this.FindViewById<Button>(Resource.Id.AlertDialogCancelButton);
            this.AlertDialogConfirmButton = this.FindViewById<Button>(Resource.Id.AlertDialogConfirmButton);
            this.AlertDialogMessageTextView.Typeface = Skm.ComicSansBoldTypeface;
            this.AlertDialogCancelButton.Typeface = Skm.ComicSansBoldTypeface;
            this.AlertDialogConfirmButton.Typeface = Skm.ComicSansBoldTypeface;
            this.AlertDialogCancelButton.EnablePressedState();
            this.AlertDialogConfirmButton.EnablePressedState();
            // Consumes touches on the dialog window, so a tap inside it does not reach the
            // surrounding layout, whose click cancels aborting.
            this.FindViewById<ImageView>(Resource.Id.AlertDialogWindowImageView).Touch += (s, e) => e.Handled = true;
            // A tap on the area around the dialog window counts the same as the cancel button.
            this.FindViewById<RelativeLayout>(Resource.Id.AbortGameDialogRelativeLayout).Click += async (s, e) =>
            {
                try
                {
                    await Skm.Instance.GameViewModel.CancelAbortingGameButton_Tapped();
                }
                catch (Exception ex)
                {
                    ex.Log();

                    this.HandleException(ex);
                }
            };
            // The cancel button makes the same view-model call as tapping around the dialog.
            this.AlertDialogCancelButton.Click += async (s, e) =>
            {
                try
                {
                    await Skm.Instance.GameViewModel.CancelAbortingGameButton_Tapped();
                }
                catch (Exception ex)
                {
                    ex.Log();

                    this.HandleException(ex);
                }
            };
            // Only this button asks the view model to confirm aborting the game.
            this.AlertDialogConfirmButton.Click += async (s, e) =>
            {
                try
                {
                    await Skm.Instance.GameViewModel.ConfirmAbortingGameButton_Tapped();
                }
                catch (Exception ex)
                {
                    ex.Log();

                    this.HandleException(ex);
                }
            };
            // Global layout fires after every layout pass. Leaving the options measurement until
            // then means real screen positions are available.
            this.FindViewById<RelativeLayout>(Resource.Id.ContentLayout).ViewTreeObserver.GlobalLayout += (s, e) =>
            {
                // A zero buffer means nothing has been measured yet. If the result below also
                // comes out as zero, the measurement simply runs again on the next pass.
                if (this.OptionsBufferSize == 0)
                {
                    var firstOptionSpaceLayout = this.FindViewById<View>(Resource.Id.FirstOptionSpaceLayout);
                    var secondOptionSpaceLayout = this.FindViewById<View>(Resource.Id.SecondOptionSpaceLayout);
                    var firstOptionImageLocation = new int[2];
                    var secondOptionImageLocation = new int[2];
                    this.FirstOptionImage.GetLocationOnScreen(firstOptionImageLocation);
                    this.SecondOptionImage.GetLocationOnScreen(secondOptionImageLocation);
                    // One page is the horizontal distance between the left edges of the first and
                    // second option images. Paging and every ScrollX / PageWidth division depend
                    // on this value.
                    this.OptionsScrollView.PageWidth = secondOptionImageLocation[0] - firstOptionImageLocation[0];
                    var displaySize = new Point();
                    this.WindowManager.DefaultDisplay.GetSize(displaySize);
                    // This is the spacer width that centres the first option on the display.
                    // Example: a 1920 px display with a 400 px image at x 100 and no scroll gives
                    // 960 - 200 - 100 - 0 = 660. The image then starts at 760, and its centre is
                    // 960.
                    this.OptionsBufferSize = displaySize.X / 2 - FirstOptionImage.Width / 2 - firstOptionImageLocation[0] - OptionsScrollView.ScrollX;
                    // Both spacers get the same width, so the last option can be centred at the
                    // end of the scroll just as the first one can at the start.
                    firstOptionSpaceLayout.LayoutParameters.Width = this.OptionsBufferSize;
                    secondOptionSpaceLayout.LayoutParameters.Width = this.OptionsBufferSize;
                }
            };
        }

        /// <summary>
        /// Called as part of the activity lifecycle when a screen resumes interacting with the user.
        /// </summary>
        protected override void OnResume()
        {
            // Shows the view model's current state at once, with no animation, so a resumed or
            // recreated activity matches the model. The settings mirror the end state of each
            // element's animation branch.
            base.OnResume();

            var visibleInterfaceElements = Skm.Instance.GameViewModel.VisibleInterfaceElements;
            // The busy indicator's parent, not the indicator itself, is faded and hidden, just as
            // in the animation.
            var busyIndicator = this.Views[GameInterfaceElements.BusyIndicator];
            (busyIndicator.Parent as View).Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.BusyIndicator) ? 1 : 0;
            (busyIndicator.Parent as View).Visibility = visibleInterfaceElements.Contains(GameInterfaceElements.BusyIndicator) ? ViewStates.Visible : ViewStates.Gone;
            var intro = this.Views[GameInterfaceElements.Intro];
            intro.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.Intro) ? 1 : 0;
            intro.Visibility = visibleInterfaceElements.Contains(GameInterfaceElements.Intro) ? ViewStates.Visible : ViewStates.Gone;
            var typeContent = this.Views[GameInterfaceElements.Type];
            typeContent.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.Type) ? 1 : 0;
            // A hidden button is moved off by its factor times its width, for example -5 × 200 =
            // -1000. Before the first layout Width is 0, so the offset is 0 as well.
            var restartButton = this.Views[GameInterfaceElements.RestartButton];
            restartButton.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.RestartButton) ? 1 : 0;
            restartButton.TranslationX = visibleInterfaceElements.Contains(GameInterfaceElements.RestartButton) ? 0 : TranslationsX[GameInterfaceElements.RestartButton] * restartButton.Width;
            restartButton.TranslationY = visibleInterfaceElements.Contains(GameInterfaceElements.RestartButton) ? 0 : TranslationsY[GameInterfaceElements.RestartButton] * restartButton.Height;
            var scoresButton = this.Views[GameInterfaceElements.ScoresButton];
            scoresButton.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.ScoresButton) ? 1 : 0;
            scoresButton.TranslationX = visibleInterfaceElements.Contains(GameInterfaceElements.ScoresButton) ? 0 : TranslationsX[GameInterfaceElements.ScoresButton] * scoresButton.Width;
            scoresButton.TranslationY = visibleInterfaceElements.Contains(GameInterfaceElements.ScoresButton) ? 0 : TranslationsY[GameInterfaceElements.ScoresButton] * scoresButton.Height;
            var designation = this.Views[GameInterfaceElements.Designation];
            designation.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.Designation) ? 1 : 0;
            var timeIndicator = this.Views[GameInterfaceElements.TimeIndicator];
            timeIndicator.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.TimeIndicator) ? 1 : 0;
            // The heading's parent is the view that moves and fades here, as it is in the
            // animation branch.
            var gameOverHeading = this.Views[GameInterfaceElements.GameOverHeading].Parent as View;
            gameOverHeading.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.GameOverHeading) ? 1 : 0;
            gameOverHeading.TranslationX = visibleInterfaceElements.Contains(GameInterfaceElements.GameOverHeading) ? 0 : TranslationsX[GameInterfaceElements.GameOverHeading] * gameOverHeading.Width;
            gameOverHeading.TranslationY = visibleInterfaceElements.Contains(GameInterfaceElements.GameOverHeading) ? 0 : TranslationsY[GameInterfaceElements.GameOverHeading] * gameOverHeading.Height;
            // Options are set Invisible, not Gone, so they keep their space in the layout.
            var options = this.Views[GameInterfaceElements.Options];
            options.Visibility = visibleInterfaceElements.Contains(GameInterfaceElements.Options) ? ViewStates.Visible : ViewStates.Invisible;
            // Scrolls back to the stored option page. With a null index the scroll stays put, and
            // while PageWidth is still 0 any page scrolls to 0.
            if (Skm.Instance.GameViewModel.SelectedOptionIndex != null)
            {
                this.OptionsScrollView.ScrollTo(Skm.Instance.GameViewModel.SelectedOptionIndex.Value * this.OptionsScrollView.PageWidth, 0);
            }
            var firstOptionSelectionFeedback = this.Views[GameInterfaceElements.FirstOptionSelectionFeedback];
            firstOptionSelectionFeedback.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.FirstOptionSelectionFeedback) ? 1 : 0;
            var secondOptionSelectionFeedback = this.Views[GameInterfaceElements.SecondOptionSelectionFeedback];
            secondOptionSelectionFeedback.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.SecondOptionSelectionFeedback) ? 1 : 0;
            var thirdOptionSelectionFeedback = this.Views[GameInterfaceElements.ThirdOptionSelectionFeedback];
            thirdOptionSelectionFeedback.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.ThirdOptionSelectionFeedback) ? 1 : 0;
            // Corrections has no entry in Views. Its three images share one visibility flag.
            var corrections = visibleInterfaceElements.Contains(GameInterfaceElements.Corrections);
            this.FirstCorrectionImage.Alpha = corrections ? 1 : 0;
            this.SecondCorrectionImage.Alpha = corrections ? 1 : 0;
            this.ThirdCorrectionImage.Alpha = corrections ? 1 : 0;
            var status = this.Views[GameInterfaceElements.Status];
            status.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.Status) ? 1 : 0;
            // Visibility and alpha are both set here, because the animation toggles Gone for this
            // element and for the abort dialog.
            var levelCompletedAchievement = this.Views[GameInterfaceElements.LevelCompletedAchievement];
            levelCompletedAchievement.Visibility = visibleInterfaceElements.Contains(GameInterfaceElements.LevelCompletedAchievement) ? ViewStates.Visible : ViewStates.Gone;
            levelCompletedAchievement.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.LevelCompletedAchievement) ? 1 : 0;
            var allLevelsCompletedAchievement = this.Views[GameInterfaceElements.AllLevelsCompletedAchievement];
            allLevelsCompletedAchievement.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.AllLevelsCompletedAchievement) ? 1 : 0;
            var abortGameDialog = this.Views[GameInterfaceElements.AbortGameDialog];
            abortGameDialog.Visibility = visibleInterfaceElements.Contains(GameInterfaceElements.AbortGameDialog) ? ViewStates.Visible : ViewStates.Gone;
            abortGameDialog.Alpha = visibleInterfaceElements.Contains(GameInterfaceElements.AbortGameDialog) ? 1 : 0;
            // Registration lets the view model call AnimateInterfaceElementsAsync and the
            // navigation methods on this activity. OnPause removes it again.
            Skm.Instance.GameViewModel.ScreenController = this;
            Skm.Instance.GameViewModel.PropertyChanged += this.GameViewModel_PropertyChanged;
            // A null property name makes every branch of the handler run, so all bound values are
            // drawn once without a real change event.
            this.GameViewModel_PropertyChanged(null, new PropertyChangedEventArgs(null));
            // On first entry, navigation runs in a fire-and-forget async lambda, and OnResume
            // returns at its first await. The lambda checks HasWindowFocus every 100 ms and keeps
            // waiting until focus arrives. Only then does NavigateToAsync start.
            if(!Skm.Instance.GameViewModel.NavigatedHere)
            {
                new Action(async () =>
                {
                    while (!this.HasWindowFocus) await Task.Delay(100);

                    try
                    {
                        await Skm.Instance.GameViewModel.NavigateToAsync();
                    }
                    catch (Exception ex)
                    {
                        ex.Log();

                        this.HandleException(ex);
                    }
                })();
            }
        }

        /// <summary>
        /// Called as part of the activity lifecycle when the user no longer actively interacts with the activity, but it is still visible on screen.
        /// </summary>
        protected override void OnPause()
        {
            // The base call must run during pause.
            base.OnPause();

            // The controller is cleared only if it is still this activity. A newer activity that
            // has already registered stays hooked up.
            if (Skm.Instance.GameViewModel.ScreenController == this)
            {
                Skm.Instance.GameViewModel.ScreenController = null;
            }
            // Pairs with the subscription in OnResume, so a paused activity stops updating its
            // views.
            Skm.Instance.GameViewModel.PropertyChanged -= this.GameViewModel_PropertyChanged;
        }

        /// <summary>
        /// Called when the activity has detected the user's press of the back key.
        /// </summary>
        public override void OnBackPressed()
        {
            // While interaction is disabled the back key does nothing. base.OnBackPressed is never
            // called, so the key never finishes the activity by itself. Any reaction goes through
            // BackButton_Tapped.
            if (Skm.Instance.GameViewModel.UserInteractionEnabled)
            {
                new Action(async () =>
                {
                    // The visible page is stored first, just as for the restart and scores
                    // buttons.
                    Skm.Instance.GameViewModel.SelectedOptionIndex = this.OptionsScrollView.ScrollX / this.OptionsScrollView.PageWidth;
                    try
                    {
                        await Skm.Instance.GameViewModel.BackButton_Tapped();
                    }
                    catch (Exception ex)
                    {
                        ex.Log();

                        this.HandleException(ex);
                    }
                })();
            }
        }

        /// <summary>
        /// Handles the property change event of the game view model.
        /// </summary>
        private void GameViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each block runs for its own property or for a null or empty name, which stands for
            // all properties. Buttons and correction images are enabled only when interaction is
            // allowed and their element is visible. The correction images follow Options
            // visibility.
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.UserInteractionEnabled))))
            {
                var userInteractionEnabled = Skm.Instance.GameViewModel.UserInteractionEnabled;
                var visibleInterfaceElements = Skm.Instance.GameViewModel.VisibleInterfaceElements;
                this.Views[GameInterfaceElements.RestartButton].Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(GameInterfaceElements.RestartButton);
                this.Views[GameInterfaceElements.ScoresButton].Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(GameInterfaceElements.ScoresButton);
                this.AlertDialogCancelButton.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(GameInterfaceElements.AbortGameDialog);
                this.AlertDialogConfirmButton.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(GameInterfaceElements.AbortGameDialog);
                this.FirstCorrectionImage.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(GameInterfaceElements.Options);
                this.SecondCorrectionImage.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(GameInterfaceElements.Options);
                this.ThirdCorrectionImage.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(GameInterfaceElements.Options);
            }
            // Shows the label that matches TypeValue. Any other type hides all three.
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.TypeValue))))
            {
                this.TensionForcesExampleTypeTextView.Visibility = Skm.Instance.GameViewModel.TypeValue == ExampleTypes.TensionForces ? ViewStates.Visible : ViewStates.Gone;
                this.ShearForcesExampleTypeTextView.Visibility = Skm.Instance.GameViewModel.TypeValue == ExampleTypes.ShearForces ? ViewStates.Visible : ViewStates.Gone;
                this.BendingMomentsExampleTypeTextView.Visibility = Skm.Instance.GameViewModel.TypeValue == ExampleTypes.BendingMoments ? ViewStates.Visible : ViewStates.Gone;
            }
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.TimeIndicatorValue))))
            {
                // The time indicator has ten children tagged "1" to "10". Segments above
                // TimeIndicatorValue are dimmed to half alpha. Example: value 7 dims 8, 9 and 10.
                // Value 0 dims all, and 10 or more dims none.
                for (var i = 1; i <= 10; i++)
                {
                    this.Views[GameInterfaceElements.TimeIndicator].FindViewWithTag(i.ToString()).Alpha = i > Skm.Instance.GameViewModel.TimeIndicatorValue ? 0.5f : 1;
                }
            }
            // The old image is cleared first, so a null Uri leaves the designation empty.
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.DesignationImageUri))))
            {
                ((ImageView)this.Views[GameInterfaceElements.Designation]).SetImageDrawable(null);
                if (Skm.Instance.GameViewModel.DesignationImageUri != null)
                {
                    // The Uri's OriginalString is used as a path into the app's assets.
                    using (var stream = global::Android.App.Application.Context.Assets.Open(Skm.Instance.GameViewModel.DesignationImageUri.OriginalString))
                    {
                        using (var bitmap = BitmapFactory.DecodeStream(stream))
                        {
                            ((ImageView)this.Views[GameInterfaceElements.Designation]).SetImageBitmap(bitmap);
                        }
                    }
                }
            }
            // All three option images are cleared, then reloaded from the first three Uris. The
            // list must hold at least three entries, or the indexing throws.
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.OptionImageUris))))
            {
                this.FirstOptionImage.SetImageDrawable(null);
                this.SecondOptionImage.SetImageDrawable(null);
                this.ThirdOptionImage.SetImageDrawable(null);
                if (Skm.Instance.GameViewModel.OptionImageUris != null)
                {
                    using (var stream = global::Android.App.Application.Context.Assets.Open(Skm.Instance.GameViewModel.OptionImageUris[0].OriginalString))
                    {
                        using (var bitmap = BitmapFactory.DecodeStream(stream))
                        {
                            this.FirstOptionImage.SetImageBitmap(bitmap);
                        }
                    }
                    using (var stream = global::Android.App.Application.Context.Assets.Open(Skm.Instance.GameViewModel.OptionImageUris[1].OriginalString))
                    {
                        using (var bitmap = BitmapFactory.DecodeStream(stream))
                        {
                            this.SecondOptionImage.SetImageBitmap(bitmap);
                        }
                    }
                    using (var stream = global::Android.App.Application.Context.Assets.Open(Skm.Instance.GameViewModel.OptionImageUris[2].OriginalString))
                    {
                        using (var bitmap = BitmapFactory.DecodeStream(stream))
                        {
                            this.ThirdOptionImage.SetImageBitmap(bitmap);
                        }
                    }
                }
            }
            // A null index clears all feedback. Otherwise the correct option gets the correct mark
            // and the other two get the wrong mark.
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.CorrectOptionIndex))))
            {
                if (Skm.Instance.GameViewModel.CorrectOptionIndex == null)
                {
                    this.FeedbackImages[0].SetImageDrawable(null);
                    this.FeedbackImages[1].SetImageDrawable(null);
                    this.FeedbackImages[2].SetImageDrawable(null);
                }
                else
                {
                    var correctOptionIndex = Skm.Instance.GameViewModel.CorrectOptionIndex.Value;
                    this.FeedbackImages[correctOptionIndex].SetImageResource(Resource.Drawable.game_img_correct_answer);
                    // The other two options are found by adding 1 and 2 modulo 3. Example: a
                    // correct index of 2 marks 0 and 1 as wrong. The index must lie between 0 and
                    // 2.
                    this.FeedbackImages[(correctOptionIndex + 1) % 3].SetImageResource(Resource.Drawable.game_img_wrong_answer);
                    this.FeedbackImages[(correctOptionIndex + 2) % 3].SetImageResource(Resource.Drawable.game_img_wrong_answer);
                }
            }
            // Unlike the option images, each correction Uri may be null, which leaves that image
            // empty.
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.CorrectionImageUris))))
            {
                this.FirstCorrectionImage.SetImageDrawable(null);
                this.SecondCorrectionImage.SetImageDrawable(null);
                this.ThirdCorrectionImage.SetImageDrawable(null);
                if (Skm.Instance.GameViewModel.CorrectionImageUris != null)
                {
                    var uri = Skm.Instance.GameViewModel.CorrectionImageUris[0];
                    if (uri != null)
                    {
                        using (var stream = global::Android.App.Application.Context.Assets.Open(uri.OriginalString))
                        {
                            using (var bitmap = BitmapFactory.DecodeStream(stream))
                            {
                                this.FirstCorrectionImage.SetImageBitmap(bitmap);
                            }
                        }
                    }
                    uri = Skm.Instance.GameViewModel.CorrectionImageUris[1];
                    if (uri != null)
                    {
                        using (var stream = global::Android.App.Application.Context.Assets.Open(uri.OriginalString))
                        {
                            using (var bitmap = BitmapFactory.DecodeStream(stream))
                            {
                                this.SecondCorrectionImage.SetImageBitmap(bitmap);
                            }
                        }
                    }
                    uri = Skm.Instance.GameViewModel.CorrectionImageUris[2];
                    if (uri != null)
                    {
                        using (var stream = global::Android.App.Application.Context.Assets.Open(uri.OriginalString))
                        {
                            using (var bitmap = BitmapFactory.DecodeStream(stream))
                            {
                                this.ThirdCorrectionImage.SetImageBitmap(bitmap);
                            }
                        }
                    }
                }
            }
            // Progress and score are plain texts taken as they are from the view model.
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.ProgressText))))
            {
                this.ProgressTextView.Text = Skm.Instance.GameViewModel.ProgressText;
            }
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.ScoreText))))
            {
                this.ScoreTextView.Text = Skm.Instance.GameViewModel.ScoreText;
            }
            // A null Uri clears the picture. Otherwise the picture is decoded from assets.
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.LevelCompletedAchievementPictureUri))))
            {
                if (Skm.Instance.GameViewModel.LevelCompletedAchievementPictureUri == null)
                {
                    this.LevelCompletedAchievementImageView.SetImageDrawable(null);
                }
                else
                {
                    using (var stream = global::Android.App.Application.Context.Assets.Open(Skm.Instance.GameViewModel.LevelCompletedAchievementPictureUri.OriginalString))
                    {
                        using (var bitmap = BitmapFactory.DecodeStream(stream))
                        {
                            this.LevelCompletedAchievementImageView.SetImageBitmap(bitmap);
                        }
                    }
                }
            }
            // The title comes from the level_achievement_title_format string resource, with the
            // degree passed into string.Format.
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.LevelCompletedAchievementDegree))))
            {
                this.LevelCompletedAchievementTitleTextView.Text = string.Format(this.Resources.GetString(Resource.String.level_achievement_title_format), Skm.Instance.GameViewModel.LevelCompletedAchievementDegree);
            }
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.LevelCompletedAchievementDescription))))
            {
                this.LevelCompletedAchievementDescriptionTextView.Text = Skm.Instance.GameViewModel.LevelCompletedAchievementDescription;
            }
            // Handled like the level achievement picture: cleared on null, otherwise loaded from
            // assets.
            if ((e.PropertyName == null) || (e.PropertyName == string.Empty) || (e.PropertyName == (nameof(Skm.Instance.GameViewModel.AllLevelsCompletedAchievementPictureUri))))
            {
                if (Skm.Instance.GameViewModel.AllLevelsCompletedAchievementPictureUri == null)
                {
                    this.AllLevelsCompletedAchievementImageView.SetImageDrawable(null);
                }
                else
                {
                    using (var stream = global::Android.App.Application.Context.Assets.Open(Skm.Instance.GameViewModel.AllLevelsCompletedAchievementPictureUri.OriginalString))
                    {
                        using (var bitmap = BitmapFactory.DecodeStream(stream))
                        {
                            this.AllLevelsCompletedAchievementImageView.SetImageBitmap(bitmap);
                        }
                    }
                }
            }
        }

        #region Interface implementations

        /// <summary>
        /// Animates the interface element(s).
        /// </summary>
        /// <param name="animationDuration">The duration of the animation.</param>
        /// <param name="animationType">The animation type to perform.</param>
        /// <param name="interfaceElements">The interface element(s) to animate.</param>
        public Task AnimateInterfaceElementsAsync(TimeSpan animationDuration, AnimationTypes animationType, params GameInterfaceElements[] interfaceElements)
        {
            // All given elements share one animator, so they move with the same duration and
            // easing. The returned task completes with true when the animator ends, or is canceled
            // when it is canceled.
            var tcs = new TaskCompletionSource<bool>();
            // Hide runs from 1 down to 0 and every other type from 0 up to 1. The handlers below
            // read the animated value directly as the visible fraction.
            var animator = animationType == AnimationTypes.Hide ? global::Android.Animation.ValueAnimator.OfFloat(1, 0) : global::Android.Animation.ValueAnimator.OfFloat(0, 1);
            animator.SetInterpolator(new AccelerateDecelerateInterpolator());
            // Converts the duration to whole milliseconds. Any fraction of a millisecond is
            // dropped.
            animator.SetDuration((long)animationDuration.TotalMilliseconds);
            foreach(var interfaceElement in interfaceElements)
            {
                // Elements with no view entry are skipped here. Corrections is handled after the
                // loop.
                if (this.Views.ContainsKey(interfaceElement))
                {
                    var view = this.Views[interfaceElement];
                    var parent = view.Parent as View;
                    // The parent is made visible before a fade-in can be seen. It is set Gone only
                    // after a hide has ended.
                    if (interfaceElement == GameInterfaceElements.BusyIndicator)
                    {
                        parent.Visibility = ViewStates.Visible;
                        animator.Update += (s, e) => parent.Alpha = (float)e.Animation.AnimatedValue;
                        if (animationType == AnimationTypes.Hide)
                        {
                            animator.AnimationEnd += (s, e) => parent.Visibility = ViewStates.Gone;
                        }
                    }
                    else if (interfaceElement == GameInterfaceElements.GameOverHeading)
                    {
                        // Alpha is capped at 5 × value, so the heading is fully opaque from value
                        // 0.2 on while it keeps sliding. Example: width 300 with factor 5 at value
                        // 0.5 gives alpha 1 and an offset of 750 px. When hiding it slides out and
                        // fades only in the last fifth.
                        animator.Update += (s, e) =>
                        {
                            parent.Alpha = Math.Min(1, 5 * (float)e.Animation.AnimatedValue);
                            parent.TranslationX = TranslationsX[interfaceElement] * parent.Width * (1 - (float)e.Animation.AnimatedValue);
                            parent.TranslationY = TranslationsY[interfaceElement] * parent.Height * (1 - (float)e.Animation.AnimatedValue);
                        };
                    }
                    else if ((interfaceElement == GameInterfaceElements.Intro) || (interfaceElement == GameInterfaceElements.LevelCompletedAchievement) || (interfaceElement == GameInterfaceElements.AbortGameDialog))
                    {
                        // These elements toggle Gone, so they are made visible first and set Gone
                        // again when a hide ends.
                        view.Visibility = ViewStates.Visible;
                        animator.Update += (s, e) => view.Alpha = (float)e.Animation.AnimatedValue;
                        if (animationType == AnimationTypes.Hide)
                        {
                            animator.AnimationEnd += (s, e) => view.Visibility = ViewStates.Gone;
                        }
                    }
                    else if ((interfaceElement == GameInterfaceElements.RestartButton) || (interfaceElement == GameInterfaceElements.ScoresButton))
                    {
                        // Same slide and early fade-in as the heading, applied to the button
                        // itself, with factor -5, so the buttons slide in from the left.
                        animator.Update += (s, e) =>
                        {
                            view.Alpha = Math.Min(1, 5 * (float)e.Animation.AnimatedValue);
                            view.TranslationX = TranslationsX[interfaceElement] * view.Width * (1 - (float)e.Animation.AnimatedValue);
                            view.TranslationY = TranslationsY[interfaceElement] * view.Height * (1 - (float)e.Animation.AnimatedValue);
                        };
                    }
                    else if(interfaceElement == GameInterfaceElements.Options)
                    {
                        // Options slide by scrolling the scroll view, not by translation, so the
                        // spacers are widened to make room for the extra scroll range.
                        this.OptionsScrollView.Visibility = ViewStates.Visible;
                        var firstOptionSpaceLayout = this.FindViewById<View>(Resource.Id.FirstOptionSpaceLayout);
                        var secondOptionSpaceLayout = this.FindViewById<View>(Resource.Id.SecondOptionSpaceLayout);
                        var displaySize = new Point();
                        this.WindowManager.DefaultDisplay.GetSize(displaySize);
                        if (animationType != AnimationTypes.Hide)
                        {
                            // For showing, the first spacer grows by two display widths, which
                            // puts the options that far to the right of the selected page's scroll
                            // position.
                            firstOptionSpaceLayout.LayoutParameters.Width = 2 * displaySize.X + this.OptionsBufferSize;
                            firstOptionSpaceLayout.RequestLayout();
                            // SelectedOptionIndex must be set before options are animated. Value
                            // throws on null here and in the handlers below.
                            this.OptionsScrollView.ScrollTo(Skm.Instance.GameViewModel.SelectedOptionIndex.Value * this.OptionsScrollView.PageWidth, 0);
                            // At animated value 0 the scroll is the selected page, which the widened
                            // spacer fills, and at 1 it is the selected page plus two display
                            // widths, where the selected option rests. Example: page 1 with
                            // PageWidth 500 on a 1920 display starts at 500 and ends at 500 + 3840.
                            animator.Update += (s, e) => this.OptionsScrollView.ScrollX = Skm.Instance.GameViewModel.SelectedOptionIndex.Value * this.OptionsScrollView.PageWidth + 2 * (int)(displaySize.X * (float)e.Animation.AnimatedValue);
                            // The spacers are reset and laid out again when the slide has ended,
                            // and the scroll goes back to the selected page, so the options stay
                            // where they came to rest.
                            animator.AnimationEnd += (s, e) =>
                            {
                                firstOptionSpaceLayout.LayoutParameters.Width = this.OptionsBufferSize;
                                secondOptionSpaceLayout.LayoutParameters.Width = this.OptionsBufferSize;
                                this.OptionsScrollView.RequestLayout();
                                this.OptionsScrollView.ScrollTo(Skm.Instance.GameViewModel.SelectedOptionIndex.Value * this.OptionsScrollView.PageWidth, 0);
                            };
                        }
                        else
                        {
                            // For hiding, the second spacer after the last option grows instead,
                            // so the scroll can run two display widths past the options. Example:
                            // page 0 on a 1920 px display scrolls from 0 to 3840, and the options
                            // leave to the left.
                            secondOptionSpaceLayout.LayoutParameters.Width = 2 * displaySize.X + this.OptionsBufferSize;
                            secondOptionSpaceLayout.RequestLayout();
                            this.OptionsScrollView.ScrollTo(Skm.Instance.GameViewModel.SelectedOptionIndex.Value * this.OptionsScrollView.PageWidth, 0);
                            // The animated value falls from 1 to 0, so 1 - value rises from 0 to
                            // 1. The wide second spacer stays until a later show resets both
                            // spacers.
                            animator.Update += (s, e) => this.OptionsScrollView.ScrollX = Skm.Instance.GameViewModel.SelectedOptionIndex.Value * this.OptionsScrollView.PageWidth + 2 * (int)(displaySize.X * (1 - (float)e.Animation.AnimatedValue));
                        }
                        // Alpha is set back to 1 in both directions once the slide has ended.
                        animator.AnimationEnd += (s, e) => this.OptionsScrollView.Alpha = 1;
                    }
                    else
                    {
                        // Every other element with a view entry only fades. Its Visibility is left
                        // alone, so a hidden element stays laid out at alpha 0.
                        animator.Update += (s, e) => view.Alpha = (float)e.Animation.AnimatedValue;
                    }
                }
            }
            // Corrections has no view entry, so its three images fade together in one update
            // handler.
            if(interfaceElements.Contains(GameInterfaceElements.Corrections))
            {
                animator.Update += (s, e) => this.FirstCorrectionImage.Alpha = this.SecondCorrectionImage.Alpha = this.ThirdCorrectionImage.Alpha = (float)e.Animation.AnimatedValue;
            }
            // TrySet is used because Android reports the end after a cancel. The cancel is set
            // first, and the later result call then does nothing.
            animator.AnimationCancel += (s, e) => tcs.TrySetCanceled();
            // Registered after the per-element handlers, so their end actions are attached before
            // the task's completion is.
            animator.AnimationEnd += (s, e) => tcs.TrySetResult(true);
            animator.Start();
            return tcs.Task;
        }

        /// <summary>
        /// Navigates back.
        /// </summary>
        public void NavigateBack()
        {
            // Finishing this activity returns to the one below it on the back stack.
            this.Finish();
        }

        /// <summary>
        /// Navigates to the scores screen.
        /// </summary>
        public void NavigateToScores()
        {
            // This activity is not finished here, so it stays on the back stack. Its OnPause
            // removes it as controller and listener.
            this.StartActivity(typeof(ScoresActivity));
        }

        #endregion
    }
}
