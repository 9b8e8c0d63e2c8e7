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

namespace QUABEREL.Manager
{
	/// <summary>
	/// Base of every schedule: a name, a first run time and the next run time. The derived types
	/// say how the next run is found after each one; the static Scheduler fires OnTrigger when
	/// NextInvokeTime is reached.
	/// </summary>
	public abstract class Schedule
	{
		public event InvokeMySelf OnTrigger;

		internal System.DateTime m_nextTime;
		internal System.TimeSpan m_fromTime = System.TimeSpan.Zero;
		internal System.TimeSpan m_toTime = new System.TimeSpan(23, 59, 59);
		private readonly bool[] m_weekDays = new bool[7] { true, true, true, true, true, true, true };

		protected Schedule(string name, System.DateTime startTime, ScheduleType type)
		{
			Name = name;
			StartTime = startTime;
			Type = type;
			m_nextTime = startTime;
		}

		public string Name { get; private set; }

		public ScheduleType Type { get; private set; }

		public System.DateTime StartTime { get; private set; }

		public System.DateTime NextInvokeTime
		{
			get { return m_nextTime; }
		}

		/// <summary>
		/// Seconds between two runs (interval schedules).
		/// </summary>
		public int Interval { get; set; }

		internal abstract void CalculateNextInvokeTime();

		public void SetAllWeekDays(bool enabled)
		{
			for (int i = 0; i < m_weekDays.Length; i++)
				m_weekDays[i] = enabled;
		}

		public void SetWeekDay(System.DayOfWeek day, bool enabled)
		{
			m_weekDays[(int)day] = enabled;
		}

		internal bool CanInvokeOnNextWeekDay()
		{
			return m_weekDays[(int)m_nextTime.DayOfWeek];
		}

		internal bool IsInvokeTimeInTimeRange()
		{
			System.TimeSpan time = m_nextTime.TimeOfDay;
			return time >= m_fromTime && time <= m_toTime;
		}

		/// <summary>
		/// Moves NextInvokeTime past now, so a run that was missed (the machine slept) fires once
		/// rather than once for every missed time.
		/// </summary>
		internal void MoveToNextInvokeTime(System.DateTime now)
		{
			do
			{
				CalculateNextInvokeTime();
			}
			while (m_nextTime <= now);
		}

		internal void RaiseTrigger()
		{
			InvokeMySelf handlers = OnTrigger;
			if (handlers != null)
				handlers(Name);
		}
	}
}
