/*
 * Platform-neutral base for the app's services. It caches the game data, the player, the local
 * list of game results and the difficulty, and it creates the shared view models on demand,
 * handing each one this instance. Subclasses supply the timer and the readers and writers. A null
 * reader means nothing is stored yet; the base then falls back to a new player, an empty result
 * list or the default difficulty, and writes the first two out at once. Each cache is filled on
 * first request and then served from memory. Later writes replace the whole stored player or
 * result list.
 */
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Models;
using Schnittkraftmeister.ViewModels;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml;

namespace Schnittkraftmeister
{
    public abstract class AbstractSkm
    {
        public const string InstituteWebsiteUrl = "http://schnittkraftmeister.example/";
        public const string InstituteEmailAddress = "institute@university.example";
        public const string UniversityWebsiteUrl = "http://www.university.example";
        public const string FacebookPageUrl = "https://www.facebook.com/schnittkraftmeister";
        public const string FacebookProfileUrl = "fb://profile/000000000000000";

        /// <summary>
        /// Holds data parsed for one difficulty; GetGameDataAsync parses again when the current
        /// difficulty differs from the one stored in it.
        /// </summary>
        private GameData GameData;
        protected Player Player;
        private EnumerableList<GameResult> LocalGameResults;
        /// <summary>
        /// Static, so every instance shares the cached difficulty; it stays null until first loaded
        /// or set.
        /// </summary>
        private static Difficulties? Difficulty;
        public abstract string LanguageCode { get; }
        private const string DifficultySettingKey = "Difficulty";

        public abstract void StartTimer(TimeSpan timeLimit, Action timerTickAction);

        public abstract void StopTimer();

        public abstract string ExamplesPathPrefix { get; }

        public abstract string AchievementsPathPrefix { get; }

        protected abstract Task<XmlReader> NewGameDataReader(XmlReaderSettings settings);

        protected abstract Task<XmlReader> NewPlayerReader(XmlReaderSettings settings);

        protected abstract Task<XmlWriter> NewPlayerWriter(XmlWriterSettings settings);

        protected abstract Task<XmlReader> NewLocalGameResultsReader(XmlReaderSettings settings);

        protected abstract Task<XmlWriter> NewLocalGameResultsWriter(XmlWriterSettings settings);

        protected abstract Task<StreamReader> NewStringReader(string file);

        protected abstract Task<StreamWriter> NewStringWriter(string file);

        /// <summary>
        /// Serves the cached data only when it was parsed for the current difficulty; otherwise it
        /// reads and parses the data again. If the subclass returns no reader, the parse is skipped
        /// and the field is returned as it stands.
        /// </summary>
        public async Task<GameData> GetGameDataAsync()
        {
            var difficulty = await GetDifficultyAsync();
            if (GameData != null && GameData.Difficulty == difficulty)
            {
                return GameData;
            }
            using (var reader = await NewGameDataReader(GameDataParser.RequiredReaderSettings))
            {
                if (reader != null)
                {
                    GameData = await GameDataParser.ParseAsync(reader, difficulty);
                }
                return GameData;
            }
        }

        /// <summary>
        /// Loads the player once and keeps it in memory. When nothing is stored, it creates one
        /// from a fresh GUID string and the default name looked up by LanguageCode, and writes it
        /// out so later starts load that same player.
        /// </summary>
        public virtual async Task<Player> GetPlayerAsync()
        {
            if (Player != null)
            {
                return Player;
            }
            using (var reader = await NewPlayerReader(PlayerSerializer.RecommendedReaderSettings))
            {
                if (reader != null)
                {
                    Player = await PlayerSerializer.LoadAsync(reader);
                }
            }
            if (Player == null)
            {
                Player = new Player(Guid.NewGuid().ToString(), Player.DefaultName[LanguageCode]);
                using (var writer = await NewPlayerWriter(PlayerSerializer.RecommendedWriterSettings))
                {
                    await PlayerSerializer.StoreAsync(Player, writer);
                }
            }
            return Player;
        }

        public async Task SetPlayerAsync(Player player)
        {
            // Compares references, so passing the cached instance again writes nothing, even if
            // its fields have changed.
            if (Player != player)
            {
                Player = player;
                using (var writer = await NewPlayerWriter(PlayerSerializer.RecommendedWriterSettings))
                {
                    await PlayerSerializer.StoreAsync(player, writer);
                }
            }
        }

        /// <summary>
        /// Loads the stored history first if it isn't cached, so the new result is appended to that
        /// history instead of replacing it. The whole list is then rewritten on every report.
        /// </summary>
        public virtual async Task ReportGameResultAsync(GameResult gameResult)
        {
            if (LocalGameResults == null)
            {
                using (var reader = await NewLocalGameResultsReader(LocalGameResultsSerializer.RecommendedReaderSettings))
                {
                    if (reader != null)
                    {
                        LocalGameResults = await LocalGameResultsSerializer.LoadAsync(reader);
                    }
                }
            }
            if (LocalGameResults == null)
            {
                LocalGameResults = new EnumerableList<GameResult>(1);
            }
            LocalGameResults.Add(gameResult);
            using (var writer = await NewLocalGameResultsWriter(LocalGameResultsSerializer.RecommendedWriterSettings))
            {
                await LocalGameResultsSerializer.StoreAsync(LocalGameResults, writer);
            }
        }

