/*
 * Holds the active translation table. LoadLanguage reads Content/Languages/<language>.json into a
 * new pack and only then assigns it to Instance. If the file read or parse throws, the previously
 * loaded pack remains in use.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace talvoVan
{
    public class LanguagePack
    {
        public static LanguagePack Instance;

        private Dictionary<string, string> _dictionary;
        public LanguagePack()
        {
            _dictionary = new Dictionary<string, string>();
            _dictionary.Add("test1", "value1");
            _dictionary.Add("test2", "value2");
        }

        public string this[string key]
        {
            get
            {
                if (_dictionary.ContainsKey(key))
                {
                    return _dictionary[key];
                }
                // A missing key returns the key itself. For example, an untranslated
                // "weapon_unlocked" would be displayed literally.
                return key;
            }
        }

        public static void LoadLanguage(string language)
        {
            LanguagePack lp = new LanguagePack();
            lp.loadJSON("Content/Languages/"+language+".json");
            Instance = lp;

        }

       private void loadJSON(string filepath)
        {
            string json = File.ReadAllText(filepath);
            // This replaces the whole dictionary, so the entries added in the constructor do not
            // survive a load.
            _dictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
        }
    }
}
