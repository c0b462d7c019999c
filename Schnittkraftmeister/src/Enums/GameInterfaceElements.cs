/*
 * Defines a closed, type-safe set of game screen elements in place of an enum. Each nested sealed
 * class holds one instance built in its static constructor, and the outer class exposes most of
 * them again as static readonly fields. Because the outer constructor is private, only classes
 * nested here can derive from GameInterfaceElements, so a value of this type is one of these
 * singletons or null. Controllers typed by IScreenController<GameInterfaceElements> receive these
 * objects, and since each exists once, reference comparison tells them apart.
 */
namespace Schnittkraftmeister.Enums
{
    /// <summary>
    /// Derives from AbstractInterfaceElements to satisfy the constraint on IScreenController, so a
    /// game controller's params array can hold only game elements and never menu, help, scores or
    /// settings elements.
    /// </summary>
    public class GameInterfaceElements : AbstractInterfaceElements
    {
        /// <summary>
        /// Every nested element follows the same pattern: it is sealed so it has no subtypes, its
        /// constructor is private so no second instance can be made outside the nested class, and a
        /// static constructor creates its single instance.
        /// </summary>
        public sealed class TBusyIndicator : GameInterfaceElements
        {
            /// <summary>
            /// Runs before Instance or any other static member of TBusyIndicator is first read, so
            /// callers reading Instance get the object built here.
            /// </summary>
            static TBusyIndicator() { Instance = new TBusyIndicator(); }
            /// <summary>
            /// Calls the outer private constructor, which is reachable here because nested types
            /// may use their containing type's private members.
            /// </summary>
            private TBusyIndicator() { }
            /// <summary>
            /// The private setter limits assignment to this class, and only the static constructor
            /// assigns it, so the reference stays fixed once set.
            /// </summary>
            public static TBusyIndicator Instance { get; private set; }
        }

        public sealed class TIntro : GameInterfaceElements
        {
            static TIntro() { Instance = new TIntro(); }
            private TIntro() { }
            public static TIntro Instance { get; private set; }
        }

        public sealed class TType : GameInterfaceElements
        {
            static TType() { Instance = new TType(); }
            private TType() { }
            public static TType Instance { get; private set; }
        }

        public sealed class TBackButton : GameInterfaceElements
        {
            static TBackButton() { Instance = new TBackButton(); }
            private TBackButton() { }
            public static TBackButton Instance { get; private set; }
        }

        public sealed class TRestartButton : GameInterfaceElements
        {
            static TRestartButton() { Instance = new TRestartButton(); }
            private TRestartButton() { }
            public static TRestartButton Instance { get; private set; }
        }

        public sealed class TScoresButton : GameInterfaceElements
        {
            static TScoresButton() { Instance = new TScoresButton(); }
            private TScoresButton() { }
            public static TScoresButton Instance { get; private set; }
        }

        public sealed class TDesignation : GameInterfaceElements
        {
            static TDesignation() { Instance = new TDesignation(); }
            private TDesignation() { }
            public static TDesignation Instance { get; private set; }
        }
        

        public sealed class TTimeIndicator : GameInterfaceElements
        {
            static TTimeIndicator() { Instance = new TTimeIndicator(); }
            private TTimeIndicator() { }
            public static TTimeIndicator Instance { get; private set; }
        }

        public sealed class TGameOverHeading : GameInterfaceElements
        {
            static TGameOverHeading() { Instance = new TGameOverHeading(); }
            private TGameOverHeading() { }
            public static TGameOverHeading Instance { get; private set; }
        }

        public sealed class TOptions : GameInterfaceElements
        {
            static TOptions() { Instance = new TOptions(); }
            private TOptions() { }
            public static TOptions Instance { get; private set; }
        }

        public sealed class TFirstOptionSelectionFeedback : GameInterfaceElements
        {
            static TFirstOptionSelectionFeedback() { Instance = new TFirstOptionSelectionFeedback(); }
            private TFirstOptionSelectionFeedback() { }
            public static TFirstOptionSelectionFeedback Instance { get; private set; }
        }

        public sealed class TSecondOptionSelectionFeedback : GameInterfaceElements
        {
            static TSecondOptionSelectionFeedback() { Instance = new TSecondOptionSelectionFeedback(); }
            private TSecondOptionSelectionFeedback() { }
            public static TSecondOptionSelectionFeedback Instance { get; private set; }
        }

        public sealed class TThirdOptionSelectionFeedback : GameInterfaceElements
        {
            static TThirdOptionSelectionFeedback() { Instance = new TThirdOptionSelectionFeedback(); }
            private TThirdOptionSelectionFeedback() { }
            public static TThirdOptionSelectionFeedback Instance { get; private set; }
        }

        /// <summary>
        /// This is a separate singleton from TFirstOptionSelectionFeedback, and the second and
        /// third incorrect variants below work the same way; no outer static field refers to these
        /// three, so code reaches them through their own Instance properties.
        /// </summary>
        public sealed class TIncorrectFirstOptionFeedback : GameInterfaceElements
        {
            static TIncorrectFirstOptionFeedback() { Instance = new TIncorrectFirstOptionFeedback(); }
            private TIncorrectFirstOptionFeedback() { }
            public static TIncorrectFirstOptionFeedback Instance { get; private set; }
        }

