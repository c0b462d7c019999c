/*
 * An achievement: localized degree and description text, plus strings for its picture and
 * thumbnail.
 */
namespace Schnittkraftmeister.Models
{
    public class Achievement
    {
        public InternationalizedValue<string> Degree { get; set; }
        public InternationalizedValue<string> Description { get; set; }
        public string Picture { get; set; }
        public string Thumbnail { get; set; }
    }
}
