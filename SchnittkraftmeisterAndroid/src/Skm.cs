/*
 * Implements AbstractSkm's overridable members for Android through the single Instance. Examples
 * and achievements point at asset folders, the language code comes from string resources, and the
 * bold font is loaded from assets once and then cached. Player data, game results and text files
 * live in the personal documents folder. Their readers return null when the file is missing, and
 * their writers create or overwrite it. The timer runs its action ten times spread over the time
 * limit.
 */
using Android.App;
using Android.Graphics;
using Android.OS;

using Java.Lang;

using Schnittkraftmeister.Android;

using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml;

using Path = System.IO.Path;

namespace Schnittkraftmeister.Android
{
	internal class Skm : AbstractSkm
	{
		private static Typeface _comicSansBoldTypeface;
		private IRunnable TickRunnable;
		private static Skm _instance = new Skm();
		/// <summary>
		/// new Handler() binds to the looper of the thread that first initializes Skm, because the
		/// field is set while the static Instance is built. Timer ticks run on that thread.
		/// </summary>
		private readonly Handler Handler = new Handler();
        
        private const string PlayerFile = "player.xml";
        private const string GameResultsFile = "gameResults.xml";


        public override string ExamplesPathPrefix
        {
            get { return "GameData/Examples"; }
        }

        public override string AchievementsPathPrefix
        {
            get { return "GameData/Achievements"; }
        }

        public override string LanguageCode
        {
            get { return Application.Context.Resources.GetString(Resource.String.language_code); }
        }

        public string DocumentsPath { get { return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); } }

        public static Typeface ComicSansBoldTypeface
        {
            get
            {
                if (_comicSansBoldTypeface == null)
                {
                    _comicSansBoldTypeface = Typeface.CreateFromAsset(Application.Context.Assets, "Fonts/LDFComicSansBold.ttf");
                }

                return _comicSansBoldTypeface;
            }
        }

        public static Skm Instance { get { return _instance; } }
        
        private Skm() : base() { }


        public override void StartTimer(TimeSpan timeLimit, Action timerTickAction)
        {
            TickRunnable = new Java.Lang.Runnable(timerTickAction);
            for (int i = 1; i <= 10; i++){
				// The cast applies to the product before the integer division. For a 1234 ms
				// limit, ticks fall at 123, 246, and so on, with the tenth at exactly 1234 ms.
				Handler.PostDelayed(TickRunnable, (long)(timeLimit.TotalMilliseconds * i) / 10);
            }
        }

        public override void StopTimer()
        {
            // Removes every still-pending post of the runnable stored by the latest StartTimer.
            Handler.RemoveCallbacks(TickRunnable);
        }
        

        protected override Task<XmlReader> NewGameDataReader(XmlReaderSettings settings){
            // Game data is read from the bundled assets, not from the documents folder that the
            // player and results writers use.
            return Task.FromResult(XmlReader.Create(Application.Context.Assets.Open("GameData/GameData.xml"), settings));
        }

        protected override Task<XmlReader> NewPlayerReader(XmlReaderSettings settings)
        {
            string playerFilePath = Path.Combine(DocumentsPath, PlayerFile);
            return Task.FromResult(File.Exists(playerFilePath) ? XmlReader.Create(playerFilePath, settings) : null);
        }

        protected override Task<XmlWriter> NewPlayerWriter(XmlWriterSettings settings)
        {
            return Task.FromResult(XmlWriter.Create(Path.Combine(DocumentsPath, PlayerFile), settings));
        }

        protected override Task<XmlReader> NewLocalGameResultsReader(XmlReaderSettings settings)
        {
            string gameResultsFilePath = Path.Combine(DocumentsPath, GameResultsFile);
            return Task.FromResult(File.Exists(gameResultsFilePath) ? XmlReader.Create(gameResultsFilePath, settings) : null);
        }
        
        protected override Task<XmlWriter> NewLocalGameResultsWriter(XmlWriterSettings settings)
        {
            return Task.FromResult(XmlWriter.Create(Path.Combine(DocumentsPath, GameResultsFile), settings));
        }

        protected override Task<StreamReader> NewStringReader(string file)
        {
            string filePath = Path.Combine(DocumentsPath, file);
            return Task.FromResult(File.Exists(filePath) ? new StreamReader(filePath) : null);
        }

        protected override Task<StreamWriter> NewStringWriter(string file)
        {
            return Task.FromResult(new StreamWriter(Path.Combine(DocumentsPath, file)));
        }
    }
}
