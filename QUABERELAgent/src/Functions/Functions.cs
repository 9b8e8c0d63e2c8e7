using System;
using System.ServiceProcess;

namespace QUABEREL.Functions
{
    /// <summary>
    /// Unknown and NotInstalled have no ServiceControllerStatus counterpart; the other seven mirror
    /// it one for one.
    /// </summary>
    public enum ServiceStatus
    {
        Unknown,
        NotInstalled,
        Running,
        StartPending,
        Stopped,
        StopPending,
        Paused,
        PausePending,
        ContinuePending
    };

    public class BelveRixs
    {
        public static ServiceStatus CheckServiceStatus(string serviceName)
        {
            ServiceStatus check = ServiceStatus.Unknown;
            // The install check runs first so that GetServiceStatus is only reached for a service
            // that resolved; for an unknown name it would throw instead of returning a status.
            if (!BelveRixs.ServiceIsInstalled(serviceName)) { check = ServiceStatus.NotInstalled; }
            else
            {
                // The service is looked up a second time here, so it can be removed between the
                // two calls and this line then throws.
                ServiceControllerStatus status = BelveRixs.GetServiceStatus(serviceName);

                switch (status)
                {
                    case ServiceControllerStatus.Running:
                        check = ServiceStatus.Running;
                        break;
                    case ServiceControllerStatus.StartPending:
                        check = ServiceStatus.StartPending;
                        break;
                    case ServiceControllerStatus.Stopped:
                        check = ServiceStatus.Stopped;
                        break;
                    case ServiceControllerStatus.StopPending:
                        check = ServiceStatus.StopPending;
                        break;
                    case ServiceControllerStatus.Paused:
                        check = ServiceStatus.Paused;
                        break;
                    case ServiceControllerStatus.PausePending:
                        check = ServiceStatus.PausePending;
                        break;
                    case ServiceControllerStatus.ContinuePending:
                        check = ServiceStatus.ContinuePending;
                        break;
                    // Any status value outside the seven handled ones maps to Unknown rather than
                    // throwing.
                    default:
                        check = ServiceStatus.Unknown;
                        break;
                }
            }
            return check;
        }
        /// <summary>
        /// Function to check if the service exit/Install or its not
        /// </summary> 
        /// <param name="serviceName">pass the service name you want to check</param>
        /// <returns>return true if the service is install ,false otherwise</returns>
        public static Boolean ServiceIsInstalled(string serviceName)
        {
            ServiceController SCr = null;
            try
            {
                //create the object of the service we want to check
                SCr = new ServiceController(serviceName);

                //by that we ensure that the service we want is install
                //we access to the serviceName property we want here
                if (SCr.ServiceName != "")
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                // Any exception from building the controller or reading ServiceName is treated as
                // "not installed", so a bad or empty name and a lookup failure both give false.
                return false;
            }
        }

        /// <summary>
        /// Function used to get the status of the service
        /// </summary>
        /// <param name="serviceName">pass the service name you want to check</param>
        /// <returns>return the status of the service </returns>
        public static ServiceControllerStatus GetServiceStatus(string serviceName)
        {
            //create the object of the service we want to check
            //we need it to access to the status property
            ServiceController myServiceController = new ServiceController(serviceName);

            // Status is read once when queried; the value can change right after it is returned.
            ServiceControllerStatus scs = myServiceController.Status;
            return scs;
        }
    }

}