        public sealed class TIncorrectSecondOptionFeedback : GameInterfaceElements
        {
            static TIncorrectSecondOptionFeedback() { Instance = new TIncorrectSecondOptionFeedback(); }
            private TIncorrectSecondOptionFeedback() { }
            public static TIncorrectSecondOptionFeedback Instance { get; private set; }
        }

        public sealed class TIncorrectThirdOptionFeedback : GameInterfaceElements
        {
            static TIncorrectThirdOptionFeedback() { Instance = new TIncorrectThirdOptionFeedback(); }
            private TIncorrectThirdOptionFeedback() { }
            public static TIncorrectThirdOptionFeedback Instance { get; private set; }
        }

        public sealed class TCorrections : GameInterfaceElements
        {
            static TCorrections() { Instance = new TCorrections(); }
            private TCorrections() { }
            public static TCorrections Instance { get; private set; }
        }

        /// <summary>
        /// Like every element here, TStatus.Instance is the only TStatus the shown code creates, so
        /// identity checks against Status are reliable.
        /// </summary>
        public sealed class TStatus : GameInterfaceElements
        {
            static TStatus() { Instance = new TStatus(); }
            private TStatus() { }
            public static TStatus Instance { get; private set; }
        }

        public sealed class TLevelCompletedAchievement : GameInterfaceElements
        {
            static TLevelCompletedAchievement() { Instance = new TLevelCompletedAchievement(); }
            private TLevelCompletedAchievement() { }
            public static TLevelCompletedAchievement Instance { get; private set; }
        }

        public sealed class TAllLevelsCompletedAchievement : GameInterfaceElements
        {
            static TAllLevelsCompletedAchievement() { Instance = new TAllLevelsCompletedAchievement(); }
            private TAllLevelsCompletedAchievement() { }
            public static TAllLevelsCompletedAchievement Instance { get; private set; }
        }

        public sealed class TAbortGameDialog : GameInterfaceElements
        {
            static TAbortGameDialog() { Instance = new TAbortGameDialog(); }
            private TAbortGameDialog() { }
            public static TAbortGameDialog Instance { get; private set; }
        }

        /// <summary>
        /// Private, so the nested classes above are the only possible subclasses; adding a game
        /// element means adding a nested class here.
        /// </summary>
        private GameInterfaceElements() { }

        /// <summary>
        /// This field and TBusyIndicator.Instance yield the same object, because initializing the
        /// field reads Instance, which first runs TBusyIndicator's static constructor.
        /// </summary>
        public static readonly TBusyIndicator BusyIndicator = TBusyIndicator.Instance;

        /// <summary>
        /// These aliases give call sites short names such as GameInterfaceElements.Intro; a new
        /// nested element needs a matching field here to be reachable the same way.
        /// </summary>
        public static readonly TIntro                      Intro                      = TIntro.Instance;
        public static readonly TType                       Type                       = TType.Instance;
        public static readonly TBackButton                 BackButton                 = TBackButton.Instance;
        public static readonly TRestartButton              RestartButton              = TRestartButton.Instance;
        public static readonly TScoresButton               ScoresButton               = TScoresButton.Instance;
        public static readonly TDesignation                Designation                = TDesignation.Instance;
        public static readonly TTimeIndicator              TimeIndicator              = TTimeIndicator.Instance;
        public static readonly TGameOverHeading            GameOverHeading            = TGameOverHeading.Instance;
        public static readonly TOptions                    Options                    = TOptions.Instance;
        /// <summary>
        /// Selection feedback exists once per option position, first to third. Each is a distinct
        /// object that can be passed alone or together with the others in one params array.
        /// </summary>
        public static readonly TFirstOptionSelectionFeedback  FirstOptionSelectionFeedback  = TFirstOptionSelectionFeedback.Instance;
        public static readonly TSecondOptionSelectionFeedback SecondOptionSelectionFeedback = TSecondOptionSelectionFeedback.Instance;
        public static readonly TThirdOptionSelectionFeedback  ThirdOptionSelectionFeedback  = TThirdOptionSelectionFeedback.Instance;
        public static readonly TCorrections                Corrections                = TCorrections.Instance;
        public static readonly TStatus                     Status                     = TStatus.Instance;
        public static readonly TLevelCompletedAchievement    LevelCompletedAchievement    = TLevelCompletedAchievement.Instance;
        public static readonly TAllLevelsCompletedAchievement AllLevelsCompletedAchievement = TAllLevelsCompletedAchievement.Instance;
        /// <summary>
        /// Initializers run in declaration order, but each reads only its own nested Instance and
        /// no other field, so reordering these fields changes nothing.
        /// </summary>
        public static readonly TAbortGameDialog              AbortGameDialog              = TAbortGameDialog.Instance;
    }
}
