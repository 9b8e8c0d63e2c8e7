/*
 * Runs a meter scan in the background each time Start is called. The constructor opens a trace log
 * in a Traces folder beside the assembly and wires a BackgroundWorker to two handlers. Start
 * reloads SNMP and range settings from configuration and launches the worker. The worker passes
 * the range settings to a QUABERELScan and runs it, and the completion handler clears bIsStarted
 * and stops the trace. bIsStarted is the shared flag that marks a scan in progress.
 */
using System;
using System.Runtime.CompilerServices;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Printer;
using QUABEREL.Config;
using Quaberel.DataCollectionIntelligence.Snmp;
using System.ComponentModel;
using System.Reflection;
using System.IO;

namespace QUABEREL.Meters
{
    public class MelvoDex
    {
        private BackgroundWorker? backgroundWorkerRange;
        public bool bIsStarted { get; set; }
        private string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!.TrimEnd('\\');
        /// <summary>
        /// TrimEnd drops any trailing backslash, so appending @"\Traces" yields exactly one
        /// separator.
        /// </summary>
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!.TrimEnd('\\') + @"\Traces";
        private string sSNMPCommunity = string.Empty;
        private int iSNMPTimeOut = 500;
        private int iSNMPRetries = 0;
        private int iRangeConnection = 5;
        private int iRangeTimeout = 250;
        private string versionProgramm = Assembly.GetExecutingAssembly().GetName().Version!.Major.ToString() + "."
                                            + Assembly.GetExecutingAssembly().GetName().Version!.Minor.ToString() + "."
                                            + Assembly.GetExecutingAssembly().GetName().Version!.Build.ToString() + "."
                                            + Assembly.GetExecutingAssembly().GetName().Version!.MinorRevision.ToString();
        private AppTrace appTrace = new AppTrace();
        private IApi api = null;

        public MelvoDex(IApi api)
        {
            // The trace is started first so the constructor's own messages below reach the log
            // file.
            appTrace.StartTrace(sPathLogFiles, "MelvoDex", 0, false);
            this.api = api;
            backgroundWorkerRange = new BackgroundWorker();
            backgroundWorkerRange.WorkerReportsProgress = true;
            backgroundWorkerRange.WorkerSupportsCancellation = true;
            // DoWork runs on a thread-pool thread, and RunWorkerCompleted is raised once it
            // returns.
            backgroundWorkerRange.DoWork += new DoWorkEventHandler(StartRangeMeters);
            backgroundWorkerRange.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FinishedRangeMeters);

            appTrace.Write(TypeTrace.Info, "Trace started ==================================");
            appTrace.Write(TypeTrace.Info, "Version QUABEREL Meters: " + versionProgramm);
        }

        public void Start()
        {
            appTrace.Write(TypeTrace.Info, "===== Meter scan started =====");
            appTrace.Write(TypeTrace.Info, "Start Meters scheduler");
            // Set before the worker starts, so callers see the scan as running until
            // FinishedRangeMeters clears it.
            bIsStarted = true;
            QUABERELConfSettings quaberelConfSettings = new QUABERELConfSettings(appTrace);
            
            // Load Parameters
            quaberelConfSettings.GetParameter();
            sSNMPCommunity = quaberelConfSettings.QuaberelParameter.Community;
            iSNMPTimeOut = quaberelConfSettings.QuaberelParameter.SnmpTimeout;
            iSNMPRetries = quaberelConfSettings.QuaberelParameter.SnmpRetries;
            iRangeConnection = quaberelConfSettings.QuaberelParameter.RangeConnection;
            // The range timeout is always reset to 250 here rather than read from configuration.
            iRangeTimeout = 250;
            // RunWorkerAsync throws InvalidOperationException if the previous scan is still
            // running, so Start must not overlap a busy scan.
            backgroundWorkerRange.RunWorkerAsync();
        }

        private void StartRangeMeters(object? sender, DoWorkEventArgs e)
        {
            appTrace.Write(TypeTrace.Info, "Start Range Meters");
            QUABERELScan quaberelScan = new QUABERELScan(appTrace, api);
            quaberelScan.iRangeConnection = iRangeConnection;
            quaberelScan.iRangeTimeout = iRangeTimeout;
            quaberelScan.task = Quaberel.DataCollectionIntelligence.Functions.Task.Meters;
            quaberelScan.sParameter1 = "";
            quaberelScan.sOperationId = "";
            quaberelScan.sRequester = "";

            try
            {                
                quaberelScan.StartScanRange();
            }
            catch 
            (Exception ex)
            {
                appTrace.Write(TypeTrace.Error, "Range Meters exception: " + ex.Message);
            }
        }

        private void FinishedRangeMeters(object? sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared whether the scan succeeded or threw.
            bIsStarted = false;
            appTrace.Write(TypeTrace.Info, "End Range Meters");
            appTrace.Write(TypeTrace.Info, "===== Meter scan ended =====");
            // The trace is started only in the constructor but stopped after every scan.
            appTrace.StopTrace();
        }
    }
}
