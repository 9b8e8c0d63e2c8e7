using System;
using System.Collections.Generic;
using System.Threading;

namespace QUABEREL.Manager
{
	/// <summary>
	/// Holds the schedules by name and fires each one when its NextInvokeTime is reached. One
	/// timer is armed for the earliest schedule; each trigger runs on a pool thread, so a long
	/// step does not hold back the others.
	/// </summary>
	public static class Scheduler
	{
		public static event SchedulerEventDelegate OnSchedulerEvent;

		// Re-checks at least this often, so a change of the system clock is caught up.
		private const int MaxWaitMilliseconds = 60 * 1000;

		private static readonly Dictionary<string, Schedule> m_schedules = new Dictionary<string, Schedule>();
		private static readonly object m_lock = new object();
		private static readonly Timer m_timer = new Timer(OnTimer, null, Timeout.Infinite, Timeout.Infinite);

		public static void AddSchedule(Schedule schedule)
		{
			lock (m_lock)
			{
				if (m_schedules.ContainsKey(schedule.Name))
					throw new SchedulerException("Schedule '" + schedule.Name + "' already exists");
				m_schedules.Add(schedule.Name, schedule);
				ArmTimer();
			}
			RaiseEvent(SchedulerEventType.CREATED, schedule.Name);
		}

		public static void RemoveSchedule(string name)
		{
			lock (m_lock)
			{
				if (!m_schedules.Remove(name))
					throw new SchedulerException("Schedule '" + name + "' does not exist");
				ArmTimer();
			}
			RaiseEvent(SchedulerEventType.DELETED, name);
		}

		/// <summary>
		/// Returns null when no schedule has that name.
		/// </summary>
		public static Schedule GetSchedule(string name)
		{
			lock (m_lock)
			{
				Schedule schedule;
				m_schedules.TryGetValue(name, out schedule);
				return schedule;
			}
		}

		private static void OnTimer(object state)
		{
			List<Schedule> due = new List<Schedule>();
			lock (m_lock)
			{
				DateTime now = DateTime.Now;
				foreach (Schedule schedule in m_schedules.Values)
				{
					if (schedule.NextInvokeTime <= now)
					{
						schedule.MoveToNextInvokeTime(now);
						due.Add(schedule);
					}
				}
				ArmTimer();
			}
			foreach (Schedule schedule in due)
			{
				Schedule fired = schedule;
				ThreadPool.QueueUserWorkItem(_ =>
				{
					// An exception left on a pool thread would end the whole process.
					try
					{
						RaiseEvent(SchedulerEventType.INVOKED, fired.Name);
						fired.RaiseTrigger();
					}
					catch (Exception ex) { Console.Error.WriteLine("Schedule " + fired.Name + ": " + ex); }
				});
			}
		}

		// Called with m_lock held.
		private static void ArmTimer()
		{
			if (m_schedules.Count == 0)
			{
				m_timer.Change(Timeout.Infinite, Timeout.Infinite);
				return;
			}
			DateTime next = DateTime.MaxValue;
			foreach (Schedule schedule in m_schedules.Values)
			{
				if (schedule.NextInvokeTime < next)
					next = schedule.NextInvokeTime;
			}
			double wait = (next - DateTime.Now).TotalMilliseconds;
			if (wait < 0) wait = 0;
			if (wait > MaxWaitMilliseconds) wait = MaxWaitMilliseconds;
			m_timer.Change((long)wait, Timeout.Infinite);
		}

		private static void RaiseEvent(SchedulerEventType type, string name)
		{
			SchedulerEventDelegate handlers = OnSchedulerEvent;
			if (handlers != null)
				handlers(type, name);
		}
	}
}
