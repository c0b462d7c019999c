/*
 * Runs the main menu screen on Android. It wires each menu view to a command on
 * Skm.Instance.MenuViewModel and acts as that view model's screen controller, so the view model
 * can animate elements and start other screens. OnCreate inflates the layout, collects the views
 * and attaches handlers. OnResume sets each element to its shown or hidden pose from
 * VisibleInterfaceElements, registers this activity, subscribes to PropertyChanged and, if not yet
 * navigated, starts NavigateToAsync; OnPause undoes the registration and subscription. The
 * TranslationsX/Y tables are shared by OnResume and AnimateInterfaceElementsAsync, so both place a
 * hidden element at the same offset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

using Android;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Animation;
using Android.Views.Animations;

using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Interfaces;
using Schnittkraftmeister.Android.Extensions;
using Schnittkraftmeister.Extensions;

namespace Schnittkraftmeister.Android.Activities
{
	/// <summary>
	/// Marked as the launcher activity, so this menu is the app's entry screen; the orientation
	/// follows the sensor but stays within landscape.
	/// </summary>
	[Activity(Label = "Schnittkraftmeister", MainLauncher = true, Icon = "@drawable/icon", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.SensorLandscape)]
	class MenuActivity : global::Android.App.Activity, IMenuScreenController
	{
		#region Private Variables

		/// <summary>
		/// Maps each animatable menu element to its view so that handlers, OnResume and the
		/// animator look views up the same way. It is filled in OnCreate, and
		/// AnimateInterfaceElementsAsync skips any element that has no entry here.
		/// </summary>
		readonly Dictionary<MenuInterfaceElements, View> MenuViews = new Dictionary<MenuInterfaceElements, View>();

        /// <summary>
        /// These four footer buttons are kept outside MenuViews: they are never moved or faded,
        /// only enabled or disabled with UserInteractionEnabled.
        /// </summary>
        private ImageButton InstituteButton;
        private ImageButton UniversityButton;
        private Button ContactButton;
        private Button CreditsLikeButton;

        /// <summary>
        /// Horizontal offset of each element's hidden pose, as a multiple of the view's own width.
        /// For example, a GameButton 300 px wide is hidden at 300 × -5.0 = -1500 px, far to the
        /// left. SettingsButton and CreditsButton have no entry because they are only faded, so
        /// indexing them here would throw KeyNotFoundException.
        /// </summary>
        readonly Dictionary<MenuInterfaceElements, float> TranslationsX = new Dictionary<MenuInterfaceElements, float>
        {
            { MenuInterfaceElements.Notepad, -0.8f },
            { MenuInterfaceElements.ScreenHeading, -2.0f },
            { MenuInterfaceElements.GameButton, -5.0f },
            { MenuInterfaceElements.ScoresButton, -1.0f },
            { MenuInterfaceElements.HelpButton, 5.0f },
            { MenuInterfaceElements.LikeButton, -1.5f }
        };

        /// <summary>
        /// Vertical counterpart of TranslationsX, multiplied by the view's height; e.g. a
        /// LikeButton 80 px tall is hidden at 80 × 5.0 = 400 px below its place.
        /// </summary>
        readonly Dictionary<MenuInterfaceElements, float> TranslationsY = new Dictionary<MenuInterfaceElements, float>
        {
            { MenuInterfaceElements.Notepad, -0.85f },
            { MenuInterfaceElements.ScreenHeading, -1.1f },
            { MenuInterfaceElements.GameButton, -1.0f },
            { MenuInterfaceElements.ScoresButton, 3.0f },
            { MenuInterfaceElements.HelpButton, -0.6f },
            { MenuInterfaceElements.LikeButton, 5.0f }
        };

		#endregion

		#region Lifecycle

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// Must run before any FindViewById call, since it inflates the layout those ids are
			// looked up in.
			SetContentView(Resource.Layout.Menu);

			// Clearing first makes sure the map holds only views from the layout just inflated.
			MenuViews.Clear();
			MenuViews[MenuInterfaceElements.Notepad] = FindViewById<ImageView>(Resource.Id.Notepad);
            MenuViews[MenuInterfaceElements.ScreenHeading] = FindViewById<ImageView>(Resource.Id.ScreenHeading);
            MenuViews[MenuInterfaceElements.GameButton] = FindViewById<Button>(Resource.Id.GameButton);
            MenuViews[MenuInterfaceElements.ScoresButton] = FindViewById<Button>(Resource.Id.ScoresButton);
            MenuViews[MenuInterfaceElements.HelpButton] = FindViewById<Button>(Resource.Id.HelpButton);
            MenuViews[MenuInterfaceElements.SettingsButton] = FindViewById<Button>(Resource.Id.SettingsButton);
			MenuViews[MenuInterfaceElements.LikeButton] = FindViewById<Button>(Resource.Id.LikeButton);
			MenuViews[MenuInterfaceElements.CreditsButton] = FindViewById<Button>(Resource.Id.CreditsButton);

			// Marking the touch as handled consumes it, so touches on the notepad image are not
			// passed on to be handled elsewhere.
			MenuViews[MenuInterfaceElements.Notepad].Touch += delegate(object s, View.TouchEventArgs e)
			{
				e.Handled = true;
			};

			// Each async handler awaits its view-model command and catches any failure, logging it
			// and passing it to HandleException, so that no exception escapes the event delegate.
			MenuViews[MenuInterfaceElements.GameButton].Click += async delegate(object s, EventArgs e)
			{
				try
				{
                    await Skm.Instance.MenuViewModel.GameButton_Tapped();
				}
                catch (Exception ex)
                {
                    ex.Log();
					this.HandleException(ex);
                }
			};

			MenuViews[MenuInterfaceElements.ScoresButton].Click += async delegate(object s, EventArgs e)
			{
				try
				{
                    await Skm.Instance.MenuViewModel.ScoresButton_Tapped();
				}
				catch (Exception ex)
				{
					ex.Log();
					this.HandleException(ex);
				}
			};

			MenuViews[MenuInterfaceElements.HelpButton].Click += async delegate(object s, EventArgs e)
			{
				try
				{
                    await Skm.Instance.MenuViewModel.HelpButton_Tapped();
				}
				catch (Exception ex)
				{
					ex.Log();
					this.HandleException(ex);
				}
			};

            MenuViews[MenuInterfaceElements.SettingsButton].Click += async delegate(object s, EventArgs e)
            {
                try
                {
                    await Skm.Instance.MenuViewModel.SettingsButton_Tapped();
                }
                catch (Exception ex)
                {
                    ex.Log();
                    this.HandleException(ex);
                }
            };

			// Unlike the handlers above, this one calls the command synchronously, with no await
			// and no try/catch.
			MenuViews[MenuInterfaceElements.LikeButton].Click += delegate {
                Skm.Instance.MenuViewModel.LikeButton_Tapped();
			};

			MenuViews[MenuInterfaceElements.CreditsButton].Click += async delegate(object s, EventArgs e)
			{
				try
				{
                    await Skm.Instance.MenuViewModel.CreditsButton_Tapped();
				}
				catch (Exception ex)
				{
					ex.Log();
					this.HandleException(ex);
				}
			};
			
			((Button)MenuViews[MenuInterfaceElements.GameButton]).EnablePressedState();
			((Button)MenuViews[MenuInterfaceElements.ScoresButton]).EnablePressedState();
			((Button)MenuViews[MenuInterfaceElements.HelpButton]).EnablePressedState();
            ((Button)MenuViews[MenuInterfaceElements.SettingsButton]).EnablePressedState();
			((Button)MenuViews[MenuInterfaceElements.LikeButton]).EnablePressedState();
			((Button)MenuViews[MenuInterfaceElements.CreditsButton]).EnablePressedState();

            // Looked up separately from MenuViews; see the field comment for why these buttons are
            // kept apart.
            InstituteButton = FindViewById<ImageButton>(Resource.Id.InstituteButton);
            UniversityButton = FindViewById<ImageButton>(Resource.Id.UniversityButton);
            ContactButton = FindViewById<Button>(Resource.Id.ContactButton);
            CreditsLikeButton = FindViewById<Button>(Resource.Id.CreditsLikeButton);

            InstituteButton.EnablePressedState();
            UniversityButton.EnablePressedState();
            ContactButton.EnablePressedState();
            CreditsLikeButton.EnablePressedState();

            // Each footer button forwards synchronously to its view-model command.
            InstituteButton.Click += delegate
            {
                Skm.Instance.MenuViewModel.InstituteButton_Tapped();
            };

            UniversityButton.Click += delegate
            {
                Skm.Instance.MenuViewModel.UniversityButton_Tapped();
            };

            ContactButton.Click += delegate
            {
                Skm.Instance.MenuViewModel.ContactButton_Tapped();
            };

            CreditsLikeButton.Click += delegate
            {
                Skm.Instance.MenuViewModel.CreditsLikeButton_Tapped();
            };
		}

		protected override void OnResume()
		{
			base.OnResume();

			// One snapshot of the visible set decides every element's starting pose below.
			var visibleInterfaceElements = Skm.Instance.MenuViewModel.VisibleInterfaceElements;

			// notepad
			var notepadView = MenuViews[MenuInterfaceElements.Notepad];
			// The notepad is moved through its parent layout, and its alpha is never set: it is
			// hidden only by sliding off-screen, just as in the animator's Notepad branch.
			var notepadViewLayout = (View)notepadView.Parent;
            var notepadViewVisible = visibleInterfaceElements.Contains(MenuInterfaceElements.Notepad);
            // Visible gives offset 0; hidden gives, for a notepad 500 px wide, -0.8 × 500 = -400
            // px.
            notepadViewLayout.TranslationX = notepadViewVisible ? 0.0f : TranslationsX[MenuInterfaceElements.Notepad] * notepadView.Width;
            notepadViewLayout.TranslationY = notepadViewVisible ? 0.0f : TranslationsY[MenuInterfaceElements.Notepad] * notepadView.Height;

			// screen heading
			var headingView = MenuViews[MenuInterfaceElements.ScreenHeading];
            var headingViewVisible = visibleInterfaceElements.Contains(MenuInterfaceElements.ScreenHeading);
            // Unlike the buttons, the heading view itself is faded and moved, not its parent,
            // which matches the ScreenHeading branch of the animator.
            headingView.Alpha = headingViewVisible ? 1.0f : 0.0f;
            headingView.TranslationX = headingViewVisible ? 0.0f : TranslationsX[MenuInterfaceElements.ScreenHeading] * headingView.Width;
            headingView.TranslationY = headingViewVisible ? 0.0f : TranslationsY[MenuInterfaceElements.ScreenHeading] * headingView.Height;

			// game button
            var gameButton = MenuViews[MenuInterfaceElements.GameButton];
			// The parent layout is moved, by the button's own size as in the animation.
			var gameButtonLayout = (View)gameButton.Parent;
            var gameButtonViewVisible = visibleInterfaceElements.Contains(MenuInterfaceElements.GameButton);
            // Hidden buttons are both transparent and displaced, the same end state the animator
            // reaches at value 0.
            gameButtonLayout.Alpha = gameButtonViewVisible ? 1.0f : 0.0f;
            gameButtonLayout.TranslationX = gameButtonViewVisible ? 0.0f : TranslationsX[MenuInterfaceElements.GameButton] * gameButton.Width;
            gameButtonLayout.TranslationY = gameButtonViewVisible ? 0.0f : TranslationsY[MenuInterfaceElements.GameButton] * gameButton.Height;

			// scores button
            var scoresButton = MenuViews[MenuInterfaceElements.ScoresButton];
			var scoresButtonLayout = (View)scoresButton.Parent;
            var scoresButtonViewVisible = visibleInterfaceElements.Contains(MenuInterfaceElements.ScoresButton);
            scoresButtonLayout.Alpha = scoresButtonViewVisible ? 1.0f : 0.0f;
            scoresButtonLayout.TranslationX = scoresButtonViewVisible ? 0.0f : TranslationsX[MenuInterfaceElements.ScoresButton] * scoresButton.Width;
            scoresButtonLayout.TranslationY = scoresButtonViewVisible ? 0.0f : TranslationsY[MenuInterfaceElements.ScoresButton] * scoresButton.Height;

			// help button
            var helpButton = MenuViews[MenuInterfaceElements.HelpButton];
			var helpButtonLayout = (View)helpButton.Parent;
            var helpButtonViewVisible = visibleInterfaceElements.Contains(MenuInterfaceElements.HelpButton);
            helpButtonLayout.Alpha = helpButtonViewVisible ? 1.0f : 0.0f;
            helpButtonLayout.TranslationX = helpButtonViewVisible ? 0.0f : TranslationsX[MenuInterfaceElements.HelpButton] * helpButton.Width;
            helpButtonLayout.TranslationY = helpButtonViewVisible ? 0.0f : TranslationsY[MenuInterfaceElements.HelpButton] * helpButton.Height;

			// settings button
            var settingsButton = MenuViews[MenuInterfaceElements.SettingsButton];
            // The settings button is only faded and stays in place, matching the animator's
            // fallback branch.
            var settingsButtonViewVisible = visibleInterfaceElements.Contains(MenuInterfaceElements.SettingsButton);
            settingsButton.Alpha = settingsButtonViewVisible ? 1.0f : 0.0f;

			// like button
			var likeView = MenuViews[MenuInterfaceElements.LikeButton];
			var likeViewLayout = (View)likeView.Parent;
            var likeViewVisible = visibleInterfaceElements.Contains(MenuInterfaceElements.LikeButton);
            likeViewLayout.Alpha = likeViewVisible ? 1.0f : 0.0f;
            likeViewLayout.TranslationX = likeViewVisible ? 0.0f : TranslationsX[MenuInterfaceElements.LikeButton] * likeView.Width;
            likeViewLayout.TranslationY = likeViewVisible ? 0.0f : TranslationsY[MenuInterfaceElements.LikeButton] * likeView.Height;

			// credits
			var creditsView = MenuViews[MenuInterfaceElements.CreditsButton];
            var creditsViewVisible = visibleInterfaceElements.Contains(MenuInterfaceElements.CreditsButton);
			creditsView.Alpha = creditsViewVisible ? 1.0f : 0.0f;

			// screen controller
            Skm.Instance.MenuViewModel.ScreenController = this;

			// start listening to view model changes
            Skm.Instance.MenuViewModel.PropertyChanged += MenuViewModel_PropertyChanged;
			// A null property name takes the full-refresh branch of the handler, so enabled states
			// match the view model right away instead of waiting for the next change.
			MenuViewModel_PropertyChanged(null, new PropertyChangedEventArgs(null));

			// navigate to, if not yet navigated
            if (!Skm.Instance.MenuViewModel.NavigatedHere)
			{
				// Runs as a fire-and-forget async delegate, so OnResume returns at once.
				// NavigateToAsync starts only after the window has gained focus, which is polled
				// every 100 ms. This whole block is skipped once the view model reports
				// NavigatedHere.
				new Action(async delegate
				{
                    while (!HasWindowFocus)
                        await Task.Delay(100);

					try
					{
                        await Skm.Instance.MenuViewModel.NavigateToAsync();
					}
					catch (Exception ex)
					{
						ex.Log();
						this.HandleException(ex);
					}
				}).Invoke();
			}
		}

		protected override void OnPause()
		{
			// The controller is cleared only if it still points at this instance, so one that
			// another activity has since registered stays in place.
			base.OnPause();

			// screen controller
            if (Skm.Instance.MenuViewModel.ScreenController == this)
                Skm.Instance.MenuViewModel.ScreenController = null;

			// stop listening to view model changes
            Skm.Instance.MenuViewModel.PropertyChanged -= MenuViewModel_PropertyChanged;
		}

		/// <summary>
		/// While user interaction is disabled, back presses are dropped entirely.
		/// base.OnBackPressed is never called, so the activity closes only if the view model later
		/// calls NavigateBack.
		/// </summary>
		public override void OnBackPressed()
		{
			// back navigation
            if (Skm.Instance.MenuViewModel.UserInteractionEnabled)
			{
				new Action(async delegate
				{
					try
					{
                        await Skm.Instance.MenuViewModel.BackButton_Tapped();
					}
					catch (Exception ex)
					{
						ex.Log();
						this.HandleException(ex);
					}
				}).Invoke();
			}
		}

		#endregion

        /// <summary>
        /// A null or empty property name means all properties changed, per the
        /// INotifyPropertyChanged convention. A menu button is enabled only when interaction is
        /// allowed and the element is visible, so a hidden GameButton stays disabled even with
        /// interaction on. The footer buttons follow the interaction flag alone. A change to
        /// VisibleInterfaceElements alone does not trigger this refresh.
        /// </summary>
        private void MenuViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == null || e.PropertyName == string.Empty ||
                e.PropertyName == nameof(Skm.Instance.MenuViewModel.UserInteractionEnabled))
            {
                // user interaction enabled
                var userInteractionEnabled = Skm.Instance.MenuViewModel.UserInteractionEnabled;
                var visibleElements = Skm.Instance.MenuViewModel.VisibleInterfaceElements;

                MenuViews[MenuInterfaceElements.GameButton].Enabled = userInteractionEnabled && visibleElements.Contains(MenuInterfaceElements.GameButton);
                MenuViews[MenuInterfaceElements.ScoresButton].Enabled = userInteractionEnabled && visibleElements.Contains(MenuInterfaceElements.ScoresButton);
                MenuViews[MenuInterfaceElements.HelpButton].Enabled = userInteractionEnabled && visibleElements.Contains(MenuInterfaceElements.HelpButton);
                MenuViews[MenuInterfaceElements.SettingsButton].Enabled = userInteractionEnabled && visibleElements.Contains(MenuInterfaceElements.SettingsButton);
                MenuViews[MenuInterfaceElements.LikeButton].Enabled = userInteractionEnabled && visibleElements.Contains(MenuInterfaceElements.LikeButton);
                MenuViews[MenuInterfaceElements.CreditsButton].Enabled = userInteractionEnabled && visibleElements.Contains(MenuInterfaceElements.CreditsButton);

                InstituteButton.Enabled = userInteractionEnabled;
                UniversityButton.Enabled = userInteractionEnabled;
                ContactButton.Enabled = userInteractionEnabled;
                CreditsLikeButton.Enabled = userInteractionEnabled;
            }
        }


		#region IScreenController implementation

		/// <summary>
		/// Animates the interface elements async.
		/// </summary>
		/// <returns>A task that completes when the animation has finished.</returns>
		/// <param name="animationDuration">Animation duration.</param>
		/// <param name="animationType">Animation type.</param>
        /// <param name="interfaceElements">Interface elements as a series of enum values.</param>
        public Task AnimateInterfaceElementsAsync(TimeSpan animationDuration, AnimationTypes animationType, params MenuInterfaceElements[] interfaceElements)
		{
			// Bridges the animator's end and cancel callbacks to the Task the view model awaits.
			var tcs = new TaskCompletionSource<bool>();

			// value animator and interpolator
            var valueAnimator = animationType == AnimationTypes.Hide ?
                ValueAnimator.OfFloat(1f, 0f) :
                ValueAnimator.OfFloat(0f, 1f);
            // Hide runs the value from 1 to 0, any other type from 0 to 1; in every update
            // handler, 1 means the shown pose and 0 the hidden pose.
            valueAnimator.SetInterpolator(new AccelerateDecelerateInterpolator());
            // The duration is truncated to whole milliseconds; a zero TimeSpan gives an immediate
            // jump to the end value.
            valueAnimator.SetDuration((long)animationDuration.TotalMilliseconds);
			
			// update views
            foreach (var interfaceElement in interfaceElements)
            {
                // Elements missing from MenuViews are skipped silently. If none match, the
                // animator still runs and the task still completes after the duration.
                if (MenuViews.ContainsKey(interfaceElement))
                {
                    var view = MenuViews[interfaceElement];

                    if (interfaceElement == MenuInterfaceElements.Notepad)
                    {
                        var layout = (View)view.Parent;

                        // notepad - with offset
                        valueAnimator.Update += delegate (object s, ValueAnimator.AnimatorUpdateEventArgs e)
                        {
                            var value = (float)e.Animation.AnimatedValue;

                            // The offset scales with (1 - value): at value 0.5, a notepad 500 px
                            // wide sits at -0.8 × 500 × 0.5 = -200 px.
                            layout.TranslationX = TranslationsX[interfaceElement] * view.Width * (1f - value);
                            layout.TranslationY = TranslationsY[interfaceElement] * view.Height * (1f - value);
                        };
                    }
                    else if (interfaceElement == MenuInterfaceElements.GameButton ||
                             interfaceElement == MenuInterfaceElements.ScoresButton ||
                             interfaceElement == MenuInterfaceElements.HelpButton ||
                             interfaceElement == MenuInterfaceElements.LikeButton)
                    {
                        // buttons - with offset
                        valueAnimator.Update += delegate (object s, ValueAnimator.AnimatorUpdateEventArgs e)
                        {
                            var value = (float)e.Animation.AnimatedValue;
                            // The parent layout is looked up again on each frame, whereas the
                            // Notepad branch captures it once.
                            var layout = (View)view.Parent;

                            // Alpha saturates at value 0.2, e.g. 5 × 0.1 = 0.5, so buttons stay
                            // opaque for most of the slide and fade only near the hidden end.
                            layout.Alpha = Math.Min(1.0f, 5.0f * value);
                            layout.TranslationX = TranslationsX[interfaceElement] * view.Width * (1f - value);
                            layout.TranslationY = TranslationsY[interfaceElement] * view.Height * (1f - value);
                        };
                    }
                    else if (interfaceElement == MenuInterfaceElements.ScreenHeading)
                    {
                        // heading - with offset
                        valueAnimator.Update += delegate (object s, ValueAnimator.AnimatorUpdateEventArgs e)
                        {
                            var value = (float)e.Animation.AnimatedValue;

                            view.Alpha = Math.Min(1.0f, 5.0f * value);
                            view.TranslationX = TranslationsX[interfaceElement] * view.Width * (1f - value);
                            view.TranslationY = TranslationsY[interfaceElement] * view.Height * (1f - value);
                        };
                    }
                    else
                    {
                        // settings and credits button
                        valueAnimator.Update += delegate (object s, ValueAnimator.AnimatorUpdateEventArgs e)
                        {
                            // A plain linear fade on the view itself, with no movement; this
                            // branch covers every element not named above.
                            view.Alpha = (float)e.Animation.AnimatedValue;
                        };
                    }
                }
            }

			// animation cancelled
			valueAnimator.AnimationCancel += delegate
			{
				// Android calls AnimationEnd after AnimationCancel, and TrySetResult then finds
				// the task already canceled, so the task stays canceled and awaiting it throws
				// TaskCanceledException.
				tcs.TrySetCanceled();
			};

			// animation complete
			valueAnimator.AnimationEnd += delegate
			{
				tcs.TrySetResult(true);
			};
			
			// start animation
			valueAnimator.Start();

			// Returned before any frame has run; the task completes from the animator callbacks
			// above.
			return tcs.Task;
		}

		/// <summary>
		/// Back navigation method.
		/// </summary>
		public void NavigateBack()
		{
			// Finishing this activity closes the menu screen.
			Finish();
		}
		
		/// <summary>
		/// Navigation method that transitions to the game screen.
		/// </summary>
		public void NavigateToGame()
		{
			// Each of these starts a new activity on top of the menu, which then pauses, so
			// OnPause unregisters it as controller until it resumes.
			StartActivity(typeof(GameActivity));
		}
		
		/// <summary>
		/// Navigation method that transitions to the scores screen.
		/// </summary>
		public void NavigateToScores()
		{
            StartActivity(typeof(ScoresActivity));
		}
		
		/// <summary>
		/// Navigation method that transitions to the help screen.
		/// </summary>
		public void NavigateToHelp()
		{
			StartActivity(typeof(HelpActivity));
		}
		
		/// <summary>
		/// Navigation method that transitions to the settings screen.
		/// </summary>
		public void NavigateToSettings()
		{
			StartActivity(typeof(SettingsActivity));
		}
		
		/// <summary>
		/// Opens the official facebook page.
		/// </summary>
		public void LikeSchnittkraftmeister()
		{
			// A view intent lets the system choose which app opens the page URL held in
			// AbstractSkm.
			var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(AbstractSkm.FacebookPageUrl));
			StartActivity(intent);
		}

		/// <summary>
		/// Opens an email app for sending contact inquiries.
		/// </summary>
		public void ContactDevelopers()
		{
			// set recipient and subject
			var recipients = "support@institute.example";
			// A mailto URI built from its parts, used with ActionSendto, limits the matching apps
			// to those that send email; the subject goes along as an extra.
			var uri = global::Android.Net.Uri.FromParts("mailto", recipients, null);
			var subject = "Schnittkraftmeister Support";
			var email = new Intent(Intent.ActionSendto, uri);
			email.PutExtra(Intent.ExtraSubject, subject);

			// start chooser
			StartActivity(Intent.CreateChooser(email, "Email .."));
		}

        /// <summary>
        /// Opens the institute's website in a browser.
        /// </summary>
		public void OpenInstituteWebsite()
		{
            // Same view-intent pattern as the other links, here with a fixed address written
            // inline.
            StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("http://institute.example/")));
		}

        /// <summary>
        /// Opens the university's website in a browser.
        /// </summary>
        public void OpenUniversityWebsite()
        {
            // Uses the URL constant from AbstractSkm rather than an inline string.
            StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(AbstractSkm.UniversityWebsiteUrl)));
        }

		#endregion
	}
}
