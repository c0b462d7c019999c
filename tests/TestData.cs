/*
 * Builds game-data XML strings from small pieces that nest inside each other: Text makes a string
 * in two languages, Achievement and Example are built from Text, Level holds examples and
 * achievements, and File holds levels. Parse runs the result through GameDataParser with the
 * parser's own reader settings, and AnswerRight lets a test answer a Game correctly.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Models;

namespace Schnittkraftmeister.Tests
{
    /// <summary>
    /// Game data in the form GameDataParser reads, made small for the rule tests.
    /// </summary>
    static class TestData
    {
        /// <summary>
        /// Every text is given in both languages, and the German copy gets a "-de" suffix, so
        /// Text("level") is &lt;en&gt;level&lt;/en&gt;&lt;de&gt;level-de&lt;/de&gt;.
        /// </summary>
        public static string Text(string value) => $"<en>{value}</en><de>{value}-de</de>";

        /// <summary>
        /// The picture and thumbnail file names come from the achievement name, for example
        /// "all.png" and "all-thumb.png".
        /// </summary>
        public static string Achievement(string name) =>
            $"<degree>{Text(name)}</degree><description>{Text(name + " description")}</description><picture>{name}.png</picture><thumbnail>{name}-thumb.png</thumbnail>";

        /// <summary>
        /// Each example has exactly three options, named name-option0.png to name-option2.png. A
        /// path element is added only when path is true, and three corrections, each given in both
        /// languages, are added only when corrections is true.
        /// </summary>
        public static string Example(string name, bool path = false, bool corrections = false) =>
            "<example><type>N</type>" + (path ? $"<path>{name}</path>" : "") +
            $"<designation>{name}.png</designation><answer>{name}-answer.png</answer><options>" +
            string.Concat(Enumerable.Range(0, 3).Select(i => $"<option>{name}-option{i}.png</option>")) + "</options>" +
            (corrections ? "<corrections>" + string.Concat(Enumerable.Range(0, 3).Select(i => $"<correction>{Text(name + "-correction" + i + ".png")}</correction>")) + "</corrections>" : "") +
            "</example>";

        /// <summary>
        /// A level worth 10 to 20 points an example (beginner 5 to 8), 30 s (beginner 60 s) with a
        /// quick limit of 10 s.
        /// </summary>
        public static string Level(int length, params string[] examples) =>
            $"<level><name>{Text("level")}</name><length>{length}</length>" +
            "<min-points><default>10</default><beginner>5</beginner></min-points>" +
            "<max-points><default>20</default><beginner>8</beginner></max-points>" +
            "<total-time-limit><default>30</default><beginner>60</beginner></total-time-limit>" +
            "<quickly-time-limit>10</quickly-time-limit>" +
            $"<examples>{string.Concat(examples)}</examples>" +
            $"<completed-achievement>{Achievement("completed")}</completed-achievement>" +
            $"<completed-quickly-achievement>{Achievement("quickly")}</completed-quickly-achievement></level>";

        /// <summary>
        /// The two achievements for all levels are named "all" and "all-quickly", so they stay
        /// apart from each level's "completed" and "quickly".
        /// </summary>
        public static string File(params string[] levels) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><schnittkraftmeister><levels>" + string.Concat(levels) + "</levels>" +
            $"<all-levels-completed-achievement>{Achievement("all")}</all-levels-completed-achievement>" +
            $"<all-levels-completed-quickly-achievement>{Achievement("all-quickly")}</all-levels-completed-quickly-achievement></schnittkraftmeister>";

        /// <summary>
        /// The reader is created with GameDataParser.RequiredReaderSettings, and the difficulty is
        /// passed on to the parser, which defaults to Difficulties.Default.
        /// </summary>
        public static GameData Parse(string xml, Difficulties difficulty = Difficulties.Default) =>
            GameDataParser.Parse(XmlReader.Create(new StringReader(xml), GameDataParser.RequiredReaderSettings), difficulty);

        /// <summary>
        /// Two levels of two examples each.
        /// </summary>
        public static GameData TwoLevels() =>
            Parse(File(Level(2, Example("a"), Example("b")), Level(2, Example("c"), Example("d"))));

        /// <summary>
        /// Answers the current example right (the slot without an option index holds the answer).
        /// </summary>
        public static void AnswerRight(this Game game, float expedition)
        {
            // NextExample is called first, so that CurrentOptionIndices belongs to the example
            // being answered.
            game.NextExample();
            // IndexOf(null) gives the position of the answer among the option slots. That position
            // and expedition are then passed to SelectOption.
            game.SelectOption(game.CurrentOptionIndices.IndexOf(null), expedition);
        }
    }
}
