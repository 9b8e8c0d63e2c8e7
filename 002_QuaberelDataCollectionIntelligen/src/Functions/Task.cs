namespace Quaberel.DataCollectionIntelligence.Functions
{
    public enum Task
    {
        Communication = 11,
        Discovery = 19,
        Meters = 3,
        Supply = 4,
        Parts = 5,
        Alert = 6,

        // The names the scan parts set these tasks under.
        DISCOVERY = Discovery, RangeScan = Meters, SUPPLY = Supply, PartsActivate = Parts,
        AlertNetworkFromList = Alert, RANGE_FULL = Full, MiBwalk = Mibwalk, LOGFILE = Trace,

        Full = 17,
        Mibwalk = 18,
        Trace = 12,
        Update= 7,
        CheckProxy = 20
    }
}