        public virtual async Task ClearGameResultsAsync()
        {
            // Replacing the cache with an empty list and writing it overwrites what is stored. A
            // later GetGameResultsAsync then returns the empty list from memory without reading.
            LocalGameResults = new EnumerableList<GameResult>(0);

            using (var writer = await NewLocalGameResultsWriter(LocalGameResultsSerializer.RecommendedWriterSettings))
            {
                await LocalGameResultsSerializer.StoreAsync(LocalGameResults, writer);
            }
        }

        public virtual async Task<EnumerableList<GameResult>> GetGameResultsAsync()
        {
            if (LocalGameResults != null)
            {
                return LocalGameResults;
            }
            using (var reader = await NewLocalGameResultsReader(LocalGameResultsSerializer.RecommendedReaderSettings))
            {
                if (reader != null)
                {
                    LocalGameResults = await LocalGameResultsSerializer.LoadAsync(reader);
                }
            }
            // When nothing is stored, an empty list is cached and written, so the next start reads
            // a list instead of finding none.
            if (LocalGameResults == null)
            {
                LocalGameResults = new EnumerableList<GameResult>(new GameResult[0]);
                using (var writer = await NewLocalGameResultsWriter(LocalGameResultsSerializer.RecommendedWriterSettings))
                {
                    await LocalGameResultsSerializer.StoreAsync(LocalGameResults, writer);
                }
            }
            return LocalGameResults;
        }

        public async Task SetDifficultyAsync(Difficulties difficulty)
        {
            // Writes the setting before updating the cache, so if the write throws, the cached
            // difficulty stays as it was.
            await StoreStringSettingAsync(DifficultySettingKey, difficulty.ToString());
            Difficulty = difficulty;
        }

        public async Task<Difficulties> GetDifficultyAsync()
        {
            if (!Difficulty.HasValue)
            {
                var value = await LoadStringSettingAsync(DifficultySettingKey);
                Difficulties difficulty;
                // A missing setting (null) or an unknown name fails TryParse and falls back to
                // default(Difficulties). The fallback is cached but not written.
                Difficulty = Enum.TryParse(value, out difficulty) ? difficulty : default(Difficulties);
            }
            return Difficulty.Value;
        }

        public async Task<string> LoadStringSettingAsync(string key)
        {
            using (var reader = await NewStringReader(key))
            {
                // Only the first line is read; without a reader the result is null.
                return reader != null ? await reader.ReadLineAsync() : null;
            }
        }

        public async Task StoreStringSettingAsync(string key, string value)
        {
            using (var writer = await NewStringWriter(key))
            {
                await writer.WriteLineAsync(value);
            }
        }

        public async Task<bool> LoadBoolSettingAsync(string key, bool defaultValue)
        {
            bool value;
            // bool.TryParse ignores case, so the "True"/"False" text written by
            // StoreBoolSettingAsync round-trips. Null or any other text yields defaultValue.
            return bool.TryParse(await LoadStringSettingAsync(key), out value) ? value : defaultValue;
        }

        public Task StoreBoolSettingAsync(string key, bool value)
        {
            return StoreStringSettingAsync(key, value.ToString());
        }

        /// <summary>
        /// Each view model below is created on first access and kept for the life of this instance,
        /// which it receives as its source of data and settings.
        /// </summary>
        private SharedMenuViewModel _menuViewModel;
        public SharedMenuViewModel MenuViewModel
        {
            get
            {
                if (_menuViewModel == null)
                {
                    _menuViewModel = new SharedMenuViewModel(this);
                }
                return _menuViewModel;
            }
        }

        private SharedGameViewModel _gameViewModel;
        public SharedGameViewModel GameViewModel
        {
            get
            {
                if (_gameViewModel == null)
                {
                    _gameViewModel = new SharedGameViewModel(this);
                }
                return _gameViewModel;
            }
        }

        /// <summary>
        /// A protected field with a virtual property lets a subclass build or replace its own
        /// scores view model; the settings view model below works the same way.
        /// </summary>
        protected SharedScoresViewModel _scoresViewModel;
        public virtual SharedScoresViewModel ScoresViewModel
        {
            get
            {
                if (_scoresViewModel == null)
                {
                    _scoresViewModel = new SharedScoresViewModel(this);
                }
                return _scoresViewModel;
            }
        }

        private SharedHelpViewModel _helpViewModel;
        public SharedHelpViewModel HelpViewModel
        {
            get
            {
                if (_helpViewModel == null)
                {
                    _helpViewModel = new SharedHelpViewModel(this);
                }
                return _helpViewModel;
            }
        }

        protected SharedSettingsViewModel _settingsViewModel;
        public virtual SharedSettingsViewModel SettingsViewModel
        {
            get
            {
                if (_settingsViewModel == null)
                {
                    _settingsViewModel = new SharedSettingsViewModel(this);
                }
                return _settingsViewModel;
            }
        }
    }
}
