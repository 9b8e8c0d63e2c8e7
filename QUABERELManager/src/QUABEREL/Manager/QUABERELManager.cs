/*
 * Declares the event kinds a scheduler reports and the callback that receives the kind with the
 * schedule's name.
 */
using QUABEREL.Manager;
using Remoteable;
using Microsoft.Extensions.Hosting;
using System.ServiceProcess;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QUABEREL.Manager
{		
	public delegate void SchedulerEventDelegate(SchedulerEventType type, string scheduleName);

	public enum SchedulerEventType
	{
		CREATED			= 0,
		DELETED			= 1,
		INVOKED			= 2,
	};

	
}
