/*
 * Reports whether the current Windows identity holds the built-in Administrators role; under UAC,
 * an admin account whose process is not elevated returns false.
 */
using System.Security.Principal;

namespace QUABEREL.Agent.Services
{
    class ElevatedRightsChecker
    {       
        public static bool isElevated()
        {
            bool isElevated = false;
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                //Get if user has elevated privileges
                isElevated = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            return isElevated;
        }
    }
}
