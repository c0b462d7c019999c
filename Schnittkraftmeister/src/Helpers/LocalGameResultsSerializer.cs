using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Xml;

using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Extensions;
using Schnittkraftmeister.Models;

namespace Schnittkraftmeister.Helpers
{
    /// <summary>
    /// Provides methods for serializing and deserializing a local score list.
    /// </summary>
    public static class LocalGameResultsSerializer
    {
        const String XmlGameResults = "game-results";
        const String XmlGameResult = "game-result";
        const String XmlPlayer = "player";
        const String XmlPlayerIdentifier = "identifier";
        const String XmlPlayerName = "name";
        const String XmlDateTime = "date-time";
        const String XmlPoints = "points";
        const String XmlLevelCompletedStates = "level-completed-states";
        const String XmlLevelCompletedState = "level-completed-state";

        /// <summary>
        /// Asynchronously loads a local score list from a &lt;paramref name="reader"/&gt; XML object.
        /// </summary>
        /// <param name="reader">An XmlReader that supplies the data to parse. There is no requirement whether the reader is at a start, end or any other points of the given data. It can also start parsing from a non-root node.</param>
        /// <returns>Only when you need the result of parser, <see cref="Task{TResult}.Result"/> of the returned task instance.</returns>
        public static Task<EnumerableList<GameResult>> LoadAsync(XmlReader reader)
        {
            return Task.Factory.StartNew(() => Load(reader));
        }

        /// <summary>
        /// Loads a local score list from a &lt;paramref name="reader"/&gt; XML object.
        /// </summary>
        /// <param name="reader">An XmlReader that supplies the data to parse. There is no requirement whether the reader is at a start, end or any other points of the given data. It can also start parsing from a non-root node.</param>
        /// <returns>The loaded local score list or null.</returns>
        /// <exception cref="ArgumentNullException">&lt;paramref name="reader"/&gt; == null</exception>
        public static EnumerableList<GameResult> Load(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // Element order is not enforced; each element is handled by name wherever it appears.
            try
            {
                EnumerableList<GameResult> gameResults = null;
                GameResult gameResult = null;

                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        switch (reader.Name)
                        {
                            case XmlGameResults:
                                // A "game-result" before "game-results" causes a
                                // NullReferenceException, which the XmlException handler does not
                                // catch.
                                gameResults = new EnumerableList<GameResult>();
                                break;
                            case XmlGameResult:
                                gameResult = new GameResult();
                                gameResults.Add(gameResult);
                                break;
                            case XmlPlayer:
                                gameResult.Player = new Player();
                                break;
                            case XmlPlayerIdentifier:
                                // An empty element, as written for a null identifier, has no text
                                // node; reading on would pass over the next start tag.
                                if (!reader.IsEmptyElement) reader.Read();
                                gameResult.Player.Identifier = reader.Value;
                                break;
                            case XmlPlayerName:
                                reader.Read();
                                gameResult.Player.Name = reader.Value;
                                break;
                            case XmlDateTime:
                                reader.Read();
                                // Must use the same invariant format that Store writes with.
                                gameResult.DateTime = DateTime.Parse(reader.Value, CultureInfo.InvariantCulture);
                                break;
                            case XmlPoints:
                                reader.Read();
                                gameResult.Points = Single.Parse(reader.Value, CultureInfo.InvariantCulture);
                                break;
                            case XmlLevelCompletedStates:
                                gameResult.LevelCompletedStates = new EnumerableList<LevelCompletedStates>();
                                break;
                            case XmlLevelCompletedState:
                                reader.Read();
                                gameResult.LevelCompletedStates.Add(
                                    (LevelCompletedStates)Enum.Parse(typeof(LevelCompletedStates), reader.Value)
                                    );
                                break;
                        }
                    }
                }

                return gameResults;
            }
            catch (XmlException exception)
            {
                // Malformed XML is logged and reported as null, not as an empty list.
                exception.Log();
                return null;
            }
        }

        /// <summary>
        /// Asynchronously stores a local score list into a &lt;paramref name="writer"/&gt; XML object.
        /// </summary>
        /// <param name="gameResults">The local score list.</param>
        /// <param name="writer">An XmlWriter that supplies the target XML object.</param>
        public static Task StoreAsync(EnumerableList<GameResult> gameResults, XmlWriter writer)
        {
            return Task.Factory.StartNew(() => Store(gameResults, writer));
        }

        /// <summary>
        /// Stores a local score list into a &lt;paramref name="writer"/&gt; XML object.
        /// </summary>
        /// <param name="gameResults">The local score list.</param>
        /// <param name="writer">An XmlWriter that supplies the target XML object.</param>
        /// <exception cref="ArgumentNullException">&lt;paramref name="writer"/&gt; == null</exception>
        public static void Store(EnumerableList<GameResult> gameResults, XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.WriteStartDocument();
            writer.WriteStartElement(null, XmlGameResults, null);
            // Null entries are skipped; Player and LevelCompletedStates must not be null for the
            // others.
            foreach (var gameResult in gameResults) if (gameResult != null)
            {
                writer.WriteStartElement(null, XmlGameResult, null);

                writer.WriteStartElement(null, XmlPlayer, null);

                writer.WriteStartElement(null, XmlPlayerIdentifier, null);
                writer.WriteString(gameResult.Player.Identifier);
                writer.WriteEndElement();

                writer.WriteStartElement(null, XmlPlayerName, null);
                writer.WriteString(gameResult.Player.Name);
                writer.WriteEndElement();

                writer.WriteEndElement();

                writer.WriteStartElement(null, XmlDateTime, null);
                // Invariant culture so Load can parse the value back on any locale.
                writer.WriteString(gameResult.DateTime.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();

                writer.WriteStartElement(null, XmlPoints, null);
                writer.WriteString(gameResult.Points.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();

                writer.WriteStartElement(null, XmlLevelCompletedStates, null);
                for (int i = 0; i < gameResult.LevelCompletedStates.Count; i++)
                {
                    var state = gameResult.LevelCompletedStates[i];
                    writer.WriteStartElement(null, XmlLevelCompletedState, null);
                    // The enum name is written, matching the Enum.Parse in Load.
                    writer.WriteString(state.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndDocument();
        }

        /// <summary>
        /// Recommended XML reader settings when parsing a local score list.
        /// </summary>
        public static readonly XmlReaderSettings RecommendedReaderSettings = new XmlReaderSettings()
        {
            CloseInput = true,
            DtdProcessing = DtdProcessing.Ignore,
            IgnoreComments = true,
            IgnoreProcessingInstructions = true,
            IgnoreWhitespace = true
        };
        /// <summary>
        /// Recommended XML writer settings when storing a local score list.
        /// </summary>
        public static readonly XmlWriterSettings RecommendedWriterSettings = new XmlWriterSettings()
        {
            CloseOutput = true
        };
    }
}
