namespace QUABEREL.Manager
{
	public delegate void InvokeMySelf(string scheduleName);
	
	/// <summary>
	/// Values are explicit, so reordering members keeps their numbers.
	/// </summary>
	public enum ScheduleType
	{
		ONETIME		= 0,
		INTERVAL	= 1,
		DAILY		= 2,
		WEEKLY		= 3,
		MONTHLY		= 4,
	}
}
