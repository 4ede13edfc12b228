using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ObviZa.SynchronizationService.Data
{
    /// <summary>
    /// A text per language key, e.g. "EN". ToString lists the contents, so entity hashes change
    /// with the text.
    /// </summary>
    public class LocalizableString : IEnumerable<KeyValuePair<string, string>>
    {
        private Dictionary<string, string> Values = new Dictionary<string, string>();

        public LocalizableString(string lang, string text)
        {
            Values[lang] = text;
        }

        public string this[string lang]
        {
            get { return Values[lang]; }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        public override string ToString()
        {
            return string.Join(";", Values.Select(v => v.Key + "=" + v.Value));
        }
    }
}
