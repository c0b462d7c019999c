/*
 * Drives the main menu, whose buttons lead to the game, scores, help and settings screens, plus a
 * notepad element that Credits toggles and the Back button can restore. Each navigation handler
 * first shows the notepad if it is missing, then awaits NavigateFromAsync to hide the menu
 * elements, and only then asks the screen controller to navigate. Every call into the screen
 * controller is skipped when it is null. User interaction is turned off while animations run and
 * turned back on after each has been awaited.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Interfaces;

namespace Schnittkraftmeister.ViewModels
{
    public sealed class SharedMenuViewModel : ViewModelBase<MenuInterfaceElements, IMenuScreenController>
    {
        internal SharedMenuViewModel(AbstractSkm skm)
            :
            base(skm)
        {
            // The notepad is listed from the start, so on a fresh menu Back leaves the screen at
            // once and the first Credits tap hides the notepad.
            this.VisibleInterfaceElements = new EnumerableList<MenuInterfaceElements>(8);
            this.VisibleInterfaceElements.Add(MenuInterfaceElements.Notepad);
        }

        #region Navigation

        /// <summary>
        /// The notepad is not among the seven elements shown here, so whatever visibility it has
        /// carries over into the screen.
        /// </summary>
        public override async Task NavigateToAsync()
        {
            this.NavigateTo();
            this.UserInteractionEnabled = false;

            await this.ShowInterfaceElementsAsync(
                DefaultAnimationDuration,
                MenuInterfaceElements.ScreenHeading,
                MenuInterfaceElements.GameButton,
                MenuInterfaceElements.ScoresButton,
                MenuInterfaceElements.HelpButton,
                MenuInterfaceElements.SettingsButton,
                MenuInterfaceElements.LikeButton,
                MenuInterfaceElements.CreditsButton);

            this.UserInteractionEnabled = true;
        }

        /// <summary>
        /// Hides the same seven elements and leaves the notepad alone; the navigation handlers show
        /// it before calling this.
        /// </summary>
        protected override async Task NavigateFromAsync()
        {
            this.NavigateFrom();
            this.UserInteractionEnabled = false;

            await this.HideInterfaceElementsAsync(
                DefaultAnimationDuration,
                MenuInterfaceElements.ScreenHeading,
                MenuInterfaceElements.GameButton,
                MenuInterfaceElements.ScoresButton,
                MenuInterfaceElements.HelpButton,
                MenuInterfaceElements.SettingsButton,
                MenuInterfaceElements.LikeButton,
                MenuInterfaceElements.CreditsButton);

            this.UserInteractionEnabled = true;
        }

        #endregion

        #region Interactions

        /// <summary>
        /// Awaiting NavigateFromAsync before NavigateToGame means the game screen is requested only
        /// after the menu has faded out. With no controller the menu still fades out but no
        /// navigation happens.
        /// </summary>
        public async Task GameButton_Tapped()
        {
            if (!this.VisibleInterfaceElements.Contains(MenuInterfaceElements.Notepad))
            {
                this.UserInteractionEnabled = false;

                await this.ShowInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    MenuInterfaceElements.Notepad);

                this.UserInteractionEnabled = true;
            }

            await this.NavigateFromAsync();
            if (this.ScreenController != null)
                this.ScreenController.NavigateToGame();
        }

        /// <summary>
        /// Same sequence as GameButton_Tapped, ending in NavigateToScores.
        /// </summary>
        public async Task ScoresButton_Tapped()
        {
            if (!this.VisibleInterfaceElements.Contains(MenuInterfaceElements.Notepad))
            {
                this.UserInteractionEnabled = false;

                await this.ShowInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    MenuInterfaceElements.Notepad);

                this.UserInteractionEnabled = true;
            }

            await this.NavigateFromAsync();
            if (this.ScreenController != null)
                this.ScreenController.NavigateToScores();
        }

        /// <summary>
        /// Same sequence as GameButton_Tapped, ending in NavigateToHelp.
        /// </summary>
        public async Task HelpButton_Tapped()
        {
            if (!this.VisibleInterfaceElements.Contains(MenuInterfaceElements.Notepad))
            {
                this.UserInteractionEnabled = false;

                await this.ShowInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    MenuInterfaceElements.Notepad);

                this.UserInteractionEnabled = true;
            }

            await this.NavigateFromAsync();
            if (this.ScreenController != null)
                this.ScreenController.NavigateToHelp();
        }

        /// <summary>
        /// Same sequence as GameButton_Tapped, ending in NavigateToSettings.
        /// </summary>
        public async Task SettingsButton_Tapped()
        {
            if (!this.VisibleInterfaceElements.Contains(MenuInterfaceElements.Notepad))
            {
                this.UserInteractionEnabled = false;

                await this.ShowInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    MenuInterfaceElements.Notepad);

                this.UserInteractionEnabled = true;
            }

            await this.NavigateFromAsync();
            if (this.ScreenController != null)
                this.ScreenController.NavigateToSettings();
        }

        /// <summary>
        /// Calls the controller directly, with no animation and no change to
        /// UserInteractionEnabled.
        /// </summary>
        public void LikeButton_Tapped()
        {
            if (this.ScreenController != null)
                this.ScreenController.LikeSchnittkraftmeister();
        }

        /// <summary>
        /// Toggles the notepad: if it is listed as visible it is hidden, otherwise it is shown.
        /// Input is locked across either branch, so a second tap cannot start before the first
        /// animation ends.
        /// </summary>
        public async Task CreditsButton_Tapped()
        {
            this.UserInteractionEnabled = false;

            if (!this.VisibleInterfaceElements.Contains(MenuInterfaceElements.Notepad))
            {
                await this.ShowInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    MenuInterfaceElements.Notepad);
            }
            else
            {
                await this.HideInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    MenuInterfaceElements.Notepad);
            }

            this.UserInteractionEnabled = true;
        }

        /// <summary>
        /// Back works in two stages when the notepad is absent: the first tap only shows the
        /// notepad again and stays on the menu, and a tap after that fades the menu out and calls
        /// NavigateBack.
        /// </summary>
        public override async Task BackButton_Tapped()
        {
            if (!this.VisibleInterfaceElements.Contains(MenuInterfaceElements.Notepad))
            {
                this.UserInteractionEnabled = false;

                await this.ShowInterfaceElementsAsync(
                    DefaultAnimationDuration,
                    MenuInterfaceElements.Notepad);

                this.UserInteractionEnabled = true;
            }
            else
            {
                await this.NavigateFromAsync();
                if (this.ScreenController != null)
                    this.ScreenController.NavigateBack();
            }
        }

        /// <summary>
        /// Forwards to the controller and does nothing when it is null; no animation or input lock
        /// is involved.
        /// </summary>
        public void InstituteButton_Tapped()
        {
            if (this.ScreenController != null)
                this.ScreenController.OpenInstituteWebsite();
        }

        /// <summary>
        /// Forwards to the controller and does nothing when it is null.
        /// </summary>
        public void UniversityButton_Tapped()
        {
            if (this.ScreenController != null)
                this.ScreenController.OpenUniversityWebsite();
        }

        /// <summary>
        /// Forwards to the controller and does nothing when it is null.
        /// </summary>
        public void ContactButton_Tapped()
        {
            if (this.ScreenController != null)
                this.ScreenController.ContactDevelopers();
        }

        /// <summary>
        /// Makes the same controller call as LikeButton_Tapped, from a separate handler.
        /// </summary>
        public void CreditsLikeButton_Tapped()
        {
            if (this.ScreenController != null)
                this.ScreenController.LikeSchnittkraftmeister();
        }

        #endregion
    }
}
