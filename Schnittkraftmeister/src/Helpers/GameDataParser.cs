/*
 * Builds a GameData object for one difficulty from the game's XML by walking an XmlReader strictly
 * forward, one expected node at a time. Parse reads the declaration and the root element, then
 * hands the reader to ParseLevels, which calls ParseExamples, ParseAchievement and the small value
 * parsers. Each helper is entered with the reader on its element's start tag and returns with it
 * on an end tag, so the caller's next Read lands on the following sibling. Element order is fixed,
 * and any node whose type or name differs from what is expected makes the XmlReader extensions
 * throw. Whitespace or comment nodes would break this sequence, which is why
 * RequiredReaderSettings ignores them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Xml;

using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Extensions;
using Schnittkraftmeister.Models;

namespace Schnittkraftmeister.Helpers
{
    /// <summary>
    /// Provides methods to parse XML data on game data,
    /// i.e. levels, examples, scores etc.
    /// </summary>
    public static class GameDataParser
    {
        /// <summary>
        /// Asynchronously parses game data from &lt;paramref name="reader"/&gt;
        /// (i.e. from a xml resource file) at the specified &lt;paramref name="difficulty"/&gt; level.
        /// </summary>
        /// <param name="reader">An XmlReader that supplies the data to parse. There is no requirement whether the reader is at a start, end or any other points of the given data. It can also start parsing from a non-root node.</param>
        /// <param name="difficulty">The difficulty level to parse the data for.</param>
        /// <returns>Only when you need the result of parser, <see cref="Task{TResult}.Result"/> of the returned task instance.</returns>
        public static Task<GameData> ParseAsync(XmlReader reader, Difficulties difficulty)
        {
            // StartNew schedules Parse as a task, so parse exceptions fault the returned task
            // instead of being thrown here; the reader must not be used elsewhere until the task
            // completes.
            return Task.Factory.StartNew(() => Parse(reader, difficulty));
        }

        /// <summary>
        /// Parses game data from &lt;paramref name="reader"/&gt; (i.e. from a xml resource file) at the specified &lt;paramref name="difficulty"/&gt; level.
        /// </summary>
        /// <param name="reader">An XmlReader that supplies the data to parse. There is no requirement whether the reader is at a start, end or any other points of the given data. It can also start parsing from a non-root node.</param>
        /// <param name="difficulty">The difficulty level to parse the data for.</param>
        /// <returns>Returns the parsed <see cref="GameData"/> instance for &lt;paramref name="difficulty"/&gt;.</returns>
        /// <exception cref="ArgumentNullException">&lt;paramref name="reader"/&gt; == null</exception>
        public static GameData Parse(XmlReader reader, Difficulties difficulty)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            var data = new GameData(difficulty);

            // The first node read must be the XML declaration and the next must be the root
            // element, so the reader has to sit before the declaration when Parse is called.
            reader.Read(XmlNodeType.XmlDeclaration);
            reader.Read("schnittkraftmeister");

            reader.Read("levels");
            // ParseLevels leaves the reader on the closing levels tag, so the following Read
            // reaches the first achievement element after it.
            data.Levels = new ReadOnlyCollection<Level>(ParseLevels(reader, difficulty));

            reader.Read("all-levels-completed-achievement");
            data.AllLevelsCompletedAchievement = ParseAchievement(reader);

            reader.Read("all-levels-completed-quickly-achievement");
            data.AllLevelsCompletedQuicklyAchievement = ParseAchievement(reader);

            return data;
        }

        #region Parser Methods

        static int ParseInt(XmlReader reader)
        {
            // The value element must contain a text node; an empty element like <length/> makes
            // this Read throw. The invariant culture keeps number parsing independent of the
            // device locale.
            reader.Read(XmlNodeType.Text);
            var parsed = Int32.Parse(reader.Value, CultureInfo.InvariantCulture);
            reader.Read(XmlNodeType.EndElement);

            return parsed;
        }

        static float ParseFloat(XmlReader reader)
        {
            reader.Read(XmlNodeType.Text);
            // With the invariant culture a value such as "2.5" parses as two and a half on every
            // device.
            var parsed = Single.Parse(reader.Value, CultureInfo.InvariantCulture);
            reader.Read(XmlNodeType.EndElement);

            return parsed;
        }

        static String ParseString(XmlReader reader)
        {
            reader.Read(XmlNodeType.Text);
            var parsed = reader.Value;
            reader.Read(XmlNodeType.EndElement);

            return parsed;
        }

        static InternationalizedValue<String> ParseInternationalizedString(XmlReader reader)
        {
            // Stays null until the first child is seen; because the first child must be "en", the
            // instance is always created with "en" as its first name.
            InternationalizedValue<String> values = null;
            reader.Read("en");

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                if (values == null)
                {
                    values = new InternationalizedValue<String>(reader.Name);
                }
                values[reader.Name] = ParseString(reader);
                // No name check here, since the next node is either another language element or
                // the container's closing tag that ends the loop. For
                // <name><en>A</en><de>B</de></name> the loop stores en=A and de=B and exits on
                // </name>.
                reader.Read((String[])null);
            }

            return values;
        }

        static int ParseDifficultyDependendInt(XmlReader reader, Difficulties difficulty)
        {
            reader.Read("default");
            var normal = ParseInt(reader);

            reader.Read("beginner");
            var beginner = ParseInt(reader);

            // The default and beginner children must appear in this order, followed directly by
            // the container's end tag.
            reader.Read(XmlNodeType.EndElement);

            // Only Beginner selects the beginner value; every other difficulty uses the default.
            // With default 10 and beginner 5, Beginner yields 5 and any other difficulty yields
            // 10.
            return difficulty == Difficulties.Beginner ? beginner : normal;
        }

        static IList<Level> ParseLevels(XmlReader reader, Difficulties difficulty)
        {
            var levels = new List<Level>();
            var currentLevel = new Level();

            // At least one level is required; an empty levels element fails this Read.
            reader.Read("level");
            do
            {
                reader.Read("name");
                currentLevel.Name = ParseInternationalizedString(reader);

                reader.Read("length");
                currentLevel.Length = ParseInt(reader);

                reader.Read("min-points");
                currentLevel.MinPoints = ParseDifficultyDependendInt(reader, difficulty);

                reader.Read("max-points");
                currentLevel.MaxPoints = ParseDifficultyDependendInt(reader, difficulty);

                reader.Read("total-time-limit");
                // Both time limits are given in seconds, but only the total limit depends on
                // difficulty.
                currentLevel.TotalTimeLimit = TimeSpan.FromSeconds(ParseDifficultyDependendInt(reader, difficulty));

                reader.Read("quickly-time-limit");
                currentLevel.QuicklyTimeLimit = TimeSpan.FromSeconds(ParseInt(reader));

                reader.Read("examples");
                currentLevel.Examples = ParseExamples(reader);
                // A level needs at least Length examples; for example, Length 5 with 4 examples
                // throws InvalidDataException.
                if (currentLevel.Examples.Count < currentLevel.Length)
                {
                    throw new InvalidDataException("level.Length > level.Examples.Count");
                }

                reader.Read("completed-achievement");
                currentLevel.CompletedAchievement = ParseAchievement(reader);

                reader.Read("completed-quickly-achievement");
                currentLevel.CompletedQuicklyAchievement = ParseAchievement(reader);

                reader.Read(XmlNodeType.EndElement, "level");
                levels.Add(currentLevel);
                currentLevel = new Level();

                // The next node is either another level's start tag or the closing levels tag; the
                // loop ends on the latter, leaving the reader there for Parse.
                reader.Read("level", "levels");
            }
            while (reader.Name != "levels");

            return levels;
        }

        static Achievement ParseAchievement(XmlReader reader)
        {
            var achievement = new Achievement();

            reader.Read("degree");
            achievement.Degree = ParseInternationalizedString(reader);

            reader.Read("description");
            achievement.Description = ParseInternationalizedString(reader);

            reader.Read("picture");
            achievement.Picture = ParseString(reader);

            reader.Read("thumbnail");
            achievement.Thumbnail = ParseString(reader);

            // The end tag of the surrounding element is not checked by name, so this method serves
            // every achievement element Parse and ParseLevels read.
            reader.Read(XmlNodeType.EndElement);

            return achievement;
        }

        static EnumerableList<Example> ParseExamples(XmlReader reader)
        {
            var examples = new EnumerableList<Example>();
            var currentExample = new Example();

            reader.Read("example");
            do
            {
                reader.Read("type");
                currentExample.Type = ParseExampleType(reader);

                // The path element is optional; when designation follows directly, Path stays at
                // its default value.
                reader.Read("path", "designation");
                if (reader.Name == "path")
                {
                    currentExample.Path = ParseString(reader);
                    reader.Read("designation");
                }
                currentExample.Designation = ParseString(reader);

                reader.Read("answer");
                currentExample.Answer = ParseString(reader);

                reader.Read("options");
                currentExample.Options = ParseExampleOptions(reader);

                // After the options element, the next node is either the optional corrections
                // element or the example's own end tag, and both names pass this check.
                reader.Read("corrections", "example");
                if (reader.Name == "corrections")
                {
                    currentExample.Corrections = ParseExampleAnswerOptionCorrections(reader);
                    reader.Read(XmlNodeType.EndElement, "example");
                }

                examples.Add(currentExample);
                currentExample = new Example();

                // Loops until the closing examples tag is read, leaving the reader there for
                // ParseLevels.
                reader.Read("example", "examples");
            }
            while (reader.Name != "examples");

            return examples;
        }

        static ExampleTypes ParseExampleType(XmlReader reader)
        {
            reader.Read(XmlNodeType.Text);
            // "M" and "N" map to their types; any other text, including unexpected values, becomes
            // ShearForces.
            var result = reader.Value == "M" ? ExampleTypes.BendingMoments :
                             (reader.Value == "N" ? ExampleTypes.TensionForces : ExampleTypes.ShearForces);
            reader.Read(XmlNodeType.EndElement);
            return result;
        }

        static EnumerableList<string> ParseExampleOptions(XmlReader reader)
        {
            var options = new EnumerableList<string>();

            // At least one option is required; later ones are read until the closing options tag
            // appears.
            reader.Read("option");
            options.Add(ParseString(reader));
            reader.Read("option", "options");

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                options.Add(ParseString(reader));
                reader.Read("option", "options");
            }

            return options;
        }

        static EnumerableList<InternationalizedValue<String>> ParseExampleAnswerOptionCorrections(XmlReader reader)
        {
            var corrections = new EnumerableList<InternationalizedValue<String>>();

            // Unlike options, zero corrections are allowed; each correction is parsed as an
            // internationalized string whose first child must be "en".
            reader.Read("correction", "corrections");
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                corrections.Add(ParseInternationalizedString(reader));
                reader.Read("correction", "corrections");
            }
            return corrections;
        }

        #endregion

        /// <summary>
        /// Recommended XML reader settings when parsing game data.
        /// </summary>
        public static XmlReaderSettings RequiredReaderSettings = new XmlReaderSettings()
        {
            CloseInput = true,
            DtdProcessing = DtdProcessing.Ignore,
            IgnoreComments = true,
            IgnoreProcessingInstructions = true,
            IgnoreWhitespace = true
        };
    }
}
