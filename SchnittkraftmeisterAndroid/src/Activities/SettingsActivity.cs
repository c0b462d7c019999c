/*
 * Runs the Android settings screen as a view of the shared settings view model. OnCreate looks up
 * the layout's views and wires text edits and taps to view-model calls. OnResume first sets each
 * element's starting alpha, visibility and offset from the view model's visible-element set. It
 * then registers itself as the screen controller and subscribes to property changes, which push
 * the player name, enabled states and beginner-mode tick back into the views. The view model
 * drives transitions through AnimateInterfaceElementsAsync and NavigateBack, and OnPause detaches
 * the controller and the handler again. Every async handler logs its exception and passes it to
 * HandleException.
 */
namespace Schnittkraftmeister.Android.Activities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using global::Android.App;
    using global::Android.Animation;
    using global::Android.Content.PM;
    using global::Android.Text;
    using global::Android.Views;
    using global::Android.Views.Animations;
    using global::Android.Widget;
    using global::Android.OS;

    using Schnittkraftmeister.Android.Extensions;

    using Schnittkraftmeister.Enums;
    using Schnittkraftmeister.Extensions;
    using Schnittkraftmeister.Interfaces;

    [Activity(Label = "SettingsActivity", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    internal class SettingsActivity : Activity, IScreenController<SettingsInterfaceElements>
    {
        /// <summary>
        /// Maps each element to its view. For BusyIndicator and ScreenHeading, OnResume and the
        /// animation change the view's Parent instead of the view itself, so those views must sit
        /// inside a container whose Parent is a View.
        /// </summary>
        private readonly Dictionary<SettingsInterfaceElements, View> Views = new Dictionary<SettingsInterfaceElements, View>();

        private EditText PlayerNameEditText;

        private ImageButton EnableBeginnerModeCheckboxButton;

        private ImageButton EnableBeginnerModeTitleButton;

        private ImageView EnableBeginnerModeTickImage;

        /// <summary>
        /// Hidden horizontal offset of an element, as a multiple of its own width. With 3.0, a
        /// 200-pixel-wide heading sits 600 pixels to the right when hidden. Only ScreenHeading has
        /// an entry, and only the heading code reads this table.
        /// </summary>
        private readonly Dictionary<SettingsInterfaceElements, float> TranslationsX = new Dictionary<SettingsInterfaceElements, float>
        {
            { SettingsInterfaceElements.ScreenHeading, 3.0f }
        };

        /// <summary>
        /// A zero factor means the heading slides only horizontally.
        /// </summary>
        private readonly Dictionary<SettingsInterfaceElements, float> TranslationsY = new Dictionary<SettingsInterfaceElements, float>
        {
            { SettingsInterfaceElements.ScreenHeading, 0.0f }
        };

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.Settings);

            this.Views.Clear();
            this.Views[SettingsInterfaceElements.BusyIndicator] = this.FindViewById<ProgressBar>(Resource.Id.busyIndicatorProgressBar);
            this.Views[SettingsInterfaceElements.ScreenHeading] = this.FindViewById<ImageView>(Resource.Id.settingsImageView);
            this.Views[SettingsInterfaceElements.PlayerNameLabel] = this.FindViewById<ImageView>(Resource.Id.playerNameLabel);
            this.Views[SettingsInterfaceElements.PlayerNameBorder] = this.FindViewById<ImageView>(Resource.Id.playerNameLabelBorder);
            this.Views[SettingsInterfaceElements.PlayerNameTextField] = this.FindViewById<EditText>(Resource.Id.settingsPlayerNameTextField);
            this.Views[SettingsInterfaceElements.Checkboxes] = this.FindViewById<LinearLayout>(Resource.Id.settingsOptionsContainer);

            this.PlayerNameEditText = (EditText)this.Views[SettingsInterfaceElements.PlayerNameTextField];
            this.PlayerNameEditText.Typeface = Skm.ComicSansBoldTypeface;
            // TextChanged also fires when SettingsViewModel_PropertyChanged writes the player's
            // name into the field, so that name is passed through SetNewPlayerNameAsync too. Edits
            // are not forwarded while no player is loaded.
            this.PlayerNameEditText.TextChanged += async (sender, e) =>
            {
                if (Skm.Instance.SettingsViewModel.Player != null)
                {
                    try
                    {
                        await Skm.Instance.SettingsViewModel.SetNewPlayerNameAsync(this.PlayerNameEditText.Text);
                    }
                    catch (Exception exception)
                    {
                        exception.Log();
                        this.HandleException(exception);
                    }
                }
            };

            this.EnableBeginnerModeTickImage = this.FindViewById<ImageView>(Resource.Id.enableBeginnerModeTickImage);
            this.EnableBeginnerModeCheckboxButton = this.FindViewById<ImageButton>(Resource.Id.enableBeginnerModeCheckboxButton);
            this.EnableBeginnerModeTitleButton = this.FindViewById<ImageButton>(Resource.Id.enableBeginnerModeTitleButton);
            this.EnableBeginnerModeCheckboxButton.EnablePressedState();
            this.EnableBeginnerModeTitleButton.EnablePressedState();

            // The checkbox and its title button call the same view-model method, so tapping either
            // one toggles beginner mode.
            this.EnableBeginnerModeCheckboxButton.Click += async (sender, e) =>
            {
                try
                {
                    await Skm.Instance.SettingsViewModel.EnableBeginnerModeCheckbox_Tapped();
                }
                catch (Exception exception)
                {
                    exception.Log();
                    this.HandleException(exception);
                }
            };
            this.EnableBeginnerModeTitleButton.Click += async (sender, e) =>
            {
                try
                {
                    await Skm.Instance.SettingsViewModel.EnableBeginnerModeCheckbox_Tapped();
                }
                catch (Exception exception)
                {
                    exception.Log();
                    this.HandleException(exception);
                }
            };

            // Marking every touch on the root layout as handled consumes touches that land on the
            // background.
            this.FindViewById<RelativeLayout>(Resource.Id.relativeLayout).Touch += delegate(object s, View.TouchEventArgs e)
            {
                e.Handled = true;
            };
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Sets the static starting state without animation. Elements outside the visible set
            // begin at the same values the hide animation ends with, so
            // AnimateInterfaceElementsAsync can later show them from there.
            var visibleInterfaceElements = Skm.Instance.SettingsViewModel.VisibleInterfaceElements;
            SettingsInterfaceElements interfaceElement = SettingsInterfaceElements.BusyIndicator;
            // The busy indicator is shown or hidden through its parent, and Gone removes that
            // container from layout entirely. This matches the end state of a Hide animation.
            var viewGroup = (View)this.Views[interfaceElement].Parent;
            var visible = visibleInterfaceElements.Contains(interfaceElement);
            viewGroup.Alpha = visible ? 1.0f : 0.0f;
            viewGroup.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;

            interfaceElement = SettingsInterfaceElements.ScreenHeading;
            viewGroup = (View)this.Views[interfaceElement].Parent;
            visible = visibleInterfaceElements.Contains(interfaceElement);
            viewGroup.Alpha = visible ? 1.0f : 0.0f;
            // A hidden heading is moved off by its factor times its width. A visible one sits at
            // zero offset.
            viewGroup.TranslationX = visible ? 0.0f : this.TranslationsX[interfaceElement] * this.Views[interfaceElement].Width;
            viewGroup.TranslationY = visible ? 0.0f : this.TranslationsY[interfaceElement] * this.Views[interfaceElement].Height;

            // These four elements only get their alpha set here. Whether they accept input is
            // decided separately in SettingsViewModel_PropertyChanged from the same visible set.
            interfaceElement = SettingsInterfaceElements.PlayerNameLabel;
            View view = this.Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            view.Alpha = visible ? 1.0f : 0.0f;
            interfaceElement = SettingsInterfaceElements.PlayerNameBorder;
            view = this.Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            view.Alpha = visible ? 1.0f : 0.0f;
            interfaceElement = SettingsInterfaceElements.PlayerNameTextField;
            view = this.Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            view.Alpha = visible ? 1.0f : 0.0f;
            interfaceElement = SettingsInterfaceElements.Checkboxes;
            view = this.Views[interfaceElement];
            visible = visibleInterfaceElements.Contains(interfaceElement);
            view.Alpha = visible ? 1.0f : 0.0f;

            // Registers as controller before subscribing. The call with a null property name then
            // refreshes all three groups of state at once.
            Skm.Instance.SettingsViewModel.ScreenController = this;
            Skm.Instance.SettingsViewModel.PropertyChanged += this.SettingsViewModel_PropertyChanged;
            this.SettingsViewModel_PropertyChanged(null, new System.ComponentModel.PropertyChangedEventArgs(null));

            // Starts navigation in a fire-and-forget async delegate. It polls every 100 ms until
            // the window has focus, then lets the view model run its entry step. Exceptions are
            // caught inside because nothing awaits the delegate.
            if (!Skm.Instance.SettingsViewModel.NavigatedHere)
            {
                Action viewModelSetup = async delegate
                {
                    // wait until this activity is no longer in the background
                    while (!this.HasWindowFocus)
                    {
                        await Task.Delay(100);
                    }

                    try
                    {
                        // navigate to this screen
                        await Skm.Instance.SettingsViewModel.NavigateToAsync();
                    }
                    catch (Exception exception)
                    {
                        exception.Log();
                        this.HandleException(exception);
                    }
                };
                viewModelSetup();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            // The controller is cleared only if it is still this activity, so a screen that
            // registered itself in the meantime is not detached.
            if (Skm.Instance.SettingsViewModel.ScreenController == this)
            {
                Skm.Instance.SettingsViewModel.ScreenController = null;
            }
            // Unsubscribing stops a paused activity from changing its views on later property
            // changes.
            Skm.Instance.SettingsViewModel.PropertyChanged -= this.SettingsViewModel_PropertyChanged;
        }

        /// <summary>
        /// Base is never called, so the system back action never runs by itself. While
        /// UserInteractionEnabled is false the key is ignored; otherwise the view model handles it.
        /// </summary>
        public override void OnBackPressed()
        {
            if (Skm.Instance.SettingsViewModel.UserInteractionEnabled)
            {
                Action backButtonTapped = async delegate
                {
                    try
                    {
                        await Skm.Instance.SettingsViewModel.BackButton_Tapped();
                    }
                    catch (Exception exception)
                    {
                        exception.Log();
                        this.HandleException(exception);
                    }
                };
                backButtonTapped();
            }
        }

        /// <summary>
        /// A null or empty property name means all properties changed, so each branch below runs. A
        /// named property refreshes only its own branch.
        /// </summary>
        private void SettingsViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == null || e.PropertyName == string.Empty || e.PropertyName == "UserInteractionEnabled")
            {
                var userInteractionEnabled = Skm.Instance.SettingsViewModel.UserInteractionEnabled;
                var visibleInterfaceElements = Skm.Instance.SettingsViewModel.VisibleInterfaceElements;

                // A control accepts input only when interaction is allowed and its element is
                // visible. For example, with interaction switched off, a visible name field is
                // still disabled.
                this.PlayerNameEditText.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(SettingsInterfaceElements.PlayerNameTextField);
                this.EnableBeginnerModeCheckboxButton.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(SettingsInterfaceElements.Checkboxes);
                this.EnableBeginnerModeTitleButton.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(SettingsInterfaceElements.Checkboxes);
            }

            if (e.PropertyName == null || e.PropertyName == string.Empty || e.PropertyName == "Player")
            {
                EditText playerNameEditText = (EditText)this.Views[SettingsInterfaceElements.PlayerNameTextField];
                var player = Skm.Instance.SettingsViewModel.Player;
                // A missing player clears the field.
                playerNameEditText.Text = player != null ? player.Name : string.Empty;
            }

            if (e.PropertyName == null || e.PropertyName == string.Empty || e.PropertyName == "BeginnerModeEnabled")
            {
                var isBeginnerModeEnabled = Skm.Instance.SettingsViewModel.BeginnerModeEnabled;
                // Invisible keeps the tick's layout space, unlike Gone, so the row does not shift
                // when it toggles.
                this.EnableBeginnerModeTickImage.Visibility = isBeginnerModeEnabled ? ViewStates.Visible : ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Animates the specified interface elements
        /// </summary>
        /// <returns>The task.</returns>
        /// <param name="animationDuration">Animation duration.</param>
        /// <param name="animationType">Animation type.</param>
        /// <param name="interfaceElements">Interface elements.</param>
        public Task AnimateInterfaceElementsAsync(TimeSpan animationDuration, AnimationTypes animationType, params SettingsInterfaceElements[] interfaceElements)
        {
            // The returned task completes true when the animator ends, or is cancelled if the
            // animator is cancelled.
            var tcs = new TaskCompletionSource<bool>();

            // Hide runs the animated value from 1 to 0, every other type from 0 to 1; one
            // animator drives all requested elements so they move in step.
            var animator = animationType == AnimationTypes.Hide ? ValueAnimator.OfFloat(1.0f, 0.0f) : ValueAnimator.OfFloat(0.0f, 1.0f);
            animator.SetInterpolator(new AccelerateDecelerateInterpolator());
            animator.SetDuration((long)animationDuration.TotalMilliseconds);

            foreach (var interfaceElement in interfaceElements)
            {
                // Elements without a view are skipped, but the animator still runs for the full
                // duration.
                if (this.Views.ContainsKey(interfaceElement))
                {
                    var view = this.Views[interfaceElement];
                    var parent = (View)view.Parent;

                    if (interfaceElement == SettingsInterfaceElements.BusyIndicator)
                    {
                        // The container is made visible first even for Hide, because a Gone
                        // container would show no fade. After a Hide it is set to Gone again once
                        // the animation ends.
                        parent.Visibility = ViewStates.Visible;
                        animator.Update += delegate(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
                        {
                            parent.Alpha = (float)e.Animation.AnimatedValue;
                        };

                        if (animationType == AnimationTypes.Hide)
                        {
                            animator.AnimationEnd += delegate
                            {
                                parent.Visibility = ViewStates.Gone;
                            };
                        }
                    }
                    else if (interfaceElement == SettingsInterfaceElements.ScreenHeading)
                    {
                        animator.Update += delegate(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
                        {
                            // Alpha reaches full at an animated value of 0.2: at 0.1 it is 0.5,
                            // capped at 1.0. The offset shrinks linearly, so at 0.5 a 200-pixel
                            // heading sits at 3 × 200 × 0.5 = 300. Hide runs the same path in
                            // reverse.
                            parent.Alpha = Math.Min(1.0f, 5.0f * (float)e.Animation.AnimatedValue);
                            parent.TranslationX = this.TranslationsX[interfaceElement] * view.Width * (1.0f - (float)e.Animation.AnimatedValue);
                            parent.TranslationY = this.TranslationsY[interfaceElement] * view.Height * (1.0f - (float)e.Animation.AnimatedValue);
                        };
                    }
                    else
                    {
                        // All other elements fade only their own alpha, with no offset.
                        animator.Update += delegate(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
                        {
                            view.Alpha = (float)e.Animation.AnimatedValue;
                        };
                    }
                }
            }

            // On Android a cancel raises AnimationCancel and then AnimationEnd. The Try methods
            // make the second call a no-op, so a cancelled run leaves the task cancelled.
            animator.AnimationCancel += delegate
            {
                tcs.TrySetCanceled();
            };
            animator.AnimationEnd += delegate
            {
                tcs.TrySetResult(true);
            };
            animator.Start();

            return tcs.Task;
        }

        /// <summary>
        /// Finishing the activity returns to the previous screen, and OnPause then detaches this
        /// activity from the view model.
        /// </summary>
        public void NavigateBack()
        {
            this.Finish();
        }
    }
}
