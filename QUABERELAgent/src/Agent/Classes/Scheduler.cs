/*
 * Describes when periodic agent jobs run: QUABERELScheduler holds one job's settings, and
 * QUABERELSchedulers bundles six of them, for discovery, meters, supply, parts, alert and update.
 * Both are plain data with no validation or timing logic.
 */
namespace QUABEREL.Agent.Classes
{
  public class QUABERELScheduler
  {
    public bool   bIsActivated { get; set; }
    public string sInterval    { get; set; }
    public long   iStartTime   { get; set; }
    public string sWeekly      { get; set; }
    public int    iValue       { get; set; }

    //------------------------------------------------------------------------------
    public QUABERELScheduler()
    {
      // bIsActivated is not assigned here and so starts false, the bool default, which makes every
      // new schedule inactive with empty interval and weekly strings.
      sInterval  = "";    
      iStartTime = 0;
      sWeekly    = "";
      iValue     = 0;
    }
  }

  //------------------------------------------------------------------------------
  public class QUABERELSchedulers
  {
    public QUABERELScheduler scheduleDiscovery { get; set; }
    public QUABERELScheduler scheduleMeters    { get; set; }
    public QUABERELScheduler scheduleSupply    { get; set; }
    public QUABERELScheduler scheduleParts     { get; set; }
    public QUABERELScheduler scheduleAlert     { get; set; }
    public QUABERELScheduler scheduleUpdate    { get; set; }

    //------------------------------------------------------------------------------
    public QUABERELSchedulers()
    {
      // Each slot is filled at construction, so callers can read nested fields at once without
      // null checks, although the public setters still let null be assigned later.
      scheduleDiscovery = new QUABERELScheduler();
      scheduleMeters    = new QUABERELScheduler();
      scheduleSupply    = new QUABERELScheduler();
      scheduleParts     = new QUABERELScheduler();
      scheduleAlert     = new QUABERELScheduler();
      scheduleUpdate    = new QUABERELScheduler();
    }
  }
}
