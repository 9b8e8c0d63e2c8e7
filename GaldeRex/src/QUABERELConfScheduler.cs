/*
 * Holds one scheduler row in memory; QUABERELConfSchedulers fills six of these from the Scheduler
 * table and writes a list of them back, one property per column.
 */
namespace QUABEREL.Config
{
	/// <summary>schedulers parameters</summary>    
	public class QUABERELConfScheduler
	{
		public int SchedulerType { get; set; }
		public bool SchedulerActivated { get; set; }
		public string SchedulerInterval { get; set; }
		public int SchedulerValue { get; set; }
		public long SchedulerStartTime { get; set; }
		public string SchedulerWeek { get; set; } = string.Empty;

		public QUABERELConfScheduler()
		{
			SchedulerType = 0;
			SchedulerActivated = false;
			SchedulerInterval = string.Empty;
			SchedulerValue = 0;
			SchedulerStartTime = 0;
		}
	}
}
