using System.Collections.Generic;

namespace Schnittkraftmeister.Models
{
    /// <summary>
    /// A value per language code. A language without an entry reads the default language's value.
    /// </summary>
    public class InternationalizedValue<T>
    {
        private readonly Dictionary<string, T> Values = new Dictionary<string, T>();

        public string DefaultLanguage { get; private set; }

        public InternationalizedValue(string defaultLanguage)
        {
            DefaultLanguage = defaultLanguage;
        }

        public T this[string language]
        {
            get
            {
                T value;
                return Values.TryGetValue(language, out value) ? value : Values[DefaultLanguage];
            }
            set { Values[language] = value; }
        }
    }
}
