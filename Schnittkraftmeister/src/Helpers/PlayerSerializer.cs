using System;
using System.Threading.Tasks;
using System.Xml;

using Schnittkraftmeister.Extensions;
using Schnittkraftmeister.Models;

namespace Schnittkraftmeister.Helpers
{
    /// <summary>
    /// Provides methods for serializing and deserializing a player.
    /// </summary>
    public static class PlayerSerializer
    {
        const String XmlIdentifier = "identifier";
        const String XmlPlayer = "player";
        const String XmlName = "name";

        /// <summary>
        /// Asynchronously loads a player from a &lt;paramref name="reader"/&gt; XML object.
        /// </summary>
        /// <param name="reader">An XmlReader that supplies the data to parse. There is no requirement whether the reader is at a start, end or any other points of the given data. It can also start parsing from a non-root node.</param>
        /// <returns>Only when you need the result of parser, <see cref="Task{TResult}.Result"/> of the returned task instance.</returns>
        public static Task<Player> LoadAsync(XmlReader reader)
        {
            return Task.Factory.StartNew(() => Load(reader));
        }

        /// <summary>
        /// Loads a player from a &lt;paramref name="reader"/&gt; XML object.
        /// </summary>
        /// <param name="reader">An XmlReader that supplies the data to parse. There is no requirement whether the reader is at a start, end or any other points of the given data. It can also start parsing from a non-root node.</param>
        /// <returns>The loaded player or null.</returns>
        /// <exception cref="ArgumentNullException">&lt;paramref name="reader"/&gt; == null</exception>
        public static Player Load(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            try
            {
                // Stays null if no "player" element is found.
                Player player = null;

                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        switch (reader.Name)
                        {
                            case XmlPlayer:
                                player = new Player();
                                break;
                            case XmlIdentifier:
                                // An empty element, as written for a null identifier, has no text
                                // node; reading on would pass over the next start tag.
                                if (!reader.IsEmptyElement) reader.Read();
                                // A "identifier" or "name" before "player" throws
                                // NullReferenceException, which is not caught here.
                                player.Identifier = reader.Value;
                                break;
                            case XmlName:
                                reader.Read();
                                player.Name = reader.Value;
                                break;
                        }
                    }
                }

                return player;
            }
            catch (XmlException exception)
            {
                // Malformed XML is logged and yields null, like the score list loader.
                exception.Log();
                return null;
            }
        }

        /// <summary>
        /// Asynchronously stores a player into a &lt;paramref name="writer"/&gt; XML object.
        /// </summary>
        /// <param name="player">The player to store.</param>
        /// <param name="writer">An XmlWriter that supplies the target XML object.</param>
        public static Task StoreAsync(Player player, XmlWriter writer)
        {
            return Task.Factory.StartNew(() => Store(player, writer));
        }

        /// <summary>
        /// Stores a player into a &lt;paramref name="writer"/&gt; XML object.
        /// </summary>
        /// <param name="player">The player to store.</param>
        /// <param name="writer">An XmlWriter that supplies the target XML object.</param>
        /// <exception cref="ArgumentNullException">&lt;paramref name="writer"/&gt; == null</exception>
        public static void Store(Player player, XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.WriteStartDocument();
            writer.WriteStartElement(null, XmlPlayer, null);

            writer.WriteStartElement(null, XmlIdentifier, null);
            // player must not be null; only writer is checked.
            writer.WriteString(player.Identifier);
            writer.WriteEndElement();

            writer.WriteStartElement(null, XmlName, null);
            writer.WriteString(player.Name);
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Recommended XML reader settings when parsing the player.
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
        /// Recommended XML writer settings when storing the player.
        /// </summary>
        public static readonly XmlWriterSettings RecommendedWriterSettings = new XmlWriterSettings()
        {
            CloseOutput = true
        };
    }
}
