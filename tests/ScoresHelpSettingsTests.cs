/*
 * Drives the app on a simulated phone through the scores, help and settings screens, and checks
 * what each screen shows and what it writes under the phone's Documents folder. Each test waits
 * for a screen with Until and reads that screen's text through the static helpers Shown, Line and
 * Text. PhoneWithResults seeds the player and result files in a fresh home folder before the phone
 * starts. The settings test stops one phone and starts a second on the same home, so that it can
 * check which settings survive a restart.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Schnittkraftmeister.Tests
{
    /// <summary>
    /// In xUnit, tests that share a collection name never run in parallel with each other, so only
    /// one of these tests uses the device at a time.
    /// </summary>
    [Collection("device")]
    public class ScoresHelpSettingsTests
    {
        /// <summary>
        /// Regex.Replace wraps each word of states in its own element, so "Completed NotCompleted"
        /// becomes &lt;level-completed-state&gt;Completed&lt;/level-completed-state&gt;
        /// &lt;level-completed-state&gt;NotCompleted&lt;/level-completed-state&gt;, one state per
        /// level in order.
        /// </summary>
        private static string Result(string identifier, string name, int points, string states) =>
            $"<game-result><player><identifier>{identifier}</identifier><name>{name}</name></player><date-time>01/02/2026 03:04:05</date-time><points>{points}</points>" +
            $"<level-completed-states>{Regex.Replace(states, @"\w+", "<level-completed-state>$0</level-completed-state>")}</level-completed-states></game-result>";

        /// <summary>
        /// A phone whose player (Ada) and results were saved by an earlier start.
        /// </summary>
        private static Phone PhoneWithResults()
        {
            // Each call gets its own temporary home, so the files one test writes never reach
            // another test.
            var home = Directory.CreateTempSubdirectory("skm").FullName;
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            File.WriteAllText(Path.Combine(home, "Documents", "player.xml"), "<player><identifier>ada-1</identifier><name>Ada</name></player>");
            // The results are written in the order 30, 55, 42, so a leaderboard in the order 55,
            // 42, 30 shows that the app sorts by points and does not keep file order.
            File.WriteAllText(Path.Combine(home, "Documents", "gameResults.xml"), "<game-results>" +
                Result("ada-1", "Ada", 30, "Completed NotCompleted") + Result("bob-2", "Bob", 55, "CompletedQuickly CompletedQuickly") +
                Result("ada-1", "Ada", 42, "CompletedQuickly Completed") + "</game-results>");
            return new Phone(home);
        }

        private static string OpenScores(Phone phone)
        {
            phone.Menu();
            phone.Do("tap ScoresButton");
            // The wait also requires DeleteScoresButton to be enabled, so callers get a screen
            // where the delete button is usable.
            return phone.Until(s => s.Contains("screen: ScoresActivity") && Phone.Shown(s, "ContentScrollView") && !Phone.Line(s, "DeleteScoresButton").Contains("disabled"));
        }

        /// <summary>
        /// Matches every LinearLayout followed directly by three TextView lines and joins each row
        /// as "rank name points", with " | " between rows, for example "1 Bob 55 | 2 Ada 42". When
        /// there are no rows, string.Join returns "".
        /// </summary>
        private static string Rows(string screen) =>
            string.Join(" | ", Regex.Matches(screen, "^ +LinearLayout\\n +TextView \"(.*)\"\\n +TextView \"(.*)\"\\n +TextView \"(.*)\"$", RegexOptions.Multiline)
                .Select(m => m.Groups[1].Value + " " + m.Groups[2].Value + " " + m.Groups[3].Value));

        [Fact]
        public void TheLeaderboardListsEveryResultAndThePlayersPersonalBest()
        {
            using var phone = PhoneWithResults();
            var screen = OpenScores(phone);
            Assert.Equal("1 Bob 55 | 2 Ada 42 | 3 Ada 30", Rows(screen));
            // Only Ada's scores count for the personal best because player.xml names ada-1, so
            // Bob's 55 is left out and her best is 42.
            Assert.Equal("42", Phone.Text(screen, "PersonalBestValueLabel"));
        }

        [Fact]
        public void TheAchievementsShowTheOnesThePlayerEarnedOpaque()
        {
            using var phone = PhoneWithResults();
            OpenScores(phone);
            phone.Do("tap AchievementsButton");
            var screen = phone.Until(s => Phone.Shown(s, "ContentScrollView") && Phone.Shown(s, "AchievementsButtonActiveState"));
            var rows = Regex.Matches(screen, "^ +LinearLayout( alpha=0.45)?\\n +Thumbnail ImageView image=GameData/Achievements/(.*)-thumbnail.png\\n +DegreeTextView TextView \"(.*)\"\\n +DescriptionTextView TextView \"(.*)\"$", RegexOptions.Multiline);
            // One row per achievement, two for each of the two levels and then the two for all
            // levels; group 2 is the part of the thumbnail path before "-thumbnail.png".
            Assert.Equal(new[] { "level1-completed", "level1-completed-quickly", "level2-completed", "level2-completed-quickly", "all-levels-completed", "all-levels-completed-quickly" },
                rows.Select(m => m.Groups[2].Value));
            // Ada completed level 1 quickly and level 2, so all but the two quick ones of level 2 and all levels.
            Assert.Equal(new[] { "", "", "", " alpha=0.45", "", " alpha=0.45" }, rows.Select(m => m.Groups[1].Value));
            // rows[2] is level2-completed, so the first two levels' completed achievements are
            // told apart by their degree and description.
            Assert.Equal("Journeyman: Completed the level Frames.", rows[2].Groups[3].Value + ": " + rows[2].Groups[4].Value);
        }

        [Fact]
        public void TheTabsSwitchContentAndKeepTheirScrollPositions()
        {
            using var phone = PhoneWithResults();
            var screen = OpenScores(phone);
            Assert.True(Phone.Shown(screen, "LeaderboardButtonActiveState"));
            // The inactive tab's active-state marker is drawn with alpha 0 and not removed, so the
            // check looks for alpha on its line.
            Assert.Contains("alpha=0", Phone.Line(screen, "AchievementsButtonActiveState"));
            phone.Do("tap AchievementsButton", "swipe ContentScrollView 150", "tap LeaderboardButton");
            screen = phone.Until(s => Phone.Shown(s, "ContentScrollView") && Phone.Shown(s, "LeaderboardButtonActiveState"));
            // A ScrollView line with no scroll= part is at the top, so the leaderboard did not
            // take on the 150 swiped on the achievements tab.
            Assert.Equal("ContentScrollView ScrollView", Phone.Line(screen, "ContentScrollView"));
            Assert.Contains("Bob", screen);
            phone.Do("tap AchievementsButton");
            screen = phone.Until(s => Phone.Shown(s, "ContentScrollView") && Phone.Shown(s, "AchievementsButtonActiveState"));
            Assert.Equal("ContentScrollView ScrollView scroll=0,150", Phone.Line(screen, "ContentScrollView"));
            Assert.Contains("alpha=0", Phone.Line(screen, "LeaderboardButtonActiveState"));
            phone.Do("tap AchievementsButton");
            // Tapping the tab that is already active puts its content back at the top.
            Assert.Equal("ContentScrollView ScrollView", phone.Line("ContentScrollView"));
        }

        [Fact]
        public void DeletingScoresAsksFirstAndBackClosesTheDialogBeforeLeaving()
        {
            using var phone = PhoneWithResults();
            OpenScores(phone);
            phone.Do("tap DeleteScoresButton");
            Assert.True(Phone.Shown(phone.Show(), "AlertDialog"));
            Assert.Equal("AlertDialogMessageTextView TextView \"Do you want to delete all scores?\"", phone.Line("AlertDialogMessageTextView"));
            // Cancel, a tap on the dialog itself, and back each close the dialog, and the check
            // below shows that none of them deleted anything or left the scores screen.
            phone.Do("tap AlertDialogCancelButton", "tap DeleteScoresButton", "tap AlertDialog", "tap DeleteScoresButton", "back");
            var screen = phone.Show();
            Assert.Contains(" gone", Phone.Line(screen, "AlertDialog"));
            Assert.Equal("1 Bob 55 | 2 Ada 42 | 3 Ada 30", Rows(screen));

            phone.Do("tap DeleteScoresButton", "tap AlertDialogConfirmButton");
            screen = phone.Until(s => Phone.Shown(s, "ContentScrollView"));
            Assert.Equal("", Rows(screen));
            Assert.Equal("", Phone.Text(screen, "PersonalBestValueLabel"));
            // The text "game-result>" matches both tags of a single result but not
            // "game-results>", so the empty root element may stay in the file.
            Assert.DoesNotContain("game-result>", File.ReadAllText(Path.Combine(phone.Documents, "gameResults.xml")));
            phone.Do("back");
            // With no dialog open, back now leaves the scores screen.
            Assert.Contains("screen: MenuActivity", phone.Show());
        }

        /// <summary>
        /// The wait requires the named page's active image and an enabled Rules button, so the page
        /// has finished switching before it is read.
        /// </summary>
        private static string HelpPage(Phone phone, string active) =>
            phone.Until(s => Phone.Shown(s, "helpScreenContentScrollView") && Phone.Shown(s, "helpScreen" + active + "ButtonActiveImageView") && !Phone.Line(s, "helpScreenRulesButton").Contains("disabled"));

        /// <summary>
        /// Lists the names after help_txt_ of each drawable in screen order, so a page reads, for
        /// example, "ext_forces_part0 ext_forces_part1".
        /// </summary>
        private static string Page(string screen) =>
            string.Join(" ", Regex.Matches(screen, "image=@drawable/help_txt_(\\w+)").Select(m => m.Groups[1].Value));

        [Fact]
        public void TheHelpButtonsShowTheirPagesWhichKeepTheirScrollPositions()
        {
            using var phone = new Phone();
            phone.Menu();
            phone.Do("tap HelpButton");
            var screen = HelpPage(phone, "Rules");
            Assert.Equal("rules_part0 rules_part1 rules_part2 rules_part3 rules_part4", Page(screen));
            phone.Do("swipe helpScreenContentScrollView 200", "tap helpScreenInternalForcesButton");
            screen = HelpPage(phone, "InternalForces");
            Assert.Equal("int_forces_part0 int_forces_part1 int_forces_part2 int_forces_part3 int_forces_part4 int_forces_part5 int_forces_part6", Page(screen));
            Assert.Contains("alpha=0", Phone.Line(screen, "helpScreenRulesButtonActiveImageView"));
            phone.Do("tap helpScreenExternalForcesButton");
            Assert.Equal("ext_forces_part0 ext_forces_part1", Page(HelpPage(phone, "ExternalForces")));
            phone.Do("tap helpScreenRulesButton");
            // Coming back to Rules restores the 200 swiped there before, even though two other
            // pages were shown in between.
            Assert.Equal("helpScreenContentScrollView ScrollView scroll=0,200", Phone.Line(HelpPage(phone, "Rules"), "helpScreenContentScrollView"));
            phone.Do("tap helpScreenRulesButton");
            Assert.Equal("helpScreenContentScrollView ScrollView", phone.Line("helpScreenContentScrollView"));
            phone.Do("back");
            Assert.NotEmpty(phone.Menu());
        }

        private static string Settings(Phone phone)
        {
            phone.Menu();
            phone.Do("tap SettingsButton");
            // The wait requires the beginner-mode title button to be enabled before the screen is
            // returned.
            return phone.Until(s => s.Contains("screen: SettingsActivity") && Phone.Shown(s, "settingsOptionsContainer") && !Phone.Line(s, "enableBeginnerModeTitleButton").Contains("disabled"));
        }

        [Fact]
        public void TheNameAndTheBeginnerModeAreSavedAndUsed()
        {
            // This phone is not in a using statement because it is disposed part way through and
            // its Home is passed to a second phone.
            var phone = new Phone();
            var screen = Settings(phone);
            Assert.Equal("Player", Phone.Text(screen, "settingsPlayerNameTextField"));
            Assert.Contains(" invisible", Phone.Line(screen, "enableBeginnerModeTickImage"));
            phone.Do("type settingsPlayerNameTextField Ada Lovelace", "tap enableBeginnerModeCheckboxButton");
            // Typing the name and ticking the checkbox are written to the files at once, with no
            // extra step to save them.
            Assert.Contains("<name>Ada Lovelace</name>", File.ReadAllText(Path.Combine(phone.Documents, "player.xml")));
            Assert.DoesNotContain(" invisible", phone.Line("enableBeginnerModeTickImage"));
            Assert.Equal("Beginner", File.ReadAllText(Path.Combine(phone.Documents, "Difficulty")).Trim());
            // The title button toggles the mode just as the checkbox does: this tap turns Beginner
            // back to Default, and the tap on the next line turns it on again.
            phone.Do("tap enableBeginnerModeTitleButton");
            Assert.Equal("Default", File.ReadAllText(Path.Combine(phone.Documents, "Difficulty")).Trim());
            phone.Do("tap enableBeginnerModeTitleButton", "back");
            phone.Dispose();

            // The second phone reads the files the first one saved, so the checks below test
            // loading as well as saving.
            phone = new Phone(phone.Home);
            screen = Settings(phone);
            Assert.Equal("Ada Lovelace", Phone.Text(screen, "settingsPlayerNameTextField"));
            Assert.DoesNotContain(" invisible", Phone.Line(screen, "enableBeginnerModeTickImage"));
            phone.Do("back");
            phone.StartGame();
            // Beginners have 40 s a question: after 4.5 s one of ten segments is dimmed.
            phone.Do("wait 4500");
            Assert.Equal(1, Phone.Dimmed(phone.Show()));
            phone.AnswerRight();
            // and 5 to 10 points an answer in the first level.
            Assert.InRange(int.Parse(Phone.Text(phone.Question("L 1/2 2/2"), "ScoreTextView").Split('/')[0]), 6, 10);
            phone.AnswerRight();
            phone.Question("L 2/2 1/2");
            phone.AnswerWrong();
            phone.GameOver();
            phone.Do("tap ScoresButton");
            screen = phone.Until(s => s.Contains("screen: ScoresActivity") && Phone.Shown(s, "ContentScrollView"));
            // The single row holds the new name and the total of both right answers, a value from
            // 11 to 20.
            Assert.Matches("^1 Ada Lovelace (1[1-9]|20)$", Rows(screen));
            phone.Dispose();
        }
    }
}
