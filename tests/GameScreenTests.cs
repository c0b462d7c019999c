using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Schnittkraftmeister.Tests
{
    [Collection("device")]
    public class GameScreenTests
    {
        private static readonly string[] Slots = { "First", "Second", "Third" };

        private readonly Phone Phone = new Phone();

        private static bool Shown(string screen, string id) =>
            Phone.Line(screen, id) is var line && line != "" && !line.Contains(" alpha=") && !line.Contains(" gone") && !line.Contains(" invisible");

        private static string Text(string screen, string id) => Regex.Match(Phone.Line(screen, id), "\"(.*)\"").Groups[1].Value;

        private static string Image(string screen, string id) => Regex.Match(Phone.Line(screen, id), "image=(\\S*)").Groups[1].Value;

        private static int AnswerSlot(string screen) =>
            Array.FindIndex(Slots, slot => Image(screen, slot + "OptionImageView").EndsWith("-answer.png"));

        private static int Dimmed(string screen) => Regex.Matches(screen, @"^ *View alpha=0\.5$", RegexOptions.Multiline).Count;

        private string Question(string progress) =>
            Phone.Until(s => Text(s, "ProgressTextView") == progress && Shown(s, "OptionsScrollView") && Shown(s, "DesignationImageView") && Phone.Line(s, "StatusLayout") == "StatusLayout LinearLayout");

        private string StartGame()
        {
            Phone.Do("tap GameButton");
            return Question("L 1/2 1/2");
        }

        /// <summary>
        /// Taps the correction image of the slot: the first tap scrolls an option that isn't
        /// centred to the middle, a tap on the centred one picks it.
        /// </summary>
        private string Pick(string screen, int slot)
        {
            if (Phone.Line(screen, "OptionsScrollView").Contains("scroll=" + slot * 400 + ",0") || (slot == 0 && !Phone.Line(screen, "OptionsScrollView").Contains("scroll=")))
            {
                return Phone.Do("tap " + Slots[slot] + "CorrectionImageView");
            }
            return Phone.Do("tap " + Slots[slot] + "CorrectionImageView", "tap " + Slots[slot] + "CorrectionImageView");
        }

        private string AnswerRight() => Pick(Phone.Show(), AnswerSlot(Phone.Show()));

        private string AnswerWrong()
        {
            var screen = Phone.Show();
            return Pick(screen, (AnswerSlot(screen) + 1) % 3);
        }

        private string GameOver() => Phone.Until(s => Shown(s, "RestartButton") && !Phone.Line(s, "GameOverHeadingImageView").Contains("alpha") && Phone.Line(s, "FrameLayout").Length > 0 && Regex.IsMatch(s, "^ *FrameLayout\r?$", RegexOptions.Multiline));

        [Fact]
        public void StartingAGameFlashesTheIntroThenShowsTheFirstQuestion()
        {
            Phone.Do("tap GameButton");
            Phone.Until(s => Shown(s, "IntroImageView"));
            var screen = Question("L 1/2 1/2");
            Assert.Matches("^GameData/Examples/(truss/|beam/)?[nmq]1-designation.png$", Image(screen, "DesignationImageView"));
            Assert.Single(new[] { "Tension", "Shear", "BendingMoments" }, type => !Phone.Line(screen, type + "ForcesExampleTypeTextView".Replace("BendingMomentsForces", "BendingMoments")).Contains(" gone"));
            var options = Slots.Select(slot => Image(screen, slot + "OptionImageView")).ToList();
            Assert.Single(options, o => o.EndsWith("-answer.png"));
            Assert.Equal(2, options.Count(o => Regex.IsMatch(o, "-option[123].png$")));
            Assert.Equal("0/0", Text(screen, "ScoreTextView"));
            Assert.Equal(10, Regex.Matches(screen, @"^ *View( alpha=0\.5)?$", RegexOptions.Multiline).Count);
            Assert.Contains("scroll=400,0", Phone.Line(screen, "OptionsScrollView"));
        }

        [Fact]
        public void TappingACorrectionImageOrSwipingMovesBetweenOptions()
        {
            StartGame();
            Phone.Do("tap FirstCorrectionImageView");
            Assert.Equal("OptionsScrollView OptionsScrollView", Phone.Line("OptionsScrollView"));
            Phone.Do("swipe OptionsScrollView 300");
            Assert.Contains("scroll=400,0", Phone.Line("OptionsScrollView"));
            Phone.Do("swipe OptionsScrollView 150");
            Assert.Contains("scroll=800,0", Phone.Line("OptionsScrollView"));
            Phone.Do("swipe OptionsScrollView -320");
            Assert.Contains("scroll=400,0", Phone.Line("OptionsScrollView"));
        }

        [Fact]
        public void ARightAnswerScoresAndLeadsToTheNextQuestion()
        {
            StartGame();
            AnswerRight();
            var screen = Question("L 1/2 2/2");
            var points = int.Parse(Text(screen, "ScoreTextView").Split('/')[0]);
            Assert.InRange(points, 11, 20);
            Assert.EndsWith("/0", Text(screen, "ScoreTextView"));
        }
    }
}
