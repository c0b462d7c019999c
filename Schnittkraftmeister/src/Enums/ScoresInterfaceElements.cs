/*
 * Enumerates the scores screen's elements as a closed family of singletons for
 * IScreenController<ScoresInterfaceElements>. Each nested sealed class constructs its one instance
 * in a static constructor and keeps its own constructor private, while the private outer
 * constructor allows subclasses only inside this class. Static readonly fields give each element a
 * short name such as ScoresInterfaceElements.DeleteScoresDialog, and because each element exists
 * once, reference equality identifies it.
 */
namespace Schnittkraftmeister.Enums
{
    /// <summary>
    /// This class shares the AbstractInterfaceElements base with the other screens' families, but
    /// the generic constraint of IScreenController keeps each controller to its own family.
    /// </summary>
    public class ScoresInterfaceElements : AbstractInterfaceElements
    {
        /// <summary>
        /// Uses the same pattern as every element below: sealed, with a private constructor and one
        /// instance created by the static constructor.
        /// </summary>
        public sealed class TBusyIndicator : ScoresInterfaceElements
        {
            static TBusyIndicator() { Instance = new TBusyIndicator(); }
            private TBusyIndicator() { }
            public static TBusyIndicator Instance { get; private set; }
        }

        public sealed class TBackButton : ScoresInterfaceElements
        {
            static TBackButton() { Instance = new TBackButton(); }
            private TBackButton() { }
            public static TBackButton Instance { get; private set; }
        }

        public sealed class TScreenHeading : ScoresInterfaceElements
        {
            static TScreenHeading() { Instance = new TScreenHeading(); }
            private TScreenHeading() { }
            public static TScreenHeading Instance { get; private set; }
        }

        /// <summary>
        /// The personal best is split into three separate elements, the label, the border and the
        /// value label, so any subset of them can go into one animation call.
        /// </summary>
        public sealed class TPersonalBestLabel : ScoresInterfaceElements
        {
            static TPersonalBestLabel() { Instance = new TPersonalBestLabel(); }
            private TPersonalBestLabel() { }
            public static TPersonalBestLabel Instance { get; private set; }
        }

        public sealed class TPersonalBestBorder : ScoresInterfaceElements
        {
            static TPersonalBestBorder() { Instance = new TPersonalBestBorder(); }
            private TPersonalBestBorder() { }
            public static TPersonalBestBorder Instance { get; private set; }
        }

        public sealed class TPersonalBestValueLabel : ScoresInterfaceElements
        {
            static TPersonalBestValueLabel() { Instance = new TPersonalBestValueLabel(); }
            private TPersonalBestValueLabel() { }
            public static TPersonalBestValueLabel Instance { get; private set; }
        }

        public sealed class TContentButtons : ScoresInterfaceElements
        {
            static TContentButtons() { Instance = new TContentButtons(); }
            private TContentButtons() { }
            public static TContentButtons Instance { get; private set; }
        }

        /// <summary>
        /// The leaderboard and achievements active states are separate singletons.
        /// ScoresContentTypes has the two values with the same names, Leaderboard and Achievements.
        /// </summary>
        public sealed class TLeaderboardButtonActiveState : ScoresInterfaceElements
        {
            static TLeaderboardButtonActiveState() { Instance = new TLeaderboardButtonActiveState(); }
            private TLeaderboardButtonActiveState() { }
            public static TLeaderboardButtonActiveState Instance { get; private set; }
        }

        public sealed class TAchievementsButtonActiveState : ScoresInterfaceElements
        {
            static TAchievementsButtonActiveState() { Instance = new TAchievementsButtonActiveState(); }
            private TAchievementsButtonActiveState() { }
            public static TAchievementsButtonActiveState Instance { get; private set; }
        }

        public sealed class TContentBorder : ScoresInterfaceElements
        {
            static TContentBorder() { Instance = new TContentBorder(); }
            private TContentBorder() { }
            public static TContentBorder Instance { get; private set; }
        }

        public sealed class TContentScrollView : ScoresInterfaceElements
        {
            static TContentScrollView() { Instance = new TContentScrollView(); }
            private TContentScrollView() { }
            public static TContentScrollView Instance { get; private set; }
        }

        /// <summary>
        /// The delete button and the delete dialog are distinct singletons, so either can be passed
        /// alone or both together.
        /// </summary>
        public sealed class TDeleteScoresButton : ScoresInterfaceElements
        {
            static TDeleteScoresButton() { Instance = new TDeleteScoresButton(); }
            private TDeleteScoresButton() { }
            public static TDeleteScoresButton Instance { get; private set; }
        }

        public sealed class TDeleteScoresDialog : ScoresInterfaceElements
        {
            static TDeleteScoresDialog() { Instance = new TDeleteScoresDialog(); }
            private TDeleteScoresDialog() { }
            public static TDeleteScoresDialog Instance { get; private set; }
        }

        /// <summary>
        /// Private, so only the nested classes above can call it, and no other
        /// ScoresInterfaceElements instance can be created.
        /// </summary>
        private ScoresInterfaceElements() { }

        /// <summary>
        /// Reading this field first runs TBusyIndicator's static constructor if needed, so the
        /// field holds the same object as TBusyIndicator.Instance.
        /// </summary>
        public static readonly TBusyIndicator BusyIndicator = TBusyIndicator.Instance;
        public static readonly TBackButton        BackButton        = TBackButton.Instance;
        public static readonly TScreenHeading     ScreenHeading     = TScreenHeading.Instance;
        public static readonly TPersonalBestLabel      PersonalBestLabel      = TPersonalBestLabel.Instance;
        public static readonly TPersonalBestBorder     PersonalBestBorder     = TPersonalBestBorder.Instance;
        public static readonly TPersonalBestValueLabel PersonalBestValueLabel = TPersonalBestValueLabel.Instance;
        public static readonly TContentButtons       ContentButtons       = TContentButtons.Instance;
        public static readonly TLeaderboardButtonActiveState  LeaderboardButtonActiveState  = TLeaderboardButtonActiveState.Instance;
        public static readonly TAchievementsButtonActiveState AchievementsButtonActiveState = TAchievementsButtonActiveState.Instance;
        public static readonly TContentBorder        ContentBorder        = TContentBorder.Instance;
        public static readonly TContentScrollView    ContentScrollView    = TContentScrollView.Instance;
        public static readonly TDeleteScoresButton DeleteScoresButton = TDeleteScoresButton.Instance;
        /// <summary>
        /// Initializers run in textual order, but none reads another field, so reordering them is
        /// harmless. A new element needs both a nested class and a field.
        /// </summary>
        public static readonly TDeleteScoresDialog DeleteScoresDialog = TDeleteScoresDialog.Instance;
    }
}
