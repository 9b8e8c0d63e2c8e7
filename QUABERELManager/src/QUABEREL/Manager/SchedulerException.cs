/*
 * Exception type for scheduler errors, carrying only a message.
 */
using System;

namespace QUABEREL.Manager
{
	public class SchedulerException: Exception
	{
		public SchedulerException(string msg) : base(msg) {}
	}
}
