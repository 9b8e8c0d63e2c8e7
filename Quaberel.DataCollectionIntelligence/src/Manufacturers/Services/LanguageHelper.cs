using System.Text;

using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    public class LanguageHelper
    {
        public const string LANGUAGE_JAPANESE = "ja";
        public const string LANGUAGE_JAPANESE_FULL = "ja-JP";
        public const string CHARACTERSET_UTF8 = "UTF-8";
        public const string CHARACTERSET_SHIFTJIS = "Shift_JIS";
        // We will only check languages with special charset, because
        // we are sure the charset of the others are normal (UTF-8).
        public Encoding getPanelCharset(IApi api, string language)
        {
            if (language == LANGUAGE_JAPANESE)
            {

                string oidBase_Languages = "1.3.6.1.2.1.43.7.1.1.2.1";
                string oidBase_CharacterSets = "1.3.6.1.2.1.43.7.1.1.4.1";

                bool characterSetFound = false;
                int i = 1;

                // The loop stops when a language entry equals the requested code, or when the
                // table has no further rows.
                while (!characterSetFound)
                {
                    // Rows are scanned from index 1 up; the charset is read from the same row
                    // index as the matching language.
                    string languagecode = api.GetOid(oidBase_Languages + "." + i.ToString());
                    if (string.IsNullOrEmpty(languagecode))
                    {
                        break;
                    }
                    if (languagecode == language)
                    {
                        characterSetFound = true;
                        int charactersetcode = api.GetOidNumber(oidBase_CharacterSets + "." + i.ToString());
                        return getCharacterSetFromMibCode(charactersetcode);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            // Languages other than exactly "ja" skip the device query entirely.
            return Encoding.UTF8;   // not needed to check other special languages
        }

        public Encoding getCharacterSetFromMibCode(int code)
        {
            switch (code)
            {
                case 17:    // Value for Shift-JIS alphabet
                case 2024:  // Value for Windows-31J - CP932 (in JP language)
                    // Code page 932 is not built into .NET 8, so the code-pages provider must be
                    // registered before GetEncoding; registering again on later calls is harmless.
                    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                    return Encoding.GetEncoding(932);
                case 106:   // Value for UTF-8 alphabet (in JP language)
                default:
                    // Unknown or missing codes also fall back to UTF-8.
                    return Encoding.UTF8;
            }
        }
    }

}
