/*
 * Provides the settings screen's elements as singletons of sealed nested classes, each built once
 * by its static constructor and exposed again through a static readonly field. The private outer
 * constructor confines subclasses to this class, so a SettingsInterfaceElements argument is one of
 * these seven objects or null.
 */
namespace Schnittkraftmeister.Enums
{
    public class SettingsInterfaceElements : AbstractInterfaceElements
    {
        public sealed class TBusyIndicator : SettingsInterfaceElements
        {
            static TBusyIndicator() { Instance = new TBusyIndicator(); }
            private TBusyIndicator() { }
            public static TBusyIndicator Instance { get; private set; }
        }

        public sealed class TBackButton : SettingsInterfaceElements
        {
            static TBackButton() { Instance = new TBackButton(); }
            private TBackButton() { }
            public static TBackButton Instance { get; private set; }
        }

        public sealed class TScreenHeading : SettingsInterfaceElements
        {
            static TScreenHeading() { Instance = new TScreenHeading(); }
            private TScreenHeading() { }
            public static TScreenHeading Instance { get; private set; }
        }

        /// <summary>
        /// The player name label, border and text field are three separate elements, so an
        /// animation call can target any subset of them.
        /// </summary>
        public sealed class TPlayerNameLabel : SettingsInterfaceElements
        {
            static TPlayerNameLabel() { Instance = new TPlayerNameLabel(); }
            private TPlayerNameLabel() { }
            public static TPlayerNameLabel Instance { get; private set; }
        }

        public sealed class TPlayerNameBorder : SettingsInterfaceElements
        {
            static TPlayerNameBorder() { Instance = new TPlayerNameBorder(); }
            private TPlayerNameBorder() { }
            public static TPlayerNameBorder Instance { get; private set; }
        }

        public sealed class TPlayerNameTextField : SettingsInterfaceElements
        {
            static TPlayerNameTextField() { Instance = new TPlayerNameTextField(); }
            private TPlayerNameTextField() { }
            public static TPlayerNameTextField Instance { get; private set; }
        }

        /// <summary>
        /// This is a single element; the class defines no separate element per checkbox.
        /// </summary>
        public sealed class TCheckboxes : SettingsInterfaceElements
        {
            static TCheckboxes() { Instance = new TCheckboxes(); }
            private TCheckboxes() { }
            public static TCheckboxes Instance { get; private set; }
        }

        /// <summary>
        /// Private, so the nested classes above are the only subclasses.
        /// </summary>
        private SettingsInterfaceElements() { }

        /// <summary>
        /// Each initializer reads a nested Instance and runs that type's static constructor first,
        /// so the field and Instance refer to the same object.
        /// </summary>
        public static readonly TBusyIndicator BusyIndicator    = TBusyIndicator.Instance;
        public static readonly TBackButton        BackButton        = TBackButton.Instance;
        public static readonly TScreenHeading     ScreenHeading     = TScreenHeading.Instance;
        public static readonly TPlayerNameLabel      PlayerNameLabel      = TPlayerNameLabel.Instance;
        public static readonly TPlayerNameBorder     PlayerNameBorder     = TPlayerNameBorder.Instance;
        public static readonly TPlayerNameTextField  PlayerNameTextField  = TPlayerNameTextField.Instance;
        /// <summary>
        /// No initializer reads another field, so their order is free.
        /// </summary>
        public static readonly TCheckboxes           Checkboxes           = TCheckboxes.Instance;
    }
}
