/*
 * Task kinds with explicit, non-sequential numeric codes; don't rely on their order or contiguity.
 */
using System.Management;

namespace TalveRen.Functions
{
    public enum Task
    {
        Communication = 11,
        Discovery = 19,
        Meters = 3,
        Supply = 4,
        Parts = 5,
        Alert = 6,
        Full = 17,
        Mibwalk = 18,
        Trace = 12,
        Update = 7
    }
}
