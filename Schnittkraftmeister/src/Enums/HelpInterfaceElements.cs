/*
 * Holds the help screen's element singletons in the same closed pattern as the game elements.
 * There is one nested sealed class per element, each creating its only instance in a static
 * constructor, and static readonly fields expose them. The private outer constructor keeps every
 * subtype nested here, so IScreenController<HelpInterfaceElements> accepts nothing else.
 */
namespace Schnittkraftmeister.Enums
{
    public class HelpInterfaceElements : AbstractInterfaceElements
    {
        /// <summary>
        /// This shares its name with GameInterfaceElements.TBackButton, but the two are unrelated
        /// types, so neither can be passed in place of the other.
        /// </summary>
        public sealed class TBackButton : HelpInterfaceElements
        {
            static TBackButton() { Instance = new TBackButton(); }
            private TBackButton() { }
            public static TBackButton Instance { get; private set; }
        }

        public sealed class TScreenHeading : HelpInterfaceElements
        {
            static TScreenHeading() { Instance = new TScreenHeading(); }
            private TScreenHeading() { }
            public static TScreenHeading Instance { get; private set; }
        }

        public sealed class TContentButtons : HelpInterfaceElements
        {
            static TContentButtons() { Instance = new TContentButtons(); }
            private TContentButtons() { }
            public static TContentButtons Instance { get; private set; }
        }

        /// <summary>
        /// The rules, internal-forces and external-forces active states are separate types. Each
        /// can be passed to AnimateInterfaceElementsAsync alone or together with the others.
        /// </summary>
        public sealed class TRulesButtonActiveState : HelpInterfaceElements
        {
            static TRulesButtonActiveState() { Instance = new TRulesButtonActiveState(); }
            private TRulesButtonActiveState() { }
            public static TRulesButtonActiveState Instance { get; private set; }
        }

        public sealed class TInternalForcesButtonActiveState : HelpInterfaceElements
        {
            static TInternalForcesButtonActiveState() { Instance = new TInternalForcesButtonActiveState(); }
            private TInternalForcesButtonActiveState() { }
            public static TInternalForcesButtonActiveState Instance { get; private set; }
        }

        public sealed class TExternalForcesButtonActiveState : HelpInterfaceElements
        {
            static TExternalForcesButtonActiveState() { Instance = new TExternalForcesButtonActiveState(); }
            private TExternalForcesButtonActiveState() { }
            public static TExternalForcesButtonActiveState Instance { get; private set; }
        }

        public sealed class TContentBorder : HelpInterfaceElements
        {
            static TContentBorder() { Instance = new TContentBorder(); }
            private TContentBorder() { }
            public static TContentBorder Instance { get; private set; }
        }

        public sealed class TContentScrollView : HelpInterfaceElements
        {
            static TContentScrollView() { Instance = new TContentScrollView(); }
            private TContentScrollView() { }
            public static TContentScrollView Instance { get; private set; }
        }

        /// <summary>
        /// Private, so adding a help element means a new nested class here plus, for short access,
        /// a static field below.
        /// </summary>
        private HelpInterfaceElements() { }

        /// <summary>
        /// Each field's initializer reads Instance, which runs that nested type's static
        /// constructor first, so the field and Instance hold the same object.
        /// </summary>
        public static readonly TBackButton                  BackButton                  = TBackButton.Instance;
        public static readonly TScreenHeading               ScreenHeading               = TScreenHeading.Instance;
        public static readonly TContentButtons              ContentButtons              = TContentButtons.Instance;
        public static readonly TRulesButtonActiveState       RulesButtonActiveState       = TRulesButtonActiveState.Instance;
        public static readonly TInternalForcesButtonActiveState InternalForcesButtonActiveState = TInternalForcesButtonActiveState.Instance;
        public static readonly TExternalForcesButtonActiveState ExternalForcesButtonActiveState = TExternalForcesButtonActiveState.Instance;
        public static readonly TContentBorder               ContentBorder               = TContentBorder.Instance;
        /// <summary>
        /// No initializer reads another field, so the declaration order of these fields doesn't
        /// matter.
        /// </summary>
        public static readonly TContentScrollView           ContentScrollView           = TContentScrollView.Instance;
    }
}
