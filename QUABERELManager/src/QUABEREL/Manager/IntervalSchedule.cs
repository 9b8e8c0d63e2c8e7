using System;

namespace QUABEREL.Manager
{
	// interval schedule starts at the startTime, run the task every interval of secs, and stops at toTime
	public class IntervalSchedule: Schedule 
	{
		public IntervalSchedule(string name, DateTime startTime, int secs, TimeSpan fromTime, TimeSpan toTime): base(name, startTime, ScheduleType.INTERVAL) 
		{ 
			m_fromTime = fromTime;
			m_toTime = toTime;
			Interval = secs;
		}
		
		internal override void CalculateNextInvokeTime()
		{
			m_nextTime = m_nextTime.AddSeconds(Interval);

			if(!IsInvokeTimeInTimeRange())
			{
				if(m_nextTime.TimeOfDay < m_fromTime)
					m_nextTime = m_nextTime.AddSeconds(m_fromTime.TotalSeconds - m_nextTime.TimeOfDay.TotalSeconds);
				else
					m_nextTime = m_nextTime.AddSeconds(24 * 60 * 60 - m_nextTime.TimeOfDay.TotalSeconds + m_fromTime.TotalSeconds);
			}

			// Adds whole days, keeping the time of day, until the weekday check accepts the date.
			while(!CanInvokeOnNextWeekDay())
				m_nextTime = m_nextTime.AddDays(1);
		}
	}	
}
