/*
 * Byte-backed colour codes, with 0 as Unknow and four colours at 1 to 4.
 */
namespace Quaberel.DataCollectionIntelligence.Enums
{
    public enum Colors : byte
    {
        Unknow = 0,
        Black = 1,
        Magenta = 2,
        Cyan = 3,
        Yellow = 4
    }
}
