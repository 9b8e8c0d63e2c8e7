/*
 * Reports whether the current Windows user is in the built-in Administrator role, checking the
 * process identity and disposing it once the check is done.
 */
using System.Security.Principal;

namespace QUABEREL.Repair.Services
{
    class ElevatedRightsChecker
    {
        public static bool isElevated()
        {

            bool isElevated = false;
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                isElevated = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            return isElevated;
        }
    }
}
