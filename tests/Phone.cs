using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

namespace Schnittkraftmeister.Tests
{
    [CollectionDefinition("device", DisableParallelization = true)]
    public class DeviceCollection
    {
    }

    /// <summary>
    /// The app started on the stand-in device, as the example starts it, with its own home folder.
    /// Each start loads the app afresh, so no state of an earlier start is left but its files.
    /// </summary>
    sealed class Phone : IDisposable
    {
        private sealed class AppLoadContext : AssemblyLoadContext
        {
            private readonly string Directory;

            public AppLoadContext(string directory)
            {
                Directory = directory;
            }

            protected override Assembly Load(AssemblyName name) =>
                name.Name.StartsWith("Schnittkraftmeister") ? LoadFromAssemblyPath(Path.Combine(Directory, name.Name + ".dll")) : null;
        }

        public string Home { get; }
        public global::Android.Device Device { get; }

        /// <param name="home">The home folder of an earlier start, or null for a new one.</param>
        /// <param name="appDirectory">Where the app is installed, by default beside the tests.</param>
        public Phone(string home = null, string appDirectory = null)
        {
            Home = home ?? Directory.CreateTempSubdirectory("skm").FullName;
            Environment.SetEnvironmentVariable("HOME", Home);
            appDirectory = appDirectory ?? AppContext.BaseDirectory;
            Device = new global::Android.Device(new AppLoadContext(appDirectory).LoadFromAssemblyPath(Path.Combine(appDirectory, "SchnittkraftmeisterAndroid.dll")), TextWriter.Null);
            Device.Start();
        }

        public string Documents => Path.Combine(Home, "Documents");

        /// <summary>
        /// Carries out the commands and returns what they printed.
        /// </summary>
        public string Do(params string[] commands) => string.Concat(commands.Select(Device.Execute));

        public string Show() => Do("show");

        /// <summary>
        /// Waits until the menu has come in.
        /// </summary>
        public string Menu() => Until(s => s.Contains("screen: MenuActivity") && !Line(s, "CreditsButton").Contains("disabled"));

        /// <summary>
        /// Shows the screen until it satisfies the condition.
        /// </summary>
        public string Until(Func<string, bool> condition, int timeoutMillis = 20000)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var screen = Show();
            while (!condition(screen))
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMillis, "The screen never got there:\n" + screen);
                screen = Show();
            }
            return screen;
        }

        /// <summary>
        /// The line of the shown screen that describes the view with the id.
        /// </summary>
        public string Line(string id) => Line(Show(), id);

        public static string Line(string screen, string id) =>
            Regex.Match(screen, @"^ *" + id + @" \w+.*$", RegexOptions.Multiline).Value.Trim();

        /// <summary>
        /// Whether the view is on screen, fully opaque.
        /// </summary>
        public static bool Shown(string screen, string id) =>
            Line(screen, id) is var line && line != "" && !line.Contains(" alpha=") && !line.Contains(" gone") && !line.Contains(" invisible");

        public static string Text(string screen, string id) => Regex.Match(Line(screen, id), "\"(.*)\"").Groups[1].Value;

        public static string Image(string screen, string id) => Regex.Match(Line(screen, id), "image=(\\S*)").Groups[1].Value;

        public static readonly string[] Slots = { "First", "Second", "Third" };

        public static int AnswerSlot(string screen) =>
            Array.FindIndex(Slots, slot => Image(screen, slot + "OptionImageView").EndsWith("-answer.png"));

        public static int Dimmed(string screen) => Regex.Matches(screen, @"^ *View alpha=0\.5$", RegexOptions.Multiline).Count;

        /// <summary>
        /// Waits for the question with the progress text to be on screen.
        /// </summary>
        public string Question(string progress) =>
            Until(s => Text(s, "ProgressTextView") == progress && Shown(s, "OptionsScrollView") && Shown(s, "DesignationImageView") && Line(s, "StatusLayout") == "StatusLayout LinearLayout");

        public string StartGame()
        {
            Menu();
            Do("tap GameButton");
            return Question("L 1/2 1/2");
        }

        /// <summary>
        /// Taps the correction image of the slot: the first tap scrolls an option that isn't
        /// centred to the middle, a tap on the centred one picks it.
        /// </summary>
        private string Pick(string screen, int slot)
        {
            var scroll = Regex.Match(Line(screen, "OptionsScrollView"), "scroll=(\\d+)");
            var centred = scroll.Success ? int.Parse(scroll.Groups[1].Value) / 400 : 0;
            var tap = "tap " + Slots[slot] + "CorrectionImageView";
            return centred == slot ? Do(tap) : Do(tap, tap);
        }

        public string AnswerRight()
        {
            var screen = Show();
            return Pick(screen, AnswerSlot(screen));
        }

        public string AnswerWrong()
        {
            var screen = Show();
            return Pick(screen, (AnswerSlot(screen) + 1) % 3);
        }

        /// <summary>
        /// Waits for the game-over heading (in its unnamed parent) with the restart and scores buttons.
        /// </summary>
        public string GameOver() => Until(s => Shown(s, "RestartButton") && Shown(s, "ScoresButton") && Regex.IsMatch(s, "^ *FrameLayout$", RegexOptions.Multiline));

        public void Dispose() => Device.End(null);
    }
}
