/*
 * Tests of the game data parser and of the XML serializers for players and game results. Game data
 * XML comes from TestData builders and is parsed for a chosen difficulty. The serializers write
 * through an XmlWriter into a StringBuilder and read back through an XmlReader with
 * PlayerSerializer.RecommendedReaderSettings. Malformed input must give null from the loaders,
 * while bad game data must throw.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Models;
using Xunit;

namespace Schnittkraftmeister.Tests
{
    public class ParserAndSerializerTests
    {
        [Fact]
        public void GameDataParserReadsExamplesWithAndWithoutPathAndCorrections()
        {
            // Example "a" carries a path and corrections, while example "b" has neither, so both
            // forms are read.
            var data = TestData.Parse(TestData.File(TestData.Level(1, TestData.Example("a", path: true, corrections: true), TestData.Example("b"))));
            var level = Assert.Single(data.Levels);
            var withAll = level.Examples[0];
            Assert.Equal("a", withAll.Path);
            Assert.Equal("a-answer.png", withAll.Answer);
            Assert.Equal(3, withAll.Options.Count);
            // Corrections are a list of per-language lookups: "de" has its own text, the suffixed
            // name.
            Assert.Equal("a-correction2.png-de", withAll.Corrections[2]["de"]);
            // A language without an entry reads the first language, English.
            Assert.Equal("a-correction2.png", withAll.Corrections[2]["fr"]);
            Assert.Null(level.Examples[1].Path);
            Assert.Null(level.Examples[1].Corrections);
            Assert.Equal(ExampleTypes.TensionForces, withAll.Type);
            Assert.Equal("all-quickly-thumb.png", data.AllLevelsCompletedQuicklyAchievement.Thumbnail);
        }

        [Fact]
        public void GameDataParserTakesTheValuesOfTheDifficulty()
        {
            var xml = TestData.File(TestData.Level(1, TestData.Example("a")));
            var normal = TestData.Parse(xml).Levels[0];
            var beginner = TestData.Parse(xml, Difficulties.Beginner).Levels[0];
            // Normal difficulty reads 10 and 20 points with 30 seconds; Beginner reads 5 and 8
            // with 60 seconds and a 10-second quick limit.
            Assert.Equal((10, 20, 30), (normal.MinPoints, normal.MaxPoints, (int)normal.TotalTimeLimit.TotalSeconds));
            Assert.Equal((5, 8, 60), (beginner.MinPoints, beginner.MaxPoints, (int)beginner.TotalTimeLimit.TotalSeconds));
            Assert.Equal(TimeSpan.FromSeconds(10), beginner.QuicklyTimeLimit);
        }

        [Fact]
        public void GameDataParserRejectsShortLevelsAndMisplacedElements()
        {
            // A level built with 2 as its first argument but given only one example is rejected as
            // too short.
            Assert.Throws<InvalidDataException>(() => TestData.Parse(TestData.File(TestData.Level(2, TestData.Example("a")))));
            // Renaming the min-points tag to max-points puts an element where another is expected,
            // which the parser must refuse.
            var misplaced = TestData.File(TestData.Level(1, TestData.Example("a"))).Replace("<min-points>", "<max-points>");
            Assert.ThrowsAny<Exception>(() => TestData.Parse(misplaced));
        }

        private static string Store(Action<XmlWriter> store)
        {
            var text = new StringBuilder();
            // Disposing the writer flushes the XML into the builder before it is read.
            using (var writer = XmlWriter.Create(text))
            {
                store(writer);
            }
            return text.ToString();
        }

        private static XmlReader Reader(string xml) => XmlReader.Create(new StringReader(xml), PlayerSerializer.RecommendedReaderSettings);

        [Fact]
        public void SerializersRoundTripAndGiveNullForMalformedXml()
        {
            var player = PlayerSerializer.Load(Reader(Store(w => PlayerSerializer.Store(new Player("id-1", "Ada"), w))));
            Assert.Equal(("id-1", "Ada"), (player.Identifier, player.Name));

            var results = new EnumerableList<GameResult>
            {
                new GameResult { Player = player, DateTime = new DateTime(2026, 1, 2, 3, 4, 5), Points = 42.5f,
                    LevelCompletedStates = new EnumerableList<LevelCompletedStates> { LevelCompletedStates.CompletedQuickly, LevelCompletedStates.NotCompleted } }
            };
            var loaded = LocalGameResultsSerializer.Load(Reader(Store(w => LocalGameResultsSerializer.Store(results, w))));
            var result = Assert.Single(loaded);
            Assert.Equal(("id-1", "Ada", 42.5f, new DateTime(2026, 1, 2, 3, 4, 5)), (result.Player.Identifier, result.Player.Name, result.Points, result.DateTime));
            Assert.Equal(results[0].LevelCompletedStates, result.LevelCompletedStates);

            // Truncated documents give null from the loaders instead of throwing.
            Assert.Null(PlayerSerializer.Load(Reader("<player><identifier>x</identifier>")));
            Assert.Null(LocalGameResultsSerializer.Load(Reader("<game-results><game-result>")));
        }
    }
}
