/*
 * Runs the help screen, which shows one of three inflated help pages, Rules, InternalForces or
 * ExternalForces, chosen by the shared Skm.Instance.HelpViewModel. OnCreate fills the Views map
 * and wires the three buttons. OnResume sets the starting visibility of each element, registers as
 * the view model's screen controller and subscribes to its changes, then OnPause undoes that
 * registration. The view model drives the screen through AnimateInterfaceElementsAsync and
 * NavigateBack, and through CurrentContent, which makes LoadContent swap the page. A scroll offset
 * for each page is kept in ContentScrollPositions; it is saved whenever a page is left and
 * restored after a page is inflated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Animation;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Schnittkraftmeister.Android.Extensions;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Extensions;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Interfaces;

namespace Schnittkraftmeister.Android.Activities
{
    [global::Android.App.Activity(Label = "HelpActivity", Icon = "@drawable/icon", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.SensorLandscape)]
	class HelpActivity : global::Android.App.Activity, IScreenController<HelpInterfaceElements>
    {
		protected override void OnCreate(Bundle bundle) // ACTIVITY LIFECYCLE, NATIVE VIEW SETUP
        {
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.Help);
			// The map is emptied before refilling, so it holds only views found in the layout just
			// set.
			Views.Clear ();
			Views [HelpInterfaceElements.ScreenHeading] = FindViewById<ImageView> (Resource.Id.helpScreenHeadingImageView);
			Views [HelpInterfaceElements.ContentButtons] = FindViewById<LinearLayout> (Resource.Id.helpScreenContentButtonsLinearLayout);
			Views [HelpInterfaceElements.RulesButtonActiveState] = FindViewById<ImageView> (Resource.Id.helpScreenRulesButtonActiveImageView);
			Views [HelpInterfaceElements.InternalForcesButtonActiveState] = FindViewById<ImageView> (Resource.Id.helpScreenInternalForcesButtonActiveImageView);
			Views [HelpInterfaceElements.ExternalForcesButtonActiveState] = FindViewById<ImageView> (Resource.Id.helpScreenExternalForcesButtonActiveImageView);
			Views [HelpInterfaceElements.ContentBorder] = FindViewById<ImageView> (Resource.Id.helpScreenContentBorderImageView);
			Views [HelpInterfaceElements.ContentScrollView] = FindViewById<ScrollView> (Resource.Id.helpScreenContentScrollView);

			RulesButton = FindViewById<ImageButton> (Resource.Id.helpScreenRulesButton);
			InternalForcesButton = FindViewById<ImageButton> (Resource.Id.helpScreenInternalForcesButton);
			ExternalForcesButton = FindViewById<ImageButton> (Resource.Id.helpScreenExternalForcesButton);
			// This is the same object as the Views entry, kept with its ScrollView type for
			// reading ScrollY and for scroll calls.
			ContentScrollView = (ScrollView)Views [HelpInterfaceElements.ContentScrollView];

			// EVENT HANDLERS
			RulesButton.Click += async (s, e) =>
			{
				try
				{
					// The offset of the page being left is saved first, so returning to it later
					// restores it. Tapping the button of the page already shown scrolls to the top
					// instead and stores 0, so the saved value matches the view.
					Skm.Instance.HelpViewModel.ContentScrollPositions[Skm.Instance.HelpViewModel.CurrentContent] = ContentScrollView.ScrollY;
					if (Skm.Instance.HelpViewModel.CurrentContent != HelpContentTypes.Rules)
					{
						await Skm.Instance.HelpViewModel.ShowContentAsync(HelpContentTypes.Rules);
					}
					else
					{
						ContentScrollView.SmoothScrollTo(0, 0);
						Skm.Instance.HelpViewModel.ContentScrollPositions[HelpContentTypes.Rules] = 0;
					}
				}
				catch (Exception ex)
				{
					// The handler is an async lambda with no caller to await it, so failures are
					// caught here, logged and passed on to HandleException.
					ex.Log();
					this.HandleException(ex);
				}
			};
			// Works like the Rules handler, but for the InternalForces page.
			InternalForcesButton.Click += async (s, e) =>
			{
				try
				{
					Skm.Instance.HelpViewModel.ContentScrollPositions[Skm.Instance.HelpViewModel.CurrentContent] = ContentScrollView.ScrollY;
					if (Skm.Instance.HelpViewModel.CurrentContent != HelpContentTypes.InternalForces)
					{
						await Skm.Instance.HelpViewModel.ShowContentAsync(HelpContentTypes.InternalForces);
					}
					else
					{
						ContentScrollView.SmoothScrollTo(0, 0);
						Skm.Instance.HelpViewModel.ContentScrollPositions[HelpContentTypes.InternalForces] = 0;
					}
				}
				catch (Exception ex)
				{
					ex.Log();
					this.HandleException(ex);
				}
			};
			// Works like the Rules handler, but for the ExternalForces page.
			ExternalForcesButton.Click += async (s, e) =>
			{
				try
				{
					Skm.Instance.HelpViewModel.ContentScrollPositions[Skm.Instance.HelpViewModel.CurrentContent] = ContentScrollView.ScrollY;
					if (Skm.Instance.HelpViewModel.CurrentContent != HelpContentTypes.ExternalForces)
					{
						await Skm.Instance.HelpViewModel.ShowContentAsync(HelpContentTypes.ExternalForces);
					}
					else
					{
						ContentScrollView.SmoothScrollTo(0, 0);
						Skm.Instance.HelpViewModel.ContentScrollPositions[HelpContentTypes.ExternalForces] = 0;
					}
				}
				catch (Exception ex)
				{
					ex.Log();
					this.HandleException(ex);
				}
			};
		}
        protected override void OnResume() // ACTIVITY LIFECYCLE, MVVM REGISTERING, BINDING, HANDLING OF INITIAL NAVIGATION
        {
			base.OnResume ();
			var visible = Skm.Instance.HelpViewModel.VisibleInterfaceElements;
            HelpInterfaceElements element = HelpInterfaceElements.ScreenHeading;
            // The heading is moved through its parent layout. When hidden, it is faded and shifted
            // by its factor times the view size; for example, factor 3 and a 200 px wide view give
            // TranslationX 600.
            var layout = (View)Views [element].Parent;
			var isVisible = visible.Contains (element);
            layout.Alpha = isVisible ? 1 : 0;
            layout.TranslationX = isVisible ? 0 : TranslationsX [element] * Views [element].Width;
            layout.TranslationY = isVisible ? 0 : TranslationsY [element] * Views [element].Height;
            element = HelpInterfaceElements.ContentButtons;
            // The other elements are only faded through Alpha and are never translated.
            Views [element].Alpha = visible.Contains (element) ? 1 : 0;
            element = HelpInterfaceElements.RulesButtonActiveState;
            Views [element].Alpha = visible.Contains (element) ? 1 : 0;
            element = HelpInterfaceElements.InternalForcesButtonActiveState;
            Views [element].Alpha = visible.Contains (element) ? 1 : 0;
            element = HelpInterfaceElements.ExternalForcesButtonActiveState;
            Views [element].Alpha = visible.Contains (element) ? 1 : 0;
            element = HelpInterfaceElements.ContentBorder;
            Views [element].Alpha = visible.Contains (element) ? 1 : 0;
            element = HelpInterfaceElements.ContentScrollView;
            Views [element].Alpha = visible.Contains (element) ? 1 : 0;

			// Registering lets the view model call AnimateInterfaceElementsAsync and NavigateBack
			// on this activity.
			Skm.Instance.HelpViewModel.ScreenController = this;
			Skm.Instance.HelpViewModel.PropertyChanged += HelpViewModel_PropertyChanged;
            // A null property name runs every branch of the handler, which syncs the button states
            // and loads the current page.
            HelpViewModel_PropertyChanged(null, new PropertyChangedEventArgs(null));

			if (Skm.Instance.HelpViewModel.NavigatedHere == false)
			{
				// The async lambda returns at its first await, so OnResume does not block.
				// Navigation starts once the window has focus, which is polled every 100 ms.
				new Action(async () => //wait until screen appears
				{
					while (HasWindowFocus == false){ await Task.Delay(100); }
					try
					{
						await Skm.Instance.HelpViewModel.NavigateToAsync();
					}
					catch (Exception ex)
					{
						ex.Log();
						this.HandleException(ex);
					}
				})();
			}
        }
		protected override void OnPause() // ACTIVITY LIFECYCLE, MVVM UNLINKING
        {
			base.OnPause ();
			// Saving here lets LoadContent restore this offset on the next resume.
			Skm.Instance.HelpViewModel.ContentScrollPositions[Skm.Instance.HelpViewModel.CurrentContent] = ContentScrollView.ScrollY;
			// The controller is cleared only if it still points here, so a screen that registered
			// in the meantime is not removed.
			if (Skm.Instance.HelpViewModel.ScreenController == this) Skm.Instance.HelpViewModel.ScreenController = null;
			// This pairs with the subscription in OnResume. Without it, each resume would add
			// another handler.
			Skm.Instance.HelpViewModel.PropertyChanged -= HelpViewModel_PropertyChanged;
        }
		public override void OnBackPressed() // ACTIVITY LIFECYCLE, HARDWARE BACK BUTTON HANDLING
        {
			// Back presses are ignored while UserInteractionEnabled is false.
			if (Skm.Instance.HelpViewModel.UserInteractionEnabled)
			{
				new Action(async () =>
				{
					try
					{
						await Skm.Instance.HelpViewModel.BackButton_Tapped ();
					}
					catch (Exception ex)
					{
						ex.Log ();
						this.HandleException (ex);
					}
				})();
			}
        }

        private void HelpViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) // VIEWMODEL PROPERTY CHANGES
        {
			// By the INotifyPropertyChanged convention, a null or empty name means that all
			// properties changed.
			if (e.PropertyName == null || e.PropertyName == string.Empty || e.PropertyName == "UserInteractionEnabled")
            {
				var userInteractionEnabled = Skm.Instance.HelpViewModel.UserInteractionEnabled;
				var visibleInterfaceElements =  Skm.Instance.HelpViewModel.VisibleInterfaceElements;
                // A button is enabled only when interaction is allowed and ContentButtons is among
                // the visible elements.
                RulesButton.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(HelpInterfaceElements.ContentButtons);
                InternalForcesButton.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(HelpInterfaceElements.ContentButtons);
                ExternalForcesButton.Enabled = userInteractionEnabled && visibleInterfaceElements.Contains(HelpInterfaceElements.ContentButtons);
            }
			if (e.PropertyName == null || e.PropertyName == string.Empty || e.PropertyName == "CurrentContent")
            {
				LoadContent(Skm.Instance.HelpViewModel.CurrentContent);
            }
        }
		private void LoadContent(HelpContentTypes content)
		{
			var contentLayout = (LinearLayout)FindViewById (Resource.Id.helpScreenContentLinearLayout);
			// Inflate with a root appends to contentLayout, so the old page is removed first, or
			// pages would stack. A content value not in the switch leaves the area empty.
			contentLayout.RemoveAllViews ();
			var inflator = (LayoutInflater)ApplicationContext.GetSystemService (Context.LayoutInflaterService);
			switch (content) {
			case HelpContentTypes.Rules: inflator.Inflate (Resource.Layout.HelpRules, contentLayout); break;
			case HelpContentTypes.InternalForces: inflator.Inflate (Resource.Layout.HelpIntForces, contentLayout); break;
			case HelpContentTypes.ExternalForces: inflator.Inflate (Resource.Layout.HelpExtForces, contentLayout); break;
			}
			// The scroll is restored once the new page has been laid out, since before that the
			// scroll view still measures the old page and would cut the position to its height.
			ContentScrollView.Post (() => ContentScrollView.ScrollTo (0, (int)Skm.Instance.HelpViewModel.ContentScrollPositions [Skm.Instance.HelpViewModel.CurrentContent]));
		}

        // INTERFACE IMPLEMENTATION: ISCREENCONTROLLER<HelpInterfaceElements>
        public Task AnimateInterfaceElementsAsync(TimeSpan animationDuration, AnimationTypes animationType, params HelpInterfaceElements[] interfaceElements)
        {
			// One animator drives every requested element, and the task completes when it ends, so
			// the view model can await the animation.
			var tcs = new TaskCompletionSource<bool>();
			// Hide runs the value from 1 to 0, and every other type runs it from 0 to 1.
			var animation = animationType == AnimationTypes.Hide ? ValueAnimator.OfFloat(1, 0) : ValueAnimator.OfFloat(0, 1);
			animation.SetInterpolator(new global::Android.Views.Animations.AccelerateDecelerateInterpolator());
			animation.SetDuration((long)animationDuration.TotalMilliseconds);
			foreach (var interfaceElement in interfaceElements)
            {
				// Elements without an entry in Views are skipped with no error.
				if (Views.ContainsKey(interfaceElement))
                {
                    var view = Views[interfaceElement];
                    var layout = (View)view.Parent;
				    if (interfaceElement == HelpInterfaceElements.ScreenHeading)
                    {
                        animation.Update += delegate (object s, ValueAnimator.AnimatorUpdateEventArgs e)
                        {
                            // Alpha reaches 1 at a value of 0.2; for example, 0.1 gives alpha 0.5
                            // and a TranslationX of 3 × width × 0.9. At 1 the heading sits in
                            // place, and at 0 it is offset by its full factor.
                            layout.Alpha = Math.Min(1, 5f * (float)e.Animation.AnimatedValue);
                            layout.TranslationX = TranslationsX[interfaceElement] * view.Width * (1f - (float)e.Animation.AnimatedValue);
                            layout.TranslationY = TranslationsY[interfaceElement] * view.Height * (1f - (float)e.Animation.AnimatedValue);
                        };
                    }
                    else
                    {
	                    // Every other element's alpha simply follows the animated value.
	                    animation.Update += (s, e) => { view.Alpha = (float)e.Animation.AnimatedValue; };
                    }
                }
            }
			// Android also raises AnimationEnd after a cancel. TrySetResult then does nothing, so
			// the task stays canceled.
			animation.AnimationCancel += (s, e) => { tcs.TrySetCanceled(); };
            animation.AnimationEnd += delegate { tcs.TrySetResult(true); };
            animation.Start();
            return tcs.Task;
        }
		public void NavigateBack()
		{
			// Finishing triggers OnPause, which saves the scroll offset and unregisters this
			// activity from the view model.
			Finish();
		}

	    /// <summary>
	    /// This map is filled in OnCreate and read when setting visibility and when animating.
	    /// </summary>
	    private readonly Dictionary<HelpInterfaceElements, View> Views = new Dictionary<HelpInterfaceElements, View> ();
		/// <summary>
		/// These factors are multiplied by the view's width or height. Only ScreenHeading has an
		/// entry, and only the heading code reads them.
		/// </summary>
		private readonly Dictionary<HelpInterfaceElements, float> TranslationsX = new Dictionary<HelpInterfaceElements, float> () { // ViewElement transform dictionaries
			{ HelpInterfaceElements.ScreenHeading, 3 }
		};
		private readonly Dictionary<HelpInterfaceElements, float> TranslationsY = new Dictionary<HelpInterfaceElements, float> () { // ViewElement transform dictionaries
			{ HelpInterfaceElements.ScreenHeading, 0 }
		};

	    /// <summary>
	    /// These buttons are looked up in OnCreate; their Enabled state is set by
	    /// HelpViewModel_PropertyChanged.
	    /// </summary>
	    private ImageButton RulesButton;
	    private ImageButton InternalForcesButton;
        private ImageButton ExternalForcesButton;
		private ScrollView ContentScrollView;
    }
}
