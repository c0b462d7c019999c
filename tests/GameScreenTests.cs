using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Schnittkraftmeister.Tests
{
    [Collection("device")]
    public class GameScreenTests : IDisposable
    {
        private static readonly string[] Slots = { "First", "Second", "Third" };

        private readonly Phone Phone = new Phone();

        public void Dispose() => Phone.Dispose();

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
            Phone.Menu();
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
            Phone.Menu();
            Phone.Do("tap GameButton");
            Phone.Until(s => Shown(s, "IntroImageView"));
            var screen = Question("L 1/2 1/2");
            Assert.Matches("^GameData/Examples/(truss/|beam/)?[nmq]1-designation.png$", Image(screen, "DesignationImageView"));
            Assert.Single(Regex.Matches(screen, "ExampleTypeTextView TextView \""));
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
    
        private string LevelAchievement() =>
            Phone.Until(s => Shown(s, "LevelCompletedAchievementLayout"));

        private string Results => File.Exists(Path.Combine(Phone.Documents, "gameResults.xml")) ? File.ReadAllText(Path.Combine(Phone.Documents, "gameResults.xml")) : null;

        [Fact]
        public void FinishingALevelShowsItsAchievementThenTheNextLevel()
        {
            StartGame();
            AnswerRight();
            Question("L 1/2 2/2");
            AnswerRight();
            var screen = LevelAchievement();
            Assert.Matches("^Level completed: (Quick apprentice|Apprentice)$", Text(screen, "LevelCompletedAchievementTitleTextView"));
            Assert.Matches("^Completed the level Trusses and beams( quickly)?\\.$", Text(screen, "LevelCompletedAchievementDescriptionTextView"));
            Assert.Matches("^GameData/Achievements/level1-completed(-quickly)?.png$", Image(screen, "LevelCompletedAchievementImageView"));
            Question("L 2/2 1/2");
        }

        [Fact]
        public void FinishingAllLevelsShowsTheAllLevelsAchievementSavesTheResultAndRestarts()
        {
            StartGame();
            foreach (var progress in new[] { "L 1/2 2/2", "L 2/2 1/2", "L 2/2 2/2" })
            {
                AnswerRight();
                Question(progress);
            }
            AnswerRight();
            var screen = Phone.Until(s => Shown(s, "AllLevelsCompletedAchievementLayout") && Shown(s, "ScoresButton") && !Phone.Line(s, "RestartButton").Contains("disabled"));
            Assert.Matches("^GameData/Achievements/all-levels-completed(-quickly)?.png$", Image(screen, "AllLevelsCompletedImageView"));
            var points = Text(screen, "ScoreTextView");
            Assert.Contains("<points>" + points, Results);

            Phone.Do("tap ScoresButton");
            screen = Phone.Until(s => s.Contains("screen: ScoresActivity") && Shown(s, "ContentScrollView"));
            Assert.Matches("TextView \"1\"\\s+TextView \"Player\"\\s+TextView \"" + points + "\"", screen);
            Phone.Do("back");
            Phone.Until(s => s.Contains("screen: GameActivity") && Shown(s, "RestartButton"));

            Phone.Do("tap RestartButton");
            screen = Question("L 1/2 1/2");
            Assert.Equal("0/0", Text(screen, "ScoreTextView"));
        }

        [Fact]
        public void AWrongAnswerWithoutCorrectionsShowsTheTickAndShadowsAndEndsTheGame()
        {
            var screen = StartGame();
            var answer = AnswerSlot(screen);
            AnswerWrong();
            screen = GameOver();
            Assert.Equal("@drawable/game_img_correct_answer", Image(screen, Slots[answer] + "OptionSelectionFeedbackImageView"));
            foreach (var wrong in new[] { (answer + 1) % 3, (answer + 2) % 3 })
            {
                Assert.True(Shown(screen, Slots[wrong] + "OptionSelectionFeedbackImageView"), screen);
                Assert.Equal("@drawable/game_img_wrong_answer", Image(screen, Slots[wrong] + "OptionSelectionFeedbackImageView"));
            }
            Assert.True(Shown(screen, Slots[answer] + "OptionSelectionFeedbackImageView"));
            Assert.Equal("0", Text(screen, "ScoreTextView"));
            // A game without points is not saved.
            Assert.Null(Results);

            Phone.Do("tap RestartButton");
            Question("L 1/2 1/2");
        }

        [Fact]
        public void AWrongAnswerWithCorrectionsShowsTheCorrectionsAndSavesThePoints()
        {
            StartGame();
            AnswerRight();
            Question("L 1/2 2/2");
            AnswerRight();
            var screen = Question("L 2/2 1/2");
            var answer = AnswerSlot(screen);
            AnswerWrong();
            screen = GameOver();
            Assert.True(Shown(screen, Slots[answer] + "OptionSelectionFeedbackImageView"), screen);
            Assert.Equal("@drawable/game_img_correct_answer", Image(screen, Slots[answer] + "OptionSelectionFeedbackImageView"));
            foreach (var wrong in new[] { (answer + 1) % 3, (answer + 2) % 3 })
            {
                Assert.False(Shown(screen, Slots[wrong] + "OptionSelectionFeedbackImageView"));
                Assert.True(Shown(screen, Slots[wrong] + "CorrectionImageView"));
                Assert.Matches("^GameData/Examples/(truss/)?[nmq]2-correction[123].png$", Image(screen, Slots[wrong] + "CorrectionImageView"));
            }
            Assert.Equal("", Image(screen, Slots[answer] + "CorrectionImageView"));
            var points = Text(screen, "ScoreTextView");
            Assert.InRange(int.Parse(points), 22, 40);
            Assert.Contains("<points>" + points, Results);
        }

        [Fact]
        public void WhenTheTimeRunsOutTheGameEndsWithTheLevelsPoints()
        {
            StartGame();
            AnswerRight();
            var screen = Question("L 1/2 2/2");
            var points = Text(screen, "ScoreTextView").Split('/')[0];
            Phone.Do("wait 4500");
            Assert.Equal(2, Dimmed(Phone.Show()));
            screen = Phone.Until(s => Shown(s, "RestartButton"), 25000);
            Assert.Equal(10, Dimmed(screen));
            Assert.Equal(points, Text(screen, "ScoreTextView"));
            Assert.Contains("<points>" + points + "</points>", Results);
        }

        [Fact]
        public void BackDuringAQuestionAsksBeforeLeavingAndTheNextGameCountsDownAtItsPace()
        {
            StartGame();
            Phone.Do("back");
            Assert.True(Shown(Phone.Show(), "AbortGameDialogRelativeLayout"));
            Phone.Do("tap AlertDialogCancelButton");
            Assert.Contains(" gone", Phone.Line("AbortGameDialogRelativeLayout"));
            Phone.Do("back", "tap AbortGameDialogRelativeLayout", "wait 3000");
            var screen = Phone.Show();
            Assert.Contains(" gone", Phone.Line(screen, "AbortGameDialogRelativeLayout"));
            Assert.Equal("L 1/2 1/2", Text(screen, "ProgressTextView"));
            Phone.Do("back", "tap AlertDialogConfirmButton");
            StartGame();
            Phone.Do("wait 3000");
            Assert.Equal(1, Dimmed(Phone.Show()));

            AnswerWrong();
            GameOver();
            Phone.Do("back");
            Assert.Contains("screen: MenuActivity", Phone.Show());
        }

        [Fact]
        public void TheScoresButtonAfterAGameOpensTheScoresAndBackReturnsToTheSummary()
        {
            StartGame();
            AnswerWrong();
            GameOver();
            Phone.Do("tap ScoresButton");
            Phone.Until(s => s.Contains("screen: ScoresActivity") && Shown(s, "ContentScrollView"));
            Phone.Do("back");
            var screen = Phone.Until(s => s.Contains("screen: GameActivity") && Shown(s, "RestartButton"));
            Assert.Equal("0", Text(screen, "ScoreTextView"));
            Assert.True(Shown(screen, "OptionsScrollView"));
        }

        [Fact]
        public void MissingGameDataShowsTheExceptionReportThatMailsTheException()
        {
            Phone.Dispose();
            var installed = Directory.CreateTempSubdirectory("skm-app").FullName;
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "Schnittkraftmeister*.dll"))
                File.Copy(file, Path.Combine(installed, Path.GetFileName(file)));
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*", SearchOption.AllDirectories).Where(f => f.Contains("/Resources/") || f.Contains("/Assets/")))
            {
                var target = Path.Combine(installed, Path.GetRelativePath(AppContext.BaseDirectory, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            File.Delete(Path.Combine(installed, "Assets", "GameData", "GameData.xml"));

            using var phone = new Phone(appDirectory: installed);
            phone.Menu();
            Assert.Contains("dialog: \"Something went wrong\" \"Schnittkraftmeister has to close.", phone.Do("tap GameButton"));
            var printed = phone.Do("dialog positive");
            Assert.Contains("data=mailto:feedback@institute.example android.intent.extra.SUBJECT=\"Schnittkraftmeister Exception Report\" android.intent.extra.TEXT=\"System.IO.FileNotFoundException", printed);
            Assert.Contains("process killed", printed);
            Assert.True(phone.Device.Ended);
        }
    }
}
