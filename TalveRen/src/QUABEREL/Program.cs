/*
 * Starts the repair tool by opening a trace log in a Traces folder beside the executable, then
 * either shows the FormRepair window or, when the first argument is /Auto, runs TalveRen.RunRepair
 * without a window. Both paths get the same AppTrace instance, which is started before either one
 * and stopped after it returns. Two helper checks report problems through the trace and a true
 * return value: missing .dtb files beside the executable, and an empty server name from QUABEREL
 * configuration.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Classes;
using QUABEREL.Repair;
using QUABEREL.Repair.Config;

namespace QUABEREL
{
    static class Program
    {
        /// <summary>
        /// Folder of the running assembly with any trailing backslash removed, so the file names
        /// appended later can start with their own separator.
        /// </summary>
        private static string sAbsolutePath = Path.GetDirectoryName(
            System.Reflection.Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        private static string sPathLogFiles = Path.GetDirectoryName(
            System.Reflection.Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        private static string versionProgramm = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "."
            + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "."
            + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "."
            + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();
        /// <summary>
        /// Set only by CheckServerName and empty until that runs.
        /// </summary>
        private static string sServerName = String.Empty;

        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool bLaunchGUI = false;
            AppTrace appTrace = new AppTrace();
            appTrace.StartTrace(sPathLogFiles, "TalveRen", 0, false);
            appTrace.Write(TypeTrace.INFO, "Trace started ==================================");
            appTrace.Write(TypeTrace.INFO, "Version QUABEREL Repair: " + versionProgramm);

            if (args.Length == 0)
            {
                bLaunchGUI = true;
            }
            else
            {
                // Both sides are upper-cased, so /auto and /AUTO also select unattended mode; any
                // other first argument opens the window, and later arguments are ignored.
                if (args[0].ToUpper() == "/Auto".ToUpper())
                {
                    bLaunchGUI = false;
                }
                else
                {
                    bLaunchGUI = true;
                }
            }

            if (bLaunchGUI)
            {
                ApplicationConfiguration.Initialize();
                Application.Run(new FormRepair(appTrace));
            }

            else
            {
                TalveRen repair = new TalveRen(appTrace);
                repair.RunRepair();
            }
            // Reached once the form closes or RunRepair returns, so the trace is closed on both
            // paths.
            appTrace.Write(TypeTrace.INFO, "Trace ended ==================================");
			appTrace.StopTrace();
        }

        /// <summary>
        /// Returns true when at least one of the five database files is missing, so true means
        /// failure; every file is checked rather than stopping early, so each missing one gets its
        /// own error line.
        /// </summary>
        private static bool CheckDTBFiles(AppTrace appTrace)
		{
            bool bResult = false;
            if (!File.Exists(sAbsolutePath + @"\QUABERELServer.dtb"))
            {
                appTrace.Write(TypeTrace.ERROR, "QUABERELServer.dtb file is missing");
                bResult = true;
			}
			if (!File.Exists(sAbsolutePath + @"\QUABERELSettings.dtb"))
			{
                appTrace.Write(TypeTrace.ERROR, "QUABERELSettings.dtb file is missing");
				bResult = true;
			}
			if (!File.Exists(sAbsolutePath + @"\QUABERELSchedulers.dtb"))
			{
                appTrace.Write(TypeTrace.ERROR, "QUABERELSchedulers.dtb file is missing");
				bResult = true;
			}
			if (!File.Exists(sAbsolutePath + @"\QUABERELIp.dtb"))
			{
                appTrace.Write(TypeTrace.ERROR, "QUABERELIp.dtb file is missing");
				bResult = true;
			}
			if (!File.Exists(sAbsolutePath + @"\QUABERELDate.dtb"))
			{
                appTrace.Write(TypeTrace.ERROR, "QUABERELDate.dtb file is missing");
				bResult = true;
			}
			return bResult;
		}

        /// <summary>
        /// Returns true on failure, when the configured server name is null or empty; GetServer is
        /// called before AgentServer is read, and the name is also kept in sServerName.
        /// </summary>
        private static bool CheckServerName(AppTrace appTrace)
		{
			bool bResult = false;
			QUABERELConfAgent confAgent = new QUABERELConfAgent(appTrace);
			confAgent.GetServer();
			sServerName = confAgent.AgentServer;
			if (String.IsNullOrEmpty(sServerName))
			{
				appTrace.Write(TypeTrace.ERROR, "Server name is empty");
				bResult = true;
			}
			else
			{
				appTrace.Write(TypeTrace.INFO, "Server name: " + sServerName);
			}
			return bResult;
		}
	}
}
