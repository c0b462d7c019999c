/*
 * Tests of the main menu, each starting its own Phone in a using block and waiting until the menu
 * has come in. They check the buttons, the credits notepad toggle, the intents that the link
 * buttons print, and how back behaves. The shared "device" collection keeps them from running
 * alongside the other device tests.
 */
using Xunit;

namespace Schnittkraftmeister.Tests
{
    [Collection("device")]
    public class MenuTests
    {
        [Fact]
        public void TheMenuSlidesInWithItsButtonsEnabled()
        {
            using var phone = new Phone();
            var screen = phone.Menu();
            // The dump echoes the show command before the screen name.
            Assert.StartsWith("> show\nscreen: MenuActivity", screen);
            foreach (var button in new[] { "GameButton", "ScoresButton", "HelpButton", "SettingsButton", "LikeButton", "CreditsButton", "ContactButton" })
            {
                Assert.Matches("^" + button + " Button$", Phone.Line(screen, button));
            }
            Assert.Equal("ScreenHeading ImageView image=@drawable/menu_hdg_schnittkraftmeister", Phone.Line(screen, "ScreenHeading"));
        }

        [Fact]
        public void TheCreditsButtonHidesAndShowsTheNotepad()
        {
            using var phone = new Phone();
            phone.Menu();
            phone.Do("tap CreditsButton");
            // The first credits tap moves the notepad away by a translation; the second tap
            // removes the translation again.
            Assert.Equal("NotepadLayout FrameLayout translation=-640,-544", phone.Line("NotepadLayout"));
            phone.Do("tap CreditsButton");
            Assert.Equal("NotepadLayout FrameLayout", phone.Line("NotepadLayout"));
        }

        [Fact]
        public void TheLikeContactAndWebsiteButtonsPrintTheirIntents()
        {
            using var phone = new Phone();
            phone.Menu();
            Assert.Contains("intent: action=android.intent.action.VIEW data=https://www.facebook.com/schnittkraftmeister", phone.Do("tap LikeButton"));
            // The contact button is tapped after credits opens, and its printed chooser intent
            // wraps a mailto SENDTO intent.
            Assert.Contains("intent: action=android.intent.action.CHOOSER android.intent.extra.TITLE=\"Email ..\" for { action=android.intent.action.SENDTO data=mailto:support@institute.example",
                phone.Do("tap CreditsButton", "tap ContactButton"));
            Assert.Contains("data=http://institute.example/", phone.Do("tap InstituteButton"));
            Assert.Contains("data=http://www.university.example", phone.Do("tap UniversityButton"));
            Assert.Contains("data=https://www.facebook.com/schnittkraftmeister", phone.Do("tap CreditsLikeButton"));
        }

        [Fact]
        public void BackBringsTheNotepadBackThenClosesTheApp()
        {
            using var phone = new Phone();
            phone.Menu();
            // Back while the notepad is moved away brings it back without closing the app; only
            // the next back closes it.
            phone.Do("tap CreditsButton", "back");
            Assert.Equal("NotepadLayout FrameLayout", phone.Line("NotepadLayout"));
            Assert.False(phone.Device.Ended);
            Assert.Contains("app closed", phone.Do("back"));
            Assert.True(phone.Device.Ended);
        }
    }
}
