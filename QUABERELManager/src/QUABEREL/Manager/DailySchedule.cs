/*
 * Repeats a schedule daily at the start time of day.
 */
using System;

namespace QUABEREL.Manager
{
	public class DailySchedule: Schedule 
	{
		public DailySchedule(string name, DateTime startTime): base(name, startTime, ScheduleType.DAILY) 
		{
			
		}

		internal override void CalculateNextInvokeTime()
		{
			m_nextTime = m_nextTime.AddDays(1);

			// Skips disabled weekdays: with Saturday off, a Friday run moves to Sunday.
			while(!CanInvokeOnNextWeekDay())
				m_nextTime = m_nextTime.AddDays(1);
		}
	}
}
