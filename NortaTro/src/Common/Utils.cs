namespace NortaTro.Common
{
    public static class Utils
    {
        /// <summary>
        /// The languages of the profile page's picker, in its order.
        /// </summary>
        static readonly string[] LanguageCodes = { "en-GB", "es-ES", "de-DE", "fr-FR", "pt-PT", "fi-FI", "nl-NL", "sv-SE", "it-IT", "ru-RU", "gr-GR", "ic-IC", "no-NO" };

        /// <summary>
        /// The picker index of a language code, or -1 (nothing selected) for an unknown code.
        /// </summary>
        public static int GetSelectedLanguageIndex(string lang)
        {
            return System.Array.IndexOf(LanguageCodes, lang);
        }
    }
}
