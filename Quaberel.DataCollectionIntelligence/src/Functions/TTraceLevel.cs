/*
 * Trace levels in ascending order, from NONE at 0 to MAX.
 */
namespace Quaberel.DataCollectionIntelligence.Functions
{
    public enum TTraceLevel
    {
        NONE = 0,
        DEBUG,
        INFO,
        WARN,
        ERROR,
        ALERT,
        SCREEN,
        MAX
    }
}
