/*
 * Plain settings holder for one scheduler; it has no logic, and both constructors start it
 * deactivated.
 */
using QUABEREL.Manager;
using System.Security;

namespace QUABEREL.Manager.Classes
{		
	public class QUABERELScheduler
	{
		public bool bIsActivated
		{
			set;
			get;
		}

		public string sSchedulerName
		{
			set;
			get;
		}
		
		public string sSchedulerInterval
		{
			set;
			get;
		}
		
		public int iSchedulerValue
		{
			set;
			get;
		}
			
		public long iSchedulerStartTime
		{
			set;
			get;
		}
		
		public string sSchedulerDayWeek
		{
			set;
			get;
		}
				
		public QUABERELScheduler()
		{
			this.bIsActivated = false;
		}
		
		/// <summary>
		/// Only the name is set; the other properties stay null or zero until assigned.
		/// </summary>
		public QUABERELScheduler(string sName)
		{
			this.bIsActivated = false;
			this.sSchedulerName = sName;
		}
	}
}
