/*
 * Drives the settings screen, where the player renames themselves and switches beginner mode on or
 * off. NavigateToAsync keeps a busy indicator up while it reads the player and the difficulty from
 * Skm, then shows the heading, the name field and the checkboxes. NavigateFromAsync hides the same
 * five elements. The two bound properties raise PropertyChanged only when their value really
 * changes. Every write goes through Skm first, and the view model's property is updated only after
 * that write completes.
 */
using System.Threading.Tasks;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Interfaces;
using Schnittkraftmeister.Models;

namespace Schnittkraftmeister.ViewModels
{
    /// <summary>
    /// View model for the settings screen: the player's name and the beginner mode.
    /// </summary>
    public class SharedSettingsViewModel : ViewModelBase<SettingsInterfaceElements, IScreenController<SettingsInterfaceElements>>
    {
        /// <summary>
        /// The setter compares references, so assigning a new Player with the same identifier and
        /// name still raises PropertyChanged.
        /// </summary>
        private Player _player;
        public Player Player
        {
            get { return _player; }
            private set
            {
                if (_player != value)
                {
                    _player = value;
                    NotifyPropertyChanged("Player");
                }
            }
        }

        private bool _beginnerModeEnabled;
        public bool BeginnerModeEnabled
        {
            get { return _beginnerModeEnabled; }
            private set
            {
                if (_beginnerModeEnabled != value)
                {
                    _beginnerModeEnabled = value;
                    NotifyPropertyChanged("BeginnerModeEnabled");
                }
            }
        }

        protected internal SharedSettingsViewModel(AbstractSkm skm) : base(skm)
        {
            VisibleInterfaceElements = new EnumerableList<SettingsInterfaceElements>(7);
        }

        public override async Task NavigateToAsync()
        {
            // NavigatedHere turns true before the first await, so it already reads true while the
            // data loads.
            NavigateTo();
            // Input stays off until Player is set; a name typed earlier would reach
            // SetNewPlayerNameAsync while Player is null, and reading Player.Name would throw.
            UserInteractionEnabled = false;

            // The busy indicator stays while the player and the difficulty load.
            await ShowInterfaceElementsAsync(DefaultAnimationDuration, SettingsInterfaceElements.BusyIndicator);
            Player = await Skm.GetPlayerAsync();
            // Any difficulty other than Beginner leaves the checkbox unchecked.
            BeginnerModeEnabled = await Skm.GetDifficultyAsync() == Difficulties.Beginner;
            await HideInterfaceElementsAsync(DefaultAnimationDuration, SettingsInterfaceElements.BusyIndicator);

            await ShowInterfaceElementsAsync(DefaultAnimationDuration,
                SettingsInterfaceElements.ScreenHeading,
                SettingsInterfaceElements.PlayerNameLabel,
                SettingsInterfaceElements.PlayerNameBorder,
                SettingsInterfaceElements.PlayerNameTextField,
                SettingsInterfaceElements.Checkboxes);

            // Input comes back only after the show animation has been awaited.
            UserInteractionEnabled = true;
        }

        protected override async Task NavigateFromAsync()
        {
            NavigateFrom();
            UserInteractionEnabled = false;

            await HideInterfaceElementsAsync(DefaultAnimationDuration,
                SettingsInterfaceElements.ScreenHeading,
                SettingsInterfaceElements.PlayerNameLabel,
                SettingsInterfaceElements.PlayerNameBorder,
                SettingsInterfaceElements.PlayerNameTextField,
                SettingsInterfaceElements.Checkboxes);

            // The base BackButton_Tapped awaits this method and only then asks the screen
            // controller to navigate back.
            UserInteractionEnabled = true;
        }

        /// <summary>
        /// A name equal to the current one writes nothing, as the screen writes the shown name back
        /// each time it sets its text field. Another name makes a new player with the same
        /// identifier, since Skm.SetPlayerAsync stores only another instance.
        /// </summary>
        public async Task SetNewPlayerNameAsync(string name)
        {
            // This is ordinal string equality, so "anna" against "Anna" counts as a new name and
            // stores a new player.
            if (Player.Name == name)
            {
                return;
            }
            var player = new Player(Player.Identifier, name);
            // Player changes only after the store completes, so if SetPlayerAsync throws, the old
            // name stays bound.
            await Skm.SetPlayerAsync(player);
            Player = player;
        }

        public async Task EnableBeginnerModeCheckbox_Tapped()
        {
            UserInteractionEnabled = false;

            // This is a toggle: while beginner mode is on, Default is written; while it is off,
            // Beginner is written.
            var difficulty = BeginnerModeEnabled ? Difficulties.Default : Difficulties.Beginner;
            await Skm.SetDifficultyAsync(difficulty);
            // The flag comes from the value just written and is not read back from Skm.
            BeginnerModeEnabled = difficulty == Difficulties.Beginner;

            UserInteractionEnabled = true;
        }
    }
}
