/*
 * Drives the help screen, which shows one of three content sections (Rules, InternalForces,
 * ExternalForces) and highlights the button of the section on display. CurrentContent picks which
 * of the three button active-state elements is shown or hidden along with the fixed set of screen
 * elements when the screen is entered or left. ShowContentAsync swaps the highlighted button,
 * fades the scroll view out, changes CurrentContent while the view is hidden, and fades it back
 * in. User interaction is turned off for the length of every animation sequence and turned back on
 * once it has been awaited.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Interfaces;

namespace Schnittkraftmeister.ViewModels
{
    public sealed class SharedHelpViewModel : ViewModelBase<HelpInterfaceElements, IScreenController<HelpInterfaceElements>>
    {
        #region Fields

        /// <summary>
        /// Holds the enum's default value until something assigns CurrentContent.
        /// </summary>
        private HelpContentTypes _currentContent;

        #endregion

        #region Properties

        public const string CurrentContentPropertyName = "CurrentContent";
        /// <summary>
        /// The setter raises the change notification only when the value really differs, so
        /// assigning the section already shown notifies nobody.
        /// </summary>
        public HelpContentTypes CurrentContent
        {
            get { return _currentContent; }
            set
            {
                if (_currentContent != value)
                {
                    _currentContent = value;
                    NotifyPropertyChanged(CurrentContentPropertyName);
                }
            }
        }

        /// <summary>
        /// Holds one float per content type, all three seeded with 0f in the constructor; the
        /// private setter keeps the dictionary itself from being replaced outside this class.
        /// </summary>
        public Dictionary<HelpContentTypes, float> ContentScrollPositions { get; private set; }
        
        #endregion

        #region Utilities

        /// <summary>
        /// Maps a content type to its button's active-state element, which ShowContentAsync uses to
        /// hide the old highlight and show the new one; any value other than the three listed
        /// throws ArgumentException.
        /// </summary>
        private HelpInterfaceElements GetContentButtonActiveStateInterfaceElement(HelpContentTypes content)
        {
            switch (content)
            {
                case HelpContentTypes.Rules: return HelpInterfaceElements.RulesButtonActiveState;
                case HelpContentTypes.InternalForces: return HelpInterfaceElements.InternalForcesButtonActiveState;
                case HelpContentTypes.ExternalForces: return HelpInterfaceElements.ExternalForcesButtonActiveState;
                default: throw new ArgumentException("content");
            }
        }

        #endregion

        internal SharedHelpViewModel(AbstractSkm skm)
            :
            base(skm)
        {
            this.VisibleInterfaceElements = new EnumerableList<HelpInterfaceElements>(8);

            this.ContentScrollPositions = new Dictionary<HelpContentTypes, float>
            {
                { HelpContentTypes.Rules, 0f },
                { HelpContentTypes.InternalForces, 0f },
                { HelpContentTypes.ExternalForces, 0f },
            };
        }

        #region Navigation

        /// <summary>
        /// NavigateTo runs before anything is shown. The three cases differ only in which button's
        /// active-state element joins the common set, so the highlighted button always matches
        /// CurrentContent. If CurrentContent is none of the three, nothing is shown but input is
        /// still re-enabled.
        /// </summary>
        public override async Task NavigateToAsync()
        {
            this.NavigateTo();
            this.UserInteractionEnabled = false;

            switch (this.CurrentContent)
            {
                case HelpContentTypes.Rules:
                    await this.ShowInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        HelpInterfaceElements.BackButton,
                        HelpInterfaceElements.ScreenHeading,
                        HelpInterfaceElements.ContentButtons,
                        HelpInterfaceElements.RulesButtonActiveState,
                        HelpInterfaceElements.ContentBorder,
                        HelpInterfaceElements.ContentScrollView);
                    break;

                case HelpContentTypes.InternalForces:
                    await this.ShowInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        HelpInterfaceElements.BackButton,
                        HelpInterfaceElements.ScreenHeading,
                        HelpInterfaceElements.ContentButtons,
                        HelpInterfaceElements.InternalForcesButtonActiveState,
                        HelpInterfaceElements.ContentBorder,
                        HelpInterfaceElements.ContentScrollView);
                    break;

                case HelpContentTypes.ExternalForces:
                    await this.ShowInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        HelpInterfaceElements.BackButton,
                        HelpInterfaceElements.ScreenHeading,
                        HelpInterfaceElements.ContentButtons,
                        HelpInterfaceElements.ExternalForcesButtonActiveState,
                        HelpInterfaceElements.ContentBorder,
                        HelpInterfaceElements.ContentScrollView);
                    break;
            }

            this.UserInteractionEnabled = true;
        }

        /// <summary>
        /// Hides the same set NavigateToAsync showed, including whichever active-state element
        /// CurrentContent currently selects, so no highlight is left behind.
        /// </summary>
        protected override async Task NavigateFromAsync()
        {
            this.NavigateFrom();
            this.UserInteractionEnabled = false;

            switch (this.CurrentContent)
            {
                case HelpContentTypes.Rules:
                    await this.HideInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        HelpInterfaceElements.BackButton,
                        HelpInterfaceElements.ScreenHeading,
                        HelpInterfaceElements.ContentButtons,
                        HelpInterfaceElements.RulesButtonActiveState,
                        HelpInterfaceElements.ContentBorder,
                        HelpInterfaceElements.ContentScrollView);
                    break;
                                       
                case HelpContentTypes.InternalForces:
                    await this.HideInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        HelpInterfaceElements.BackButton,
                        HelpInterfaceElements.ScreenHeading,
                        HelpInterfaceElements.ContentButtons,
                        HelpInterfaceElements.InternalForcesButtonActiveState,
                        HelpInterfaceElements.ContentBorder,
                        HelpInterfaceElements.ContentScrollView);
                    break;

                case HelpContentTypes.ExternalForces:
                    await this.HideInterfaceElementsAsync(
                        DefaultAnimationDuration,
                        HelpInterfaceElements.BackButton,
                        HelpInterfaceElements.ScreenHeading,
                        HelpInterfaceElements.ContentButtons,
                        HelpInterfaceElements.ExternalForcesButtonActiveState,
                        HelpInterfaceElements.ContentBorder,
                        HelpInterfaceElements.ContentScrollView);
                    break;
            }

            this.UserInteractionEnabled = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Every step is awaited in turn: old highlight out (100 ms), new highlight in (100 ms),
        /// scroll view out (150 ms), then scroll view in (150 ms), about 500 ms in all. Choosing
        /// the section already shown still runs every step, re-animating the same highlight and
        /// view without a change notification.
        /// </summary>
        public async Task ShowContentAsync(HelpContentTypes content)
        {
            this.UserInteractionEnabled = false;

            await this.HideInterfaceElementsAsync(
                TimeSpan.FromMilliseconds(100),
                this.GetContentButtonActiveStateInterfaceElement(this.CurrentContent));

            await this.ShowInterfaceElementsAsync(
                TimeSpan.FromMilliseconds(100),
                this.GetContentButtonActiveStateInterfaceElement(content));

            await this.HideInterfaceElementsAsync(
                TimeSpan.FromMilliseconds(150),
                HelpInterfaceElements.ContentScrollView);

            // Assigned only while the scroll view is hidden, so the new section's content appears
            // only through the fade-in that follows.
            this.CurrentContent = content;

            await this.ShowInterfaceElementsAsync(
                TimeSpan.FromMilliseconds(150),
                HelpInterfaceElements.ContentScrollView);

            this.UserInteractionEnabled = true;
        }
                
        #endregion
    }
}
