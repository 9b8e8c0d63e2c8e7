/*
 * Repeats a schedule every seven days; unlike the daily one, it ignores the weekday mask.
 */
using System;

namespace QUABEREL.Manager
{
	public class WeeklySchedule: Schedule 
	{
		public WeeklySchedule(string name, DateTime startTime): base(name, startTime, ScheduleType.WEEKLY) 
		{
			
		}
		
		
		internal override void CalculateNextInvokeTime()
		{
			m_nextTime = m_nextTime.AddDays(7);
		}
	}
}
