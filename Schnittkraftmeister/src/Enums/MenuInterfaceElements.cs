/*
 * Lists the main menu's elements as singleton subclasses, so menu controllers can only be handed
 * menu elements. Each nested sealed class builds its sole instance in a static constructor, and
 * the private outer constructor prevents any subclass declared elsewhere.
 */
namespace Schnittkraftmeister.Enums
{
    public class MenuInterfaceElements : AbstractInterfaceElements
    {
        /// <summary>
        /// Unlike the other menu elements, this one has no static field in the outer class, so code
        /// reaches it through TBusyIndicator.Instance.
        /// </summary>
        public sealed class TBusyIndicator : MenuInterfaceElements
        {
            /// <summary>
            /// Runs before the first read of Instance, so Instance already holds the object when
            /// any caller reads it.
            /// </summary>
            static TBusyIndicator() { Instance = new TBusyIndicator(); }
            private TBusyIndicator() { }
            public static TBusyIndicator Instance { get; private set; }
        }

        public sealed class TNotepad : MenuInterfaceElements
        {
            static TNotepad() { Instance = new TNotepad(); }
            private TNotepad() { }
            public static TNotepad Instance { get; private set; }
        }

        public sealed class TScreenHeading : MenuInterfaceElements
        {
            static TScreenHeading() { Instance = new TScreenHeading(); }
            private TScreenHeading() { }
            public static TScreenHeading Instance { get; private set; }
        }

        public sealed class TSettingsButton : MenuInterfaceElements
        {
            static TSettingsButton() { Instance = new TSettingsButton(); }
            private TSettingsButton() { }
            public static TSettingsButton Instance { get; private set; }
        }

        public sealed class TGameButton : MenuInterfaceElements
        {
            static TGameButton() { Instance = new TGameButton(); }
            private TGameButton() { }
            public static TGameButton Instance { get; private set; }
        }

        public sealed class TScoresButton : MenuInterfaceElements
        {
            static TScoresButton() { Instance = new TScoresButton(); }
            private TScoresButton() { }
            public static TScoresButton Instance { get; private set; }
        }

        public sealed class THelpButton : MenuInterfaceElements
        {
            static THelpButton() { Instance = new THelpButton(); }
            private THelpButton() { }
            public static THelpButton Instance { get; private set; }
        }

        public sealed class TLikeButton : MenuInterfaceElements
        {
            static TLikeButton() { Instance = new TLikeButton(); }
            private TLikeButton() { }
            public static TLikeButton Instance { get; private set; }
        }

        public sealed class TCreditsButton : MenuInterfaceElements
        {
            static TCreditsButton() { Instance = new TCreditsButton(); }
            private TCreditsButton() { }
            public static TCreditsButton Instance { get; private set; }
        }

        /// <summary>
        /// Private, so every MenuInterfaceElements value is one of the nested singletons above or
        /// null.
        /// </summary>
        private MenuInterfaceElements() { }

        /// <summary>
        /// Each initializer reads a nested Instance and so triggers that type's static constructor;
        /// this field and TNotepad.Instance are the same object.
        /// </summary>
        public static readonly TNotepad        Notepad        = TNotepad.Instance;
        public static readonly TScreenHeading  ScreenHeading  = TScreenHeading.Instance;
        public static readonly TSettingsButton SettingsButton = TSettingsButton.Instance;
        public static readonly TGameButton     GameButton     = TGameButton.Instance;
        public static readonly TScoresButton   ScoresButton   = TScoresButton.Instance;
        public static readonly THelpButton     HelpButton     = THelpButton.Instance;
        public static readonly TLikeButton     LikeButton     = TLikeButton.Instance;
        /// <summary>
        /// These fields don't reference one another, so their order is free. A new menu element
        /// needs both a nested class and a field here.
        /// </summary>
        public static readonly TCreditsButton  CreditsButton  = TCreditsButton.Instance;
    }
}
