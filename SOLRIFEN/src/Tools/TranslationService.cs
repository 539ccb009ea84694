/*
 * Holds one language's translations in memory. LoadCurrentLanguage fills a key-to-value map from
 * the languages database, and Translated looks keys up in that map. SetPreferredLanguage stores
 * the chosen language and reloads the map. TranslationDb and InternalDb must be registered with
 * Instance before loading. Any failure leaves an empty map, so every key then translates to
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLRIFEN.Model.DB;
using SOLRIFEN.Model.Internal;

namespace SOLRIFEN.Tools
{
    /// <summary>
    /// Translates keys with the languages database; the preferred language is kept in the internal database's
    /// settings, else the language marked Default is used. A key without a translation stays as it is.
    /// </summary>
    public static class TranslationService
    {
        private const string PreferredLanguageKey = "language";
        /// <summary>
        /// The map is replaced on each load rather than changed in place.
        /// </summary>
        private static Dictionary<string, string> _translations = new Dictionary<string, string>();

        public static string CurrentLanguageId { get; private set; }

        public static string Translated(this string key)
        {
            if (key == null) return null;
            // An empty translation counts as missing: key "Save" with value "" returns "Save".
            return _translations.TryGetValue(key, out var value) && !string.IsNullOrEmpty(value) ? value : key;
        }

        public static void LoadCurrentLanguage()
        {
            try
            {
                var db = Instance.Resolve<TranslationDb>().GetConnection();
                var preferred = Instance.Resolve<InternalDb>().GetConnection().Table<Setting>()
                    .FirstOrDefault(s => s.Key == PreferredLanguageKey)?.Value;
                var languages = db.Table<Language>().ToList();
                // A stored id that matches no language falls back to the Default one. With
                // neither, CurrentLanguageId becomes null and the map is empty.
                var language = languages.FirstOrDefault(l => l.Id == preferred) ?? languages.FirstOrDefault(l => l.Default);
                CurrentLanguageId = language?.Id;
                // Rows are grouped by key and the first value of each group is kept, because
                // ToDictionary throws on a duplicate key.
                _translations = language == null
                    ? new Dictionary<string, string>()
                    : db.Table<TranslationKeyValue>().Where(t => t.LanguageId == language.Id).ToList()
                        .GroupBy(t => t.Key).ToDictionary(g => g.Key, g => g.First().Value);
            }
            catch (System.Exception)
            {
                // CurrentLanguageId is not reset here.
                _translations = new Dictionary<string, string>();
            }
        }

        public static Task<IEnumerable<Language>> LoadAvailableLanguages()
        {
            return Task.Run(() => (IEnumerable<Language>)Instance.Resolve<TranslationDb>().GetConnection().Table<Language>().ToList());
        }

        public static void SetPreferredLanguage(Language language)
        {
            // InsertOrReplace on the primary key overwrites any earlier choice, and the reload
            // applies the new language at once.
            Instance.Resolve<InternalDb>().GetConnection().InsertOrReplace(new Setting { Key = PreferredLanguageKey, Value = language.Id });
            LoadCurrentLanguage();
        }
    }
}
