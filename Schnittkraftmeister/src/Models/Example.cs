using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Helpers;

namespace Schnittkraftmeister.Models
{
    /// <summary>
    /// One question: the designation picture, the right answer and the wrong options. Corrections
    /// hold one picture per option and are null when the data has none.
    /// </summary>
    public class Example
    {
        public ExampleTypes Type { get; set; }
        public string Path { get; set; }
        public string Designation { get; set; }
        public string Answer { get; set; }
        public EnumerableList<string> Options { get; set; }
        public EnumerableList<InternationalizedValue<string>> Corrections { get; set; }
    }
}
