/*
 * Holds five language codes as string constants that callers compare with or store directly.
 */
namespace Quaberel.DataCollectionIntelligence.Functions;

public class AppLanguage
{
    public const string Anglais = "lngUS";
    public const string Francais = "lngFR";
    public const string Portugais = "lngPT";
    public const string Chinois = "lngCH";
    public const string Espagnol = "lngES";
}
