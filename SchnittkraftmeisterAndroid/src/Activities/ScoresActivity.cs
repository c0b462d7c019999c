/*
 * Runs the scores screen: a personal best, a leaderboard list and an achievements list that take
 * turns in one scroll view, and a delete button guarded by a confirmation overlay. Taps are passed
 * to the shared scores view model on Skm.Instance, and the views are redrawn from that view
 * model's PropertyChanged events, so the screen state lives in the view model and the views mirror
 * it. OnResume sets each element to shown or hidden from VisibleInterfaceElements, registers the
 * activity as the view model's ScreenController and subscribes; OnPause undoes both and saves the
 * current list's scroll offset. As controller, the activity offers AnimateInterfaceElementsAsync
 * to fade or slide elements and NavigateBack to close the screen.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Extensions;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Interfaces;
using Schnittkraftmeister.Models;
using Schnittkraftmeister.ViewModels;
using Schnittkraftmeister.Android.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Schnittkraftmeister.Android.Activities
{
    /// <summary>
    /// Locks the screen to landscape, letting the sensor choose which way round.
    /// </summary>
    [Activity(Label = "ScoresActivity", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    internal class ScoresActivity : Activity, IScreenController<ScoresInterfaceElements>
    {
        /// <summary>
        /// Maps each interface element to its view, filled in OnCreate and read by OnResume, the
        /// property handler and the animator. For the busy indicator and the screen heading, fading
        /// and sliding are applied to the entry's parent, not to the entry itself.
        /// </summary>
        private readonly Dictionary<ScoresInterfaceElements, View> Views;

        private ImageButton LeaderboardButton;
        private ImageButton AchievementsButton;
        private ScrollView ContentScrollView;
        private LinearLayout LeaderboardLayout;
        private LinearLayout AchievementsLayout;
        private TextView AlertDialogMessageTextView;
        private Button AlertDialogCancelButton;
        private Button AlertDialogConfirmButton;

        /// <summary>
        /// Pairs each achievement thumbnail view with the image URI still to be loaded into it. An
        /// entry is removed once its bitmap is loaded, and the whole map is cleared when the
        /// achievement rows are rebuilt.
        /// </summary>
        private Dictionary<ImageView, Uri> LazyLoadBitmapQueue;
        /// <summary>
        /// Hidden-state offsets as multiples of the element's own width and height. Only the
        /// heading and the delete button have entries, and they are the only elements whose
        /// translation is set. A factor of -3 with a 200 px wide heading gives -600, three widths
        /// to the left of its resting place.
        /// </summary>
        private readonly Dictionary<ScoresInterfaceElements, float> TranslationsX, TranslationsY;

        /// <summary>
        /// Only builds the maps; views are bound in OnCreate, because they exist only after
        /// SetContentView.
        /// </summary>
        public ScoresActivity()
        {
            Views = new Dictionary<ScoresInterfaceElements, View>();
            LazyLoadBitmapQueue = new Dictionary<ImageView, Uri>();

            TranslationsX = new Dictionary<ScoresInterfaceElements, float>
            {
                { ScoresInterfaceElements.ScreenHeading, -3f },
                { ScoresInterfaceElements.DeleteScoresButton, -5f }
            };
            TranslationsY = new Dictionary<ScoresInterfaceElements, float>
            {
                { ScoresInterfaceElements.ScreenHeading, 0f },
                { ScoresInterfaceElements.DeleteScoresButton, 0f }
            };
        }

        /// <summary>
        /// Binds the views, applies the bold typeface and pressed-state styling, and wires every
        /// button to the view model. Visibility is not set here; OnResume does that.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Scores);

            Views.Clear();
            // OnResume and the property handler index Views directly, so every element they touch
            // needs an entry here or the lookup throws.
            Views[ScoresInterfaceElements.BusyIndicator] = FindViewById<ProgressBar>(Resource.Id.BusyIndicator);
            Views[ScoresInterfaceElements.ScreenHeading] = FindViewById<ImageView>(Resource.Id.ScreenHeading);
            Views[ScoresInterfaceElements.PersonalBestLabel] = FindViewById<ImageView>(Resource.Id.PersonalBestLabel);
            Views[ScoresInterfaceElements.PersonalBestBorder] = FindViewById<ImageView>(Resource.Id.PersonalBestBorder);
            Views[ScoresInterfaceElements.PersonalBestValueLabel] = FindViewById<TextView>(Resource.Id.PersonalBestValueLabel);
            Views[ScoresInterfaceElements.ContentButtons] = FindViewById<LinearLayout>(Resource.Id.ContentButtons);
            Views[ScoresInterfaceElements.LeaderboardButtonActiveState] = FindViewById<ImageView>(Resource.Id.LeaderboardButtonActiveState);
            Views[ScoresInterfaceElements.AchievementsButtonActiveState] = FindViewById<ImageView>(Resource.Id.AchievementsButtonActiveState);
            Views[ScoresInterfaceElements.ContentBorder] = FindViewById<ImageView>(Resource.Id.ContentBorder);
            Views[ScoresInterfaceElements.ContentScrollView] = FindViewById<ScrollView>(Resource.Id.ContentScrollView);
            Views[ScoresInterfaceElements.DeleteScoresButton] = FindViewById<Button>(Resource.Id.DeleteScoresButton);
            Views[ScoresInterfaceElements.DeleteScoresDialog] = FindViewById<RelativeLayout>(Resource.Id.AlertDialog);

            ((Button)Views[ScoresInterfaceElements.DeleteScoresButton]).EnablePressedState();
            ((TextView)Views[ScoresInterfaceElements.PersonalBestValueLabel]).Typeface = Skm.ComicSansBoldTypeface;

            LeaderboardButton = FindViewById<ImageButton>(Resource.Id.LeaderboardButton);
            AchievementsButton = FindViewById<ImageButton>(Resource.Id.AchievementsButton);
            ContentScrollView = (ScrollView)Views[ScoresInterfaceElements.ContentScrollView];

            // Each handler is async void, so its try/catch is the only place its exceptions are
            // caught; they are logged and passed to HandleException instead of escaping the event.
            Views[ScoresInterfaceElements.DeleteScoresButton].Click += async (s, e) =>
            {
                try
                {
                    await Skm.Instance.ScoresViewModel.DeleteScoresButton_Tapped();
                }
                catch (Exception ex)
                {
                    ex.Log();
                    this.HandleException(ex);
                }
            };

            LeaderboardLayout = FindViewById<LinearLayout>(Resource.Id.LeaderboardLayout);
            AchievementsLayout = FindViewById<LinearLayout>(Resource.Id.AchievementsLayout);
            // Rows are built later by LoadLeaderboardContent and LoadAchievementsContent; any
            // children the layout resource brings along are removed first.
            LeaderboardLayout.RemoveAllViews();
            AchievementsLayout.RemoveAllViews();

            LeaderboardButton.Click += async (s, e) =>
            {
                try
                {
                    // Saves the offset of the list being left before switching, so the property
                    // handler can restore it when that list returns. Tapping the tab of the list
                    // already shown scrolls it smoothly to the top instead and stores 0 for it.
                    Skm.Instance.ScoresViewModel.ContentScrollPositions[Skm.Instance.ScoresViewModel.CurrentContent] = ContentScrollView.ScrollY;
                    if (Skm.Instance.ScoresViewModel.CurrentContent != ScoresContentTypes.Leaderboard)
                    {
                        await Skm.Instance.ScoresViewModel.ShowContentAsync(ScoresContentTypes.Leaderboard);
                        return;
                    }
                    ContentScrollView.SmoothScrollTo(0, 0);
                    Skm.Instance.ScoresViewModel.ContentScrollPositions[ScoresContentTypes.Leaderboard] = 0f;
                }
                catch (Exception ex)
                {
                    ex.Log();
                    this.HandleException(ex);
                }
            };
            // Same flow as the leaderboard tab, for the achievements list.
            AchievementsButton.Click += async (s, e) =>
            {
                try
                {
                    Skm.Instance.ScoresViewModel.ContentScrollPositions[Skm.Instance.ScoresViewModel.CurrentContent] = ContentScrollView.ScrollY;
                    if (Skm.Instance.ScoresViewModel.CurrentContent != ScoresContentTypes.Achievements)
                    {
                        await Skm.Instance.ScoresViewModel.ShowContentAsync(ScoresContentTypes.Achievements);
                        return;
                    }
                    ContentScrollView.SmoothScrollTo(0, 0);
                    Skm.Instance.ScoresViewModel.ContentScrollPositions[ScoresContentTypes.Achievements] = 0f;
                }
                catch (Exception ex)
                {
                    ex.Log();
                    this.HandleException(ex);
                }
            };

            AlertDialogMessageTextView = FindViewById<TextView>(Resource.Id.AlertDialogMessageTextView);
            AlertDialogCancelButton = FindViewById<Button>(Resource.Id.AlertDialogCancelButton);
            AlertDialogConfirmButton = FindViewById<Button>(Resource.Id.AlertDialogConfirmButton);
            AlertDialogMessageTextView.Typeface = Skm.ComicSansBoldTypeface;
            AlertDialogCancelButton.Typeface = Skm.ComicSansBoldTypeface;
            AlertDialogConfirmButton.Typeface = Skm.ComicSansBoldTypeface;
            AlertDialogCancelButton.EnablePressedState();
            AlertDialogConfirmButton.EnablePressedState();

            // Marking the touch handled consumes it, so a tap on the dialog's background image
            // does not go on to the dialog layout, whose Click cancels the deletion.
            FindViewById<ImageView>(Resource.Id.AlertDialogBackground).Touch += (s, e) =>
            {
                e.Handled = true;
            };
            // This layout is the same view stored as DeleteScoresDialog. A tap on it that no child
            // consumes cancels the deletion, just like the cancel button.
            FindViewById<RelativeLayout>(Resource.Id.AlertDialog).Click += async (s, e) =>
            {
                try
                {
                    await Skm.Instance.ScoresViewModel.CancelDeletingScoresButton_Tapped();
                }
                catch (Exception ex)
                {
                    ex.Log();
                    this.HandleException(ex);
                }
            };
            AlertDialogCancelButton.Click += async (s, e) =>
            {
                try
                {
                    await Skm.Instance.ScoresViewModel.CancelDeletingScoresButton_Tapped();
                }
                catch (Exception ex)
                {
                    ex.Log();
                    this.HandleException(ex);
                }
            };
            // Only the confirm button leads to ConfirmDeletingScoresButton_Tapped; what is deleted
            // is decided in the view model.
            AlertDialogConfirmButton.Click += async (s, e) =>
            {
                try
                {
                    await Skm.Instance.ScoresViewModel.ConfirmDeletingScoresButton_Tapped();
                }
                catch (Exception ex)
                {
                    ex.Log();
                    this.HandleException(ex);
                }
            };
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Sets each element to its end state at once, with no animation, so a resumed screen
            // matches VisibleInterfaceElements. A shown element gets alpha 1 and no offset. A
            // hidden one gets alpha 0 and, for the heading and the delete button, its
            // TranslationsX and TranslationsY offset.
            EnumerableList<ScoresInterfaceElements> visibleInterfaceElements = Skm.Instance.ScoresViewModel.VisibleInterfaceElements;

            ScoresInterfaceElements interfaceElement = ScoresInterfaceElements.BusyIndicator;
            View target = Views[interfaceElement];
            View parent = (View)target.Parent;
            bool visible = visibleInterfaceElements.Contains(interfaceElement);
            parent.Alpha = visible ? 1f : 0f;
            // A hidden busy indicator is also taken out of layout with Gone, the same end state a
            // Hide animation leaves.
            parent.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;

            interfaceElement = ScoresInterfaceElements.ScreenHeading;
            target = Views[interfaceElement];
            parent = (View)target.Parent;
            visible = visibleInterfaceElements.Contains(interfaceElement);
            parent.Alpha = visible ? 1f : 0f;
            // The offset is the factor times the heading's current width. The heading's parent is
            // moved, but the heading's own width is used: a 150 px wide heading gives -3 × 150 =
            // -450.
            parent.TranslationX = visible ? 0f : TranslationsX[interfaceElement] * target.Width;
            parent.TranslationY = visible ? 0f : TranslationsY[interfaceElement] * target.Height;

            interfaceElement = ScoresInterfaceElements.PersonalBestLabel;
            target = Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            target.Alpha = visible ? 1f : 0f;

            interfaceElement = ScoresInterfaceElements.PersonalBestBorder;
            target = Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            target.Alpha = visible ? 1f : 0f;

            interfaceElement = ScoresInterfaceElements.PersonalBestValueLabel;
            target = Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            target.Alpha = visible ? 1f : 0f;

            interfaceElement = ScoresInterfaceElements.ContentButtons;
            target = Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            target.Alpha = visible ? 1f : 0f;

            interfaceElement = ScoresInterfaceElements.LeaderboardButtonActiveState;
            target = Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            target.Alpha = visible ? 1f : 0f;

            interfaceElement = ScoresInterfaceElements.AchievementsButtonActiveState;
            target = Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            target.Alpha = visible ? 1f : 0f;

            interfaceElement = ScoresInterfaceElements.ContentBorder;
            target = Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            target.Alpha = visible ? 1f : 0f;

            interfaceElement = ScoresInterfaceElements.ContentScrollView;
            target = Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            target.Alpha = visible ? 1f : 0f;

            interfaceElement = ScoresInterfaceElements.DeleteScoresButton;
            target = Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            target.Alpha = visible ? 1f : 0f;
            target.TranslationX = visible ? 0f : TranslationsX[interfaceElement] * target.Width;
            target.TranslationY = visible ? 0f : TranslationsY[interfaceElement] * target.Height;

            interfaceElement = ScoresInterfaceElements.DeleteScoresDialog;
            target = Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            // A hidden dialog is also set Gone, so its overlay stops receiving taps.
            target.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
            target.Alpha = visible ? 1f : 0f;

            // Registers as controller and subscribes before the full refresh, so view model calls
            // and changes from here on reach this instance.
            Skm.Instance.ScoresViewModel.ScreenController = this;
            Skm.Instance.ScoresViewModel.PropertyChanged += ScoresViewModel_PropertyChanged;

            // A null property name runs every branch of the handler. It sets the enabled states,
            // attaches the current list, fills both lists and sets the personal best from current
            // view model values.
            ScoresViewModel_PropertyChanged(null, new PropertyChangedEventArgs(null));

            // NavigateToAsync runs only while NavigatedHere is false. It first waits, polling
            // every 100 ms, until the window has focus. The lambda is async void and catches its
            // own exceptions.
            if (!Skm.Instance.ScoresViewModel.NavigatedHere)
                new Action(async () =>
                {
                    while (!HasWindowFocus)
                        await Task.Delay(100);
                    try
                    {
                        await Skm.Instance.ScoresViewModel.NavigateToAsync();
                    }
                    catch (Exception ex)
                    {
                        ex.Log();
                        this.HandleException(ex);
                    }
                })();
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Stores the current list's scroll offset so the property handler can restore it after
            // the next resume.
            Skm.Instance.ScoresViewModel.ContentScrollPositions[Skm.Instance.ScoresViewModel.CurrentContent] = ContentScrollView.ScrollY;

            // Clears the controller only if it still points here, so another instance that has
            // registered itself meanwhile is not detached.
            if (Skm.Instance.ScoresViewModel.ScreenController == this)
                Skm.Instance.ScoresViewModel.ScreenController = null;

            // Pairs with the subscription in OnResume; without it each resume would add one more
            // handler, and a paused screen would keep redrawing.
            Skm.Instance.ScoresViewModel.PropertyChanged -= ScoresViewModel_PropertyChanged;
        }

        public override void OnBackPressed()
        {
            // Back is ignored while user interaction is disabled. base.OnBackPressed is never
            // called, so the activity closes only if the view model calls NavigateBack.
            if (Skm.Instance.ScoresViewModel.UserInteractionEnabled)
                new Action(async () =>
                {
                    try
                    {
                        await Skm.Instance.ScoresViewModel.BackButton_Tapped();
                    }
                    catch (Exception ex)
                    {
                        ex.Log();
                        this.HandleException(ex);
                    }
                })();
        }

        private void ScoresViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each block runs for its own property name, or for a null or empty name, which means
            // everything changed. A button is enabled only when interaction is allowed and its
            // element is in the visible set. The delete button stays disabled while hidden, and so
            // do the dialog buttons while the dialog is hidden.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(Skm.Instance.ScoresViewModel.UserInteractionEnabled))
            {
                bool userInteractionEnabled = Skm.Instance.ScoresViewModel.UserInteractionEnabled;
                EnumerableList<ScoresInterfaceElements> visibleInterfaceElements = Skm.Instance.ScoresViewModel.VisibleInterfaceElements;

                LeaderboardButton.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(ScoresInterfaceElements.ContentButtons);
                AchievementsButton.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(ScoresInterfaceElements.ContentButtons);

                Views[ScoresInterfaceElements.DeleteScoresButton].Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(ScoresInterfaceElements.DeleteScoresButton);

                AlertDialogCancelButton.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(ScoresInterfaceElements.DeleteScoresDialog);
                AlertDialogConfirmButton.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(ScoresInterfaceElements.DeleteScoresDialog);
            }

            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(Skm.Instance.ScoresViewModel.CurrentContent))
            {
                // A ScrollView holds a single child, so the current list is removed before the
                // other is added. The offset saved for that list is then restored.
                ContentScrollView.RemoveAllViews();
                if (Skm.Instance.ScoresViewModel.CurrentContent == ScoresContentTypes.Leaderboard)
                    ContentScrollView.AddView(LeaderboardLayout);
                else
                    ContentScrollView.AddView(AchievementsLayout);
                ContentScrollView.ScrollTo(0, (int)Skm.Instance.ScoresViewModel.ContentScrollPositions[Skm.Instance.ScoresViewModel.CurrentContent]);
            }

            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(Skm.Instance.ScoresViewModel.Leaderboard))
                LoadLeaderboardContent();

            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(Skm.Instance.ScoresViewModel.PersonalBest))
            {
                TextView personalBestValueLabel = (TextView)Views[ScoresInterfaceElements.PersonalBestValueLabel];
                // The custom format 0 gives whole points with no group separator: 1234.6 shows as
                // 1235. When there is no personal best, the label is empty.
                personalBestValueLabel.Text =
                    Skm.Instance.ScoresViewModel.PersonalBest.HasValue ?
                    $"{Skm.Instance.ScoresViewModel.PersonalBest:0}" :
                    string.Empty;
            }

            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(Skm.Instance.ScoresViewModel.Achievements))
                LoadAchievementsContent();
        }

        private void LoadLeaderboardContent()
        {
            // Rows are cleared before the null check, so a null leaderboard leaves an empty list
            // rather than the old rows.
            LeaderboardLayout.RemoveAllViews();
            LayoutInflater inflater = (LayoutInflater)ApplicationContext.GetSystemService(Context.LayoutInflaterService);

            if (Skm.Instance.ScoresViewModel.Leaderboard == null)
                return;

            // Ranks start at 1 and follow the order in which the view model enumerates the
            // results. Nothing is sorted here, and equal points still get different ranks.
            int rank = 1;
            foreach (GameResult gameResult in Skm.Instance.ScoresViewModel.Leaderboard)
            {
                // With attachToRoot true, the inflated row is added to LeaderboardLayout, so it is
                // read back as the last child. The row's first three children must be the rank,
                // name and points labels, in that order, or the casts fail.
                inflater.Inflate(Resource.Layout.ScoresLeaderboardRow, LeaderboardLayout, true);
                LinearLayout row = (LinearLayout)LeaderboardLayout.GetChildAt(LeaderboardLayout.ChildCount - 1);

                TextView rankLabel = (TextView)row.GetChildAt(0);
                rankLabel.Typeface = Skm.ComicSansBoldTypeface;
                rankLabel.Text = $"{rank}";

                TextView nameLabel = (TextView)row.GetChildAt(1);
                nameLabel.Typeface = Skm.ComicSansBoldTypeface;
                nameLabel.Text = gameResult.Player.Name;

                TextView pointsLabel = (TextView)row.GetChildAt(2);
                pointsLabel.Typeface = Skm.ComicSansBoldTypeface;
                // Points are rounded to whole numbers, like the personal best.
                pointsLabel.Text = $"{gameResult.Points:0}";

                rank++;
            }
        }

        private void LoadAchievementsContent()
        {
            AchievementsLayout.RemoveAllViews();
            // The rows removed above may never have been laid out; their thumbnails are dropped too.
            LazyLoadBitmapQueue.Clear();
            LayoutInflater inflater = (LayoutInflater)ApplicationContext.GetSystemService(Context.LayoutInflaterService);

            // As with the leaderboard, a null set of achievements leaves the list empty.
            if (Skm.Instance.ScoresViewModel.Achievements == null)
                return;

            foreach (KeyValuePair<Achievement, SharedScoresViewModel.AchievementViewModel> kvp in Skm.Instance.ScoresViewModel.Achievements)
            {
                inflater.Inflate(Resource.Layout.ScoresAchievementRow, AchievementsLayout, true);
                View row = AchievementsLayout.GetChildAt(AchievementsLayout.ChildCount - 1);

                ImageView imageView = row.FindViewById<ImageView>(Resource.Id.Thumbnail);
                // The thumbnail is not loaded now. It is queued, and LazyLoadBitmap loads it once
                // a layout pass gives the view a width.
                LazyLoadBitmapQueue.Add(imageView, kvp.Value.ThumbnailUri);
                imageView.LayoutChange += LazyLoadBitmap;

                // The language code from resources selects the text in each achievement's Degree
                // and Description lookups.
                string language = Resources.GetString(Resource.String.language_code);
                row.FindViewById<TextView>(Resource.Id.DegreeTextView).Text = kvp.Key.Degree[language];
                row.FindViewById<TextView>(Resource.Id.DescriptionTextView).Text = kvp.Key.Description[language];
                // Unachieved rows are drawn at 45% opacity.
                row.Alpha = kvp.Value.Achieved ? 1f : 0.45f;
            }
        }

        private void LazyLoadBitmap(object sender, View.LayoutChangeEventArgs eventArgs)
        {
            ImageView imageView = (ImageView)sender;
            // Layout passes that leave the width at 0 keep the handler attached for the next pass.
            // Once the width is set, the handler detaches first and then loads and dequeues.
            // Without the detach, a later layout change would look up the removed key and throw.
            if (imageView.Width != 0)
            {
                imageView.LayoutChange -= LazyLoadBitmap;
                imageView.SetSampledImageBitmapFromUri(LazyLoadBitmapQueue[imageView]);
                LazyLoadBitmapQueue.Remove(imageView);
            }
        }

        /// <summary>
        /// One animator drives every listed element, so they all share the duration and the easing.
        /// Hide runs the value from 1 to 0 and Show from 0 to 1. The task completes when the animator
        /// ends, or is cancelled if the animation is cancelled.
        /// </summary>
        public Task AnimateInterfaceElementsAsync(TimeSpan animationDuration, AnimationTypes animationType, params ScoresInterfaceElements[] interfaceElements)
        {
            var tcs = new TaskCompletionSource<bool>();
            ValueAnimator animator = animationType == AnimationTypes.Hide ?
                ValueAnimator.OfFloat(1f, 0f) :
                ValueAnimator.OfFloat(0f, 1f);
            animator.SetInterpolator(new AccelerateDecelerateInterpolator());
            // Fractional milliseconds are truncated: 250.9 ms runs as 250.
            animator.SetDuration((long)animationDuration.TotalMilliseconds);

            // Each element adds its own Update handler to the single animator, so all of them move
            // in step.
            foreach (ScoresInterfaceElements interfaceElement in interfaceElements)
            {
                // An element with no view is skipped rather than treated as an error.
                if (!Views.ContainsKey(interfaceElement))
                    continue;

                View view = Views[interfaceElement];
                View parent = (View)view.Parent;

                switch (interfaceElement)
                {
                    // The parent is made visible before the first frame so a fade-in can be seen.
                    // A Hide leaves it Gone at the end, matching OnResume's hidden state.
                    case ScoresInterfaceElements.TBusyIndicator _:
                        parent.Visibility = ViewStates.Visible;
                        animator.Update += (s, e) =>
                        {
                            parent.Alpha = (float)e.Animation.AnimatedValue;
                        };
                        if (animationType == AnimationTypes.Hide)
                            animator.AnimationEnd += (s, e) =>
                            {
                                parent.Visibility = ViewStates.Gone;
                            };
                        break;
                    case ScoresInterfaceElements.TScreenHeading _:
                        animator.Update += (s, e) =>
                        {
                            // Alpha is 5 × value, capped at 1, so the heading is fully opaque from
                            // value 0.2 on while it is still sliding. At 0.1 the alpha is 0.5.
                            parent.Alpha = Math.Min(1f, 5f * (float)e.Animation.AnimatedValue);
                            // The offset shrinks from the full translation at value 0 to zero at
                            // value 1. With the -3 factor and a 200 px wide view, the heading
                            // starts 600 px to the left and ends in place. The same factors run in
                            // reverse for a Hide animation.
                            parent.TranslationX = TranslationsX[interfaceElement] * view.Width * (1f - (float)e.Animation.AnimatedValue);
                            parent.TranslationY = TranslationsY[interfaceElement] * view.Height * (1f - (float)e.Animation.AnimatedValue);
                        };
                        break;
                    case ScoresInterfaceElements.TDeleteScoresDialog _:
                        // The starting alpha is set before the animator starts, so the dialog does
                        // not show a frame at its old alpha. A Hide sets it Gone at the end, so it
                        // stops taking taps.
                        view.Visibility = ViewStates.Visible;
                        view.Alpha = animationType == AnimationTypes.Hide ? 1f : 0f;
                        animator.Update += (s, e) =>
                        {
                            view.Alpha = (float)e.Animation.AnimatedValue;
                        };
                        if (animationType == AnimationTypes.Hide)
                            animator.AnimationEnd += (s, e) =>
                            {
                                view.Visibility = ViewStates.Gone;
                            };
                        break;
                    case ScoresInterfaceElements.TDeleteScoresButton _:
                        animator.Update += (s, e) =>
                        {
                            // The same fade and slide as the heading, applied to the button itself
                            // rather than to its parent.
                            view.Alpha = Math.Min(1f, 5f * (float)e.Animation.AnimatedValue);
                            view.TranslationX = TranslationsX[interfaceElement] * view.Width * (1f - (float)e.Animation.AnimatedValue);
                            view.TranslationY = TranslationsY[interfaceElement] * view.Height * (1f - (float)e.Animation.AnimatedValue);
                        };
                        break;
                    // Every other element only fades.
                    default:
                        animator.Update += (s, e) =>
                        {
                            view.Alpha = (float)e.Animation.AnimatedValue;
                        };
                        break;
                }
            }

            // Cancelling an Android animator raises AnimationCancel and then AnimationEnd. The
            // task is therefore marked cancelled first, and the later TrySetResult has no effect.
            // The per-element end handlers still run, so a cancelled Hide still leaves the busy
            // indicator or dialog Gone.
            animator.AnimationCancel += (s, e) =>
            {
                tcs.TrySetCanceled();
            };
            animator.AnimationEnd += (s, e) =>
            {
                tcs.TrySetResult(true);
            };
            // All handlers are attached before Start. A call with no elements still runs the
            // animator and completes the task when it ends.
            animator.Start();
            return tcs.Task;
        }

        public void NavigateBack()
        {
            // Finish closes the activity; OnPause then releases the controller role and the
            // subscription.
            Finish();
        }
    }
}
