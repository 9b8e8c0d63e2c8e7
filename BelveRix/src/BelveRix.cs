/*
 * Runs as a Windows service that keeps a companion manager executable alive from the service's own
 * folder. On start it opens a trace log, sets its own service registry entry to automatic start
 * (delayed on Windows Vista and later) and quotes its image path. It then stops any running
 * manager, deletes leftover .bak files and launches the manager. Before each launch it restores
 * missing program files from an Update\V<version> folder named after the service's assembly
 * version. A timer then checks once a minute and relaunches the manager when no process by that
 * name exists.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Config;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Timers;

namespace BelveRix
{
    /// <summary>
    /// Start-up work happens in OnStart, not the constructor, so appTrace, versionProgramm and the
    /// timer stay unset until the service control manager starts the service.
    /// </summary>
    public class BelveRix : ServiceBase
    {
        /// <summary>
        /// Watchdog timer created in OnStart and disabled in OnStop; its handler relaunches the
        /// manager when it is gone.
        /// </summary>
        private System.Timers.Timer myTimerDoctor;
        private IContainer components = null;
        /// <summary>
        /// Folder holding the running assembly, with any trailing backslash trimmed so later
        /// concatenations with "\\" never produce a doubled separator.
        /// </summary>
        private string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        /// <summary>
        /// Trace folder under the application folder; the constructor creates it so OnStart can
        /// open the trace there.
        /// </summary>
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        /// <summary>
        /// Process name without extension, as Process.GetProcessesByName expects; ".exe" is
        /// appended only when launching.
        /// </summary>
        private readonly string nameQuaberelManagerProcess = "QUABERELManager";
        string versionProgramm = string.Empty;
        /// <summary>
        /// Null until OnStart creates it, so any method that writes to the trace must run after
        /// OnStart has begun.
        /// </summary>
        private AppTrace appTrace = null;
        /// <summary>
        /// Read from configuration; it serves both as ServiceName and as the key name under the
        /// Services registry branch.
        /// </summary>
        private string belveRixName = string.Empty;
        public BelveRix()
        {
            // The name has to be read before InitializeComponent, which copies it into
            // ServiceName; appTrace is still null at this point.
            QUABERELConfAgent quaberelConfAgent = new QUABERELConfAgent(appTrace);
            belveRixName = quaberelConfAgent.GetBelveRixName();

            InitializeComponent();

            if (!Directory.Exists(sPathLogFiles))
                Directory.CreateDirectory(sPathLogFiles);
        }

        /// <summary>
        /// ServiceBase.Run blocks until the service stops, dispatching the start and stop requests
        /// to the single BelveRix instance.
        /// </summary>
        static void Main()
        {
            ServiceBase[] servicesToRun;
            servicesToRun = new ServiceBase[] { new BelveRix() };
            ServiceBase.Run(servicesToRun);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.ServiceName = belveRixName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each step has its own error handling, so a failing registry write, .bak cleanup or
        /// launch is traced and start-up still goes on to arm the watchdog timer.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            appTrace = new AppTrace();
            appTrace.StartTrace(sPathLogFiles, "BelveRix", 0, false);
            // MinorRevision is the low 16 bits of Version.Revision, so the string matches the
            // four-part version number for the usual revision values.
            versionProgramm = Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build + "." + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision;
            appTrace.Write(TypeTrace.DebugInfo, "Trace started ==================================");
            appTrace.Write(TypeTrace.DebugInfo, "Version QUABEREL Service: " + versionProgramm);

            try
            {
                // If the service key is missing, OpenSubKey returns null and the SetValue call
                // throws, which lands in the catch below and is only logged.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\" + belveRixName, true))
                {
                    // A Start value of 2 tells the service control manager to start the service
                    // automatically at boot.
                    key.SetValue("Start", (int)2);

                    // Major version 6 and above covers Windows Vista and every later release.
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        //WINDOWS VISTA OU SUPERIEUR - DELAI AJOUTÉ DE 120 SECONDES POUR LE DÉMARRAGE DU SERVICE
                        key.SetValue("DelayedAutostart", (int)1, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.DebugError, "Error when delaying QUABEREL Service start: " + ex);
            }

            FixBelveRixQuotePath();

            appTrace.Write(TypeTrace.DebugInfo, "Starting service");

            // Any manager that is already running is stopped first, so that the launch further
            // down starts a new instance.
            if (CheckQuaberelManagerProcess())
            {
                appTrace.Write(TypeTrace.DebugInfo, "QUABEREL Manager is already launched, stop it.");
                KillQuaberelManagerProcess();
            }

            try
            {

                // The same cleanup runs for the application folder and the Skins, fr and pt
                // subfolders. A missing folder makes GetFiles throw, and the empty catch skips
                // only that folder.
                try
                {
                    string[] sAllFiles = Directory.GetFiles(sPathAbsolute, "*.bak");

                    foreach (string sFileName in sAllFiles)
                    {
                        // Each file gets at most three delete attempts, each after a 200 ms pause,
                        // so a locked file can hold start-up for about 600 ms.
                        int iNbTry = 0;
                        string sError = string.Empty;

                        while (iNbTry < 3)
                        {
                            try
                            {
                                System.Threading.Thread.Sleep(200);
                                File.Delete(sFileName);
                                // Setting the counter to the limit ends the loop after a
                                // successful delete without a break statement.
                                iNbTry = 3;
                            }
                            catch (Exception ex)
                            {
                                sError = ex.Message;
                                iNbTry++;
                            }
                        }

                        // The warning is written only when the file survived every attempt; sError
                        // then holds the message of the last failure.
                        if (File.Exists(sFileName))
                        {
                            appTrace.Write(TypeTrace.DebugWarning, "Impossible to delete file: " + sError);
                        }
                    }
                }
                catch
                {

                }

                try
                {
                    string[] sAllFiles = Directory.GetFiles(sPathAbsolute + @"\Skins", "*.bak");

                    foreach (string sFileName in sAllFiles)
                    {
                        int iNbTry = 0;
                        string sError = string.Empty;

                        while (iNbTry < 3)
                        {
                            try
                            {
                                System.Threading.Thread.Sleep(200);
                                File.Delete(sFileName);
                                iNbTry = 3;
                            }
                            catch (Exception ex)
                            {
                                sError = ex.Message;
                                iNbTry++;
                            }
                        }

                        if (File.Exists(sFileName))
                        {
                            appTrace.Write(TypeTrace.DebugWarning, "Impossible to delete file: " + sError);
                        }
                    }
                }
                catch
                {

                }

                try
                {
                    string[] sAllFiles = Directory.GetFiles(sPathAbsolute + @"\fr", "*.bak");

                    foreach (string sFileName in sAllFiles)
                    {
                        int iNbTry = 0;
                        string sError = string.Empty;

                        while (iNbTry < 3)
                        {
                            try
                            {
                                System.Threading.Thread.Sleep(200);
                                File.Delete(sFileName);
                                iNbTry = 3;
                            }
                            catch (Exception ex)
                            {
                                sError = ex.Message;
                                iNbTry++;
                            }
                        }

                        if (File.Exists(sFileName))
                        {
                            appTrace.Write(TypeTrace.DebugWarning, "Impossible to delete file: " + sError);
                        }
                    }
                }
                catch
                {

                }

                try
                {
                    string[] sAllFiles = Directory.GetFiles(sPathAbsolute + @"\pt", "*.bak");

                    foreach (string sFileName in sAllFiles)
                    {
                        int iNbTry = 0;
                        string sError = string.Empty;

                        while (iNbTry < 3)
                        {
                            try
                            {
                                System.Threading.Thread.Sleep(200);
                                File.Delete(sFileName);
                                iNbTry = 3;
                            }
                            catch (Exception ex)
                            {
                                sError = ex.Message;
                                iNbTry++;
                            }
                        }

                        if (File.Exists(sFileName))
                        {
                            appTrace.Write(TypeTrace.DebugWarning, "Impossible to delete file: " + sError);
                        }
                    }
                }
                catch
                {

                }



            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.Error, "Impossible to start the service: " + ex.Message);
            }
            // The manager is launched even when the cleanup above failed.
            appTrace.Write(TypeTrace.DebugInfo, "Start Launching QUABEREL Manager");


            RunQuaberelManagerProcess();



            appTrace.Write(TypeTrace.DebugInfo, "End Launching QUABEREL Manager");

            appTrace.Write(TypeTrace.DebugInfo, "Start QUABEREL Timer");
            try
            {
                // The 180000 ms passed to the constructor is replaced by the Interval line below,
                // so the handler runs every 60 seconds. AutoReset stays at its default of true, so
                // it keeps repeating.
                myTimerDoctor = new System.Timers.Timer(180000);
                myTimerDoctor.Elapsed += new ElapsedEventHandler(myTimerDoctor_Elapsed);
                myTimerDoctor.Interval = 60000;
                // From here Elapsed is raised on thread-pool threads, separately from the
                // service's own start and stop calls.
                myTimerDoctor.Enabled = true;
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.Error, "Error while configuring Timer: " + ex.Message);
            }
            appTrace.Write(TypeTrace.DebugInfo, "End QUABEREL Timer");
        }


        /// <summary>
        /// Wraps the registered ImagePath in double quotes so that a path containing spaces is read
        /// as a single executable path.
        /// </summary>
        private void FixBelveRixQuotePath()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\" + belveRixName, true))
                {
                    string sPath = key.GetValue("ImagePath") as string;

                    // Only a path with no quote at either end is changed. For example C:\Program
                    // Files\App\BelveRix.exe becomes "C:\Program Files\App\BelveRix.exe", while a
                    // path quoted at one end only is left as it is.
                    if (!string.IsNullOrEmpty(sPath) && !sPath.StartsWith("\"") && !sPath.EndsWith("\""))
                    {
                        key.SetValue("ImagePath", "\"" + sPath + "\"");
                        appTrace.Write(TypeTrace.DebugInfo, "QUABEREL Service path fixed");
                    }
                }
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.DebugError, "Error when fixing QUABEREL Service path: " + ex);
            }
        }

        /// <summary>
        /// Only relaunches; a manager that is running is left alone, whatever state it is in.
        /// </summary>
        void myTimerDoctor_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!CheckQuaberelManagerProcess())
            {
                appTrace.Write(TypeTrace.DebugInfo, "Re-launch QUABEREL Manager");
                RunQuaberelManagerProcess();
            }
        }

        /// <summary>
        /// Returns true when at least one process named QUABERELManager exists.
        /// </summary>
        private bool CheckQuaberelManagerProcess()
        {
            // Only processes on the local machine whose name matches exactly, without ".exe",
            // count as a match.
            bool bResult = false;

            Process[] sQuaberelManagerProcesses = Process.GetProcessesByName(nameQuaberelManagerProcess);


            if (sQuaberelManagerProcesses.Length == 0)
                bResult = false;
            else
                bResult = true;

            return bResult;
        }

        private void RunQuaberelManagerProcess()
        {
            try
            {
                // File restoring runs in its own try so that any failure there never blocks the
                // launch attempt below.
                VerificationPresenceFichiers();
            }
            catch
            {
                ;
            }

            try
            {
                Process sProcess = new Process();
                // The name is used both for the process lookup and for the file name.
                sProcess.StartInfo.FileName = Path.Combine(sPathAbsolute, nameQuaberelManagerProcess + ".exe");
                // Start returns false when no new process resource was started; exceptions such as
                // a missing executable go to the catch instead.
                bool bResult = sProcess.Start();

                if (bResult == false)
                {
                    appTrace.Write(TypeTrace.DebugError, "Exception while launching QUABEREL Manager");
                }
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.Error, "Exception while launching QUABEREL Manager: " + ex.ToString());
            }
        }

        private void KillQuaberelManagerProcess()
        {
            appTrace.Write(TypeTrace.DebugInfo, "Kill QUABEREL Manager");
            try
            {
                // Every matching process is killed. Because the loop sits inside the try, the
                // first Kill that throws stops the loop and the remaining processes are left
                // running.
                Process[] sQuaberelManagerProcesses = Process.GetProcessesByName(nameQuaberelManagerProcess);

                if (sQuaberelManagerProcesses.Length != 0)
                {
                    foreach (Process sQuaberelManagerProcess in sQuaberelManagerProcesses)
                        sQuaberelManagerProcess.Kill();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The timer is disabled and unhooked before the trace closes, so no relaunch can run and
        /// write to a stopped trace. The manager process itself is not touched here.
        /// </summary>
        protected override void OnStop()
        {
            myTimerDoctor.Enabled = false;
            myTimerDoctor.Elapsed -= new ElapsedEventHandler(myTimerDoctor_Elapsed);

            appTrace.Write(TypeTrace.DebugInfo, "Stopping Service");
            appTrace.Write(TypeTrace.DebugInfo, "Trace stopped ==================================");
            appTrace.StopTrace();

        }

        /// <summary>
        /// Restores missing files into the application folder from Update\V&lt;version&gt;: the
        /// top-level executables and libraries first, then satellite resource assemblies for the
        /// fr, pt, es and zh-Hans cultures.
        /// </summary>
        private void VerificationPresenceFichiers()
        {
            //TOP LEVEL
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "QUABERELAgent.exe");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "QUABERELAgent.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "ObsaTia.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "ElmeFen.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "GaldeRex.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "CalviLor.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "BririTor.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "DradeVio.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "SeltaVo.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "QUABERELManager.exe");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "QUABERELManager.dll");

            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "MelvoDex.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "BriveLix.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "BrinoVex.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "QUABERELScan.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "BriveDex.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "SelmeFen.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "DorviNia.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, "MiraVan.dll");


            //FR 
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"fr\QUABERELAgent.resources.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"fr\ElmeFen.resources.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"fr\SeltaVo.resources.dll");

            //PT 
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"pt\QUABERELAgent.resources.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"pt\ElmeFen.resources.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"pt\SeltaVo.resources.dll");



            //ES 
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"es\QUABERELAgent.resources.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"es\ElmeFen.resources.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"es\SeltaVo.resources.dll");

            //CH 
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"zh-Hans\QUABERELAgent.resources.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"zh-Hans\ElmeFen.resources.dll");
            TryToCopyFile(sPathAbsolute + "\\Update", sPathAbsolute, @"zh-Hans\SeltaVo.resources.dll");

            ;
        }

        private void TryToCopyFile(string sourceFolder, string destFolder, string fileName)
        {
            try
            {
                if (!File.Exists(destFolder + "\\" + fileName))
                {
                    // The message is logged as a DebugError whenever the file is missing, even
                    // when the copy below then restores it.
                    appTrace.Write(TypeTrace.DebugError, "The file " + fileName + " does not exist in the application folder");
                    if (File.Exists(sourceFolder + "\\V" + versionProgramm + "\\" + fileName))
                    {
                        try
                        {
                            appTrace.Write(TypeTrace.DebugInfo, "The file exists in update folder, try to copy it");
                            // If the destination subfolder (for example fr) does not exist,
                            // File.Copy throws, and the inner catch logs the error.
                            File.Copy(sourceFolder + "\\V" + versionProgramm + "\\" + fileName, destFolder + "\\" + fileName, true);
                        }
                        catch (Exception ex)
                        {
                            appTrace.Write(TypeTrace.Error, "Error while copying file: " + ex.Message);
                        }
                    }
                }
            }
            catch
            {
                // Any other failure, such as an invalid path, is discarded so that the calling
                // method can go on to the next file.
                ;
            }

        }

    }
}
