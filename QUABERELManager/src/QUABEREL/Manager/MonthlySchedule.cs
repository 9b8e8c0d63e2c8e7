using System;

namespace QUABEREL.Manager
{
	/// <summary>
	/// Runs once a month on the day of StartTime, at its time of day. In a shorter month the run
	/// falls on the month's last day, and the next month goes back to the start day.
	/// </summary>
	public class MonthlySchedule: Schedule 
	{
		public MonthlySchedule(string name, DateTime startTime): base(name, startTime, ScheduleType.MONTHLY) 
		{
		}

		internal override void CalculateNextInvokeTime()
		{
			DateTime next = m_nextTime.AddMonths(1);
			int day = Math.Min(StartTime.Day, DateTime.DaysInMonth(next.Year, next.Month));
			m_nextTime = new DateTime(next.Year, next.Month, day, StartTime.Hour, StartTime.Minute, StartTime.Second);
		}
	}
}
