/*
 * Schedule that runs once: after its start time, the next run becomes DateTime.MaxValue.
 */
using System;

namespace QUABEREL.Manager
{
	public class OneTimeSchedule: Schedule 
	{
		public OneTimeSchedule(string name, DateTime startTime): base(name, startTime, ScheduleType.ONETIME) 
		{
		}
		
		internal override void CalculateNextInvokeTime()
		{
			m_nextTime = DateTime.MaxValue;
		}
	}
}
