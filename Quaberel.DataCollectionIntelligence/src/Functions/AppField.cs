/*
 * Pairs a string code with an integer value; the lookup classes build their fixed tables from
 * these pairs.
 */
namespace Quaberel.DataCollectionIntelligence.Functions;

public class AppField
{
    public string code;

    public int value;

    public AppField()
    {
        code = string.Empty;
        value = -1;
    }

    public AppField(string _code, int _value)
    {
        code = _code;
        value = _value;
    }
}
