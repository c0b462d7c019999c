/*
 * UI tests that drive the app on a device through the Phone helper, which sends text commands and
 * reads back a text dump of the screen, one line per view. Each test gets a fresh Phone from the
 * field initializer and ends it in Dispose. Tests wait for states by polling with Until and
 * Question instead of fixed delays, then assert on single lines of the dump. Saved scores are
 * checked through Results, which reads gameResults.xml from the Documents folder under the Phone's
 * home folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Schnittkraftmeister.Tests
{
    /// <summary>
    /// The "device" collection turns off parallel runs, which matters because each Phone sets the
    /// process-wide HOME variable to its own folder.
    /// </summary>
    [Collection("device")]
    public class GameScreenTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so every test starts the app afresh with a
        /// new home folder.
        /// </summary>
        private readonly Phone Phone = new Phone();

        public void Dispose() => Phone.Dispose();

        [Fact]
        public void StartingAGameFlashesTheIntroThenShowsTheFirstQuestion()
        {
            Phone.Menu();
            Phone.Do("tap GameButton");
            // The intro is shown before the first question, so waiting for it here proves that it
            // appeared at all.
            Phone.Until(s => Phone.Shown(s, "IntroImageView"));
            // Progress texts go L 1/2 1/2, L 1/2 2/2, L 2/2 1/2, L 2/2 2/2 as right answers come
            // in, as the all-levels test walks through.
            var screen = Phone.Question("L 1/2 1/2");
            // The pattern accepts any first-level designation, with or without a truss or beam
            // subfolder, because the test does not fix which example appears.
            Assert.Matches("^GameData/Examples/(truss/|beam/)?[nmq]1-designation.png$", Phone.Image(screen, "DesignationImageView"));
            Assert.Single(Regex.Matches(screen, "ExampleTypeTextView TextView \""));
            // Each of the three slots shows one option image: exactly one is the answer and the
            // other two are distractors.
            var options = Phone.Slots.Select(slot => Phone.Image(screen, slot + "OptionImageView")).ToList();
            Assert.Single(options, o => o.EndsWith("-answer.png"));
            Assert.Equal(2, options.Count(o => Regex.IsMatch(o, "-option[123].png$")));
            Assert.Equal("0/0", Phone.Text(screen, "ScoreTextView"));
            // The ten bare View lines count whether dimmed or not; later tests count only the
            // dimmed ones as time passes.
            Assert.Equal(10, Regex.Matches(screen, @"^ *View( alpha=0\.5)?$", RegexOptions.Multiline).Count);
            // The centred slot is the scroll offset divided by 400, so 400 means the middle slot,
            // Second.
            Assert.Contains("scroll=400,0", Phone.Line(screen, "OptionsScrollView"));
        }

        [Fact]
        public void TappingACorrectionImageOrSwipingMovesBetweenOptions()
        {
            Phone.StartGame();
            // Tapping the first slot scrolls back to offset 0, where the dump line carries no
            // scroll attribute at all, so the whole line is compared.
            Phone.Do("tap FirstCorrectionImageView");
            Assert.Equal("OptionsScrollView OptionsScrollView", Phone.Line("OptionsScrollView"));
            // Each swipe moves one slot in its direction whatever its length: +300 from 0 gives
            // 400, +150 gives 800, −320 gives 400 again.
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
            Phone.StartGame();
            Phone.AnswerRight();
            var screen = Phone.Question("L 1/2 2/2");
            // The first number before the slash is the running score. Between 11 and 20 it must
            // carry some time bonus on top of a bare answer.
            var points = int.Parse(Phone.Text(screen, "ScoreTextView").Split('/')[0]);
            Assert.InRange(points, 11, 20);
            // The number after the slash stays 0 while the first level is still under way.
            Assert.EndsWith("/0", Phone.Text(screen, "ScoreTextView"));
        }
    
        /// <summary>
        /// Polls until the level achievement layout is fully shown and returns that screen.
        /// </summary>
        private string LevelAchievement() =>
            Phone.Until(s => Phone.Shown(s, "LevelCompletedAchievementLayout"));

        /// <summary>
        /// Null when no result file was written, which the no-points test relies on.
        /// </summary>
        private string Results => File.Exists(Path.Combine(Phone.Documents, "gameResults.xml")) ? File.ReadAllText(Path.Combine(Phone.Documents, "gameResults.xml")) : null;

        [Fact]
        public void FinishingALevelShowsItsAchievementThenTheNextLevel()
        {
            Phone.StartGame();
            Phone.AnswerRight();
            Phone.Question("L 1/2 2/2");
            Phone.AnswerRight();
            var screen = LevelAchievement();
            // Whether the quick variant appears depends on real elapsed time, so either title is
            // accepted.
            Assert.Matches("^Level completed: (Quick apprentice|Apprentice)$", Phone.Text(screen, "LevelCompletedAchievementTitleTextView"));
            Assert.Matches("^Completed the level Trusses and beams( quickly)?\\.$", Phone.Text(screen, "LevelCompletedAchievementDescriptionTextView"));
            Assert.Matches("^GameData/Achievements/level1-completed(-quickly)?.png$", Phone.Image(screen, "LevelCompletedAchievementImageView"));
            // After the achievement, the first question of the second level follows without
            // further input.
            Phone.Question("L 2/2 1/2");
        }

        [Fact]
        public void FinishingAllLevelsShowsTheAllLevelsAchievementSavesTheResultAndRestarts()
        {
            Phone.StartGame();
            // Answers each remaining question right and waits for the next progress text, leaving
            // the last question of level two open.
            foreach (var progress in new[] { "L 1/2 2/2", "L 2/2 1/2", "L 2/2 2/2" })
            {
                Phone.AnswerRight();
                Phone.Question(progress);
            }
            Phone.AnswerRight();
            // The scores button appears and the restart button is enabled only after the
            // achievement, so all three are awaited together before tapping.
            var screen = Phone.Until(s => Phone.Shown(s, "AllLevelsCompletedAchievementLayout") && Phone.Shown(s, "ScoresButton") && !Phone.Line(s, "RestartButton").Contains("disabled"));
            Assert.Matches("^GameData/Achievements/all-levels-completed(-quickly)?.png$", Phone.Image(screen, "AllLevelsCompletedImageView"));
            var points = Phone.Text(screen, "ScoreTextView");
            // The saved XML must hold the same total that the summary shows.
            Assert.Contains("<points>" + points, Results);

            Phone.Do("tap ScoresButton");
            screen = Phone.Until(s => s.Contains("screen: ScoresActivity") && Phone.Shown(s, "ContentScrollView"));
            // The scores list shows rank 1, the default player name and the points in consecutive
            // text views.
            Assert.Matches("TextView \"1\"\\s+TextView \"Player\"\\s+TextView \"" + points + "\"", screen);
            Phone.Do("back");
            Phone.Until(s => s.Contains("screen: GameActivity") && Phone.Shown(s, "RestartButton"));

            // Restart goes straight back to the first question with the score reset to 0/0.
            Phone.Do("tap RestartButton");
            screen = Phone.Question("L 1/2 1/2");
            Assert.Equal("0/0", Phone.Text(screen, "ScoreTextView"));
        }

        [Fact]
        public void AWrongAnswerWithoutCorrectionsShowsTheTickAndShadowsAndEndsTheGame()
        {
            var screen = Phone.StartGame();
            // The answer slot is read before answering, since the options screen changes to
            // feedback afterwards.
            var answer = Phone.AnswerSlot(screen);
            Phone.AnswerWrong();
            screen = Phone.GameOver();
            Assert.Equal("@drawable/game_img_correct_answer", Phone.Image(screen, Phone.Slots[answer] + "OptionSelectionFeedbackImageView"));
            // The two other slots by modulo 3: an answer in slot 2 gives wrong slots 0 and 1.
            foreach (var wrong in new[] { (answer + 1) % 3, (answer + 2) % 3 })
            {
                Assert.True(Phone.Shown(screen, Phone.Slots[wrong] + "OptionSelectionFeedbackImageView"), screen);
                Assert.Equal("@drawable/game_img_wrong_answer", Phone.Image(screen, Phone.Slots[wrong] + "OptionSelectionFeedbackImageView"));
            }
            Assert.True(Phone.Shown(screen, Phone.Slots[answer] + "OptionSelectionFeedbackImageView"));
            // At game over the score shows a single number without the slash.
            Assert.Equal("0", Phone.Text(screen, "ScoreTextView"));
            // A game without points is not saved.
            Assert.Null(Results);

            Phone.Do("tap RestartButton");
            Phone.Question("L 1/2 1/2");
        }

        [Fact]
        public void AWrongAnswerWithCorrectionsShowsTheCorrectionsAndSavesThePoints()
        {
            Phone.StartGame();
            Phone.AnswerRight();
            Phone.Question("L 1/2 2/2");
            Phone.AnswerRight();
            var screen = Phone.Question("L 2/2 1/2");
            var answer = Phone.AnswerSlot(screen);
            Phone.AnswerWrong();
            screen = Phone.GameOver();
            Assert.True(Phone.Shown(screen, Phone.Slots[answer] + "OptionSelectionFeedbackImageView"), screen);
            Assert.Equal("@drawable/game_img_correct_answer", Phone.Image(screen, Phone.Slots[answer] + "OptionSelectionFeedbackImageView"));
            foreach (var wrong in new[] { (answer + 1) % 3, (answer + 2) % 3 })
            {
                // With corrections available, the wrong slots show their correction images instead
                // of a wrong-answer mark.
                Assert.False(Phone.Shown(screen, Phone.Slots[wrong] + "OptionSelectionFeedbackImageView"));
                Assert.True(Phone.Shown(screen, Phone.Slots[wrong] + "CorrectionImageView"));
                Assert.Matches("^GameData/Examples/(truss/)?[nmq]2-correction[123].png$", Phone.Image(screen, Phone.Slots[wrong] + "CorrectionImageView"));
            }
            // The answer slot has no correction, so its image attribute is empty.
            Assert.Equal("", Phone.Image(screen, Phone.Slots[answer] + "CorrectionImageView"));
            var points = Phone.Text(screen, "ScoreTextView");
            // Two right answers in level one, each worth 11 to 20, give 22 to 40. The wrong answer
            // in level two adds nothing.
            Assert.InRange(int.Parse(points), 22, 40);
            Assert.Contains("<points>" + points, Results);
        }

        [Fact]
        public void WhenTheTimeRunsOutTheGameEndsWithTheLevelsPoints()
        {
            Phone.StartGame();
            Phone.AnswerRight();
            var screen = Phone.Question("L 1/2 2/2");
            var points = Phone.Text(screen, "ScoreTextView").Split('/')[0];
            // After 4.5 seconds, two of the ten view lines are dimmed.
            Phone.Do("wait 4500");
            Assert.Equal(2, Phone.Dimmed(Phone.Show()));
            // Waits up to 25 seconds for the time to run out and the summary to appear, by which
            // point all ten are dimmed.
            screen = Phone.Until(s => Phone.Shown(s, "RestartButton"), 25000);
            Assert.Equal(10, Phone.Dimmed(screen));
            // The score reached before time ran out is kept and saved, not dropped as after a
            // wrong answer.
            Assert.Equal(points, Phone.Text(screen, "ScoreTextView"));
            Assert.Contains("<points>" + points + "</points>", Results);
        }

        [Fact]
        public void BackDuringAQuestionAsksBeforeLeavingAndTheNextGameCountsDownAtItsPace()
        {
            Phone.StartGame();
            Phone.Do("back");
            // Back during a question opens the abort dialog instead of leaving.
            Assert.True(Phone.Shown(Phone.Show(), "AbortGameDialogRelativeLayout"));
            Phone.Do("tap AlertDialogCancelButton");
            Assert.Contains(" gone", Phone.Line("AbortGameDialogRelativeLayout"));
            // Tapping the dialog layout itself also closes it, and after three more seconds the
            // first question is still on screen.
            Phone.Do("back", "tap AbortGameDialogRelativeLayout", "wait 3000");
            var screen = Phone.Show();
            Assert.Contains(" gone", Phone.Line(screen, "AbortGameDialogRelativeLayout"));
            Assert.Equal("L 1/2 1/2", Phone.Text(screen, "ProgressTextView"));
            // Confirming leaves the game. The new game's timer then shows one dimmed view after
            // three seconds, not carrying over the aborted game's time.
            Phone.Do("back", "tap AlertDialogConfirmButton");
            Phone.StartGame();
            Phone.Do("wait 3000");
            Assert.Equal(1, Phone.Dimmed(Phone.Show()));

            Phone.AnswerWrong();
            Phone.GameOver();
            Phone.Do("back");
            // Back from the game-over summary returns to the menu.
            Assert.Contains("screen: MenuActivity", Phone.Show());
        }

        [Fact]
        public void TheScoresButtonAfterAGameOpensTheScoresAndBackReturnsToTheSummary()
        {
            Phone.StartGame();
            Phone.AnswerWrong();
            Phone.GameOver();
            Phone.Do("tap ScoresButton");
            Phone.Until(s => s.Contains("screen: ScoresActivity") && Phone.Shown(s, "ContentScrollView"));
            Phone.Do("back");
            var screen = Phone.Until(s => s.Contains("screen: GameActivity") && Phone.Shown(s, "RestartButton"));
            // Back from the scores returns to the same summary, with its score and options still
            // in place.
            Assert.Equal("0", Phone.Text(screen, "ScoreTextView"));
            Assert.True(Phone.Shown(screen, "OptionsScrollView"));
        }

        [Fact]
        public void MissingGameDataShowsTheExceptionReportThatMailsTheException()
        {
            // The field's device is ended first, so only the second app below runs.
            Phone.Dispose();
            // Builds a copy of the app with its DLLs, Resources and Assets, then removes
            // GameData.xml so that loading the game data fails.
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

            // The Phone's load context takes the app's assemblies from the copied folder instead
            // of the test folder.
            using var phone = new Phone(appDirectory: installed);
            phone.Menu();
            Assert.Contains("dialog: \"Something went wrong\" \"Schnittkraftmeister has to close.", phone.Do("tap GameButton"));
            // The dialog's positive button prints a mail intent carrying the FileNotFoundException
            // report, and then the process is killed.
            var printed = phone.Do("dialog positive");
            Assert.Contains("data=mailto:feedback@institute.example android.intent.extra.SUBJECT=\"Schnittkraftmeister Exception Report\" android.intent.extra.TEXT=\"System.IO.FileNotFoundException", printed);
            Assert.Contains("process killed", printed);
            Assert.True(phone.Device.Ended);
        }
    }
}
