/*
 * Wraps the Windows service controller to check whether a service exists, start or stop it, read
 * its status, and wait for a wanted status. Each method builds its own ServiceController from the
 * name it is given, so the methods share no state. Start and Stop return without waiting, so a
 * caller that needs the new state calls WaitForServiceStatus afterwards.
 */
using System;
using System.Threading;
using System.ServiceProcess;

namespace QUABEREL.Classes
{
    #region Service Installer

    public class ServiceInstaller
    {
        #region Constructor

        public ServiceInstaller()
        {

        }

        #endregion

        #region Functions
        /// <summary>
        /// Any exception while creating the controller or reading its name is reported as not
        /// installed, not passed on to the caller.
        /// </summary>
        public static Boolean ServiceIsInstalled(string sServiceName)
        {
            // Obtain  the reference
            ServiceController controller = null;

            try
            {
                controller = new ServiceController(sServiceName);

                if (controller.ServiceName != "") return true;
                else return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Start only asks the service to start and returns at once; reading Status throws if no
        /// service has this name.
        /// </summary>
        public static void StartService(string sServiceName)
        {
            ServiceController controller = new ServiceController(sServiceName);

            if (controller.Status != ServiceControllerStatus.Running)
                controller.Start();
        }

        public static void StopService(string sServiceName)
        {
            ServiceController controller = new ServiceController(sServiceName);

            if (controller.Status != ServiceControllerStatus.Stopped)
                controller.Stop();
        }

        public static ServiceControllerStatus GetServiceStatus(string sServiceName)
        {
            ServiceController controller = new ServiceController(sServiceName);
            ServiceControllerStatus status = controller.Status;

            return status;
        }

        /// <summary>
        /// Polls up to 30 times, one second apart, so the limit is about 30 seconds. On timeout it
        /// returns silently, so callers must read the status again themselves. Each poll goes
        /// through GetServiceStatus, which builds a new controller, so the status is never a cached
        /// value.
        /// </summary>
        public static void WaitForServiceStatus(string sServiceName, ServiceControllerStatus iStatus)
        {
            for (short i = 0; i < 30; i++) //30s
            {
                ServiceControllerStatus status = GetServiceStatus(sServiceName);

                if (status == iStatus)
                {
                    return;
                }
                else
                {
                    Thread.Sleep(1000);
                }
            }
        }

        #endregion
    }

    #endregion
}
