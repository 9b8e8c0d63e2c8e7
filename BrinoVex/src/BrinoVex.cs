/*
 * Runs one parts range scan on a background thread and records its progress in a trace log under
 * the Traces folder beside the executing assembly. The constructor opens the trace and wires the
 * worker's work and completion handlers. Start reloads connection settings from configuration,
 * sets bIsStarted and launches the worker. The work handler hands those settings to a QUABEREL
 * scan, and the completion handler clears the flag and stops the trace.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Quaberel.DataCollectionIntelligence.Snmp;
using QUABEREL.Config;
using QUABEREL.Printer;
using Quaberel.DataCollectionIntelligence.Functions;

namespace QUABEREL.Parts
{
    public class BrinoVex
    {
        public bool bIsStarted { get; set; }

        BackgroundWorker backgroundWorkerRange = null;

        private string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        /// <summary>
        /// TrimEnd removes a trailing backslash from the folder, so appending "\Traces" cannot
        /// produce a doubled separator.
        /// </summary>
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";

        private String sSNMPCommunity = String.Empty;
        /// <summary>
        /// These defaults hold only until Start overwrites them from configuration.
        /// </summary>
        private int iSNMPTimeOut = 500;
        private int iSNMPRetries = 0;
        private int iRangeConnection = 5;
        private int iRangeTimeout = 250;

        private string versionProgramm = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();

        AppTrace appTrace = new AppTrace();

        Quaberel.DataCollectionIntelligence.Snmp.IApi api = null;
        public BrinoVex(Quaberel.DataCollectionIntelligence.Snmp.IApi api)
        {
            this.api = api;
            appTrace.StartTrace(sPathLogFiles, "BrinoVex", 0, false);

            this.backgroundWorkerRange = new BackgroundWorker();
            this.backgroundWorkerRange.WorkerReportsProgress = true;
            this.backgroundWorkerRange.WorkerSupportsCancellation = true;
            this.backgroundWorkerRange.DoWork += new DoWorkEventHandler(StartRangeParts);
            this.backgroundWorkerRange.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FinishedRangeParts);

            appTrace.Write(TypeTrace.verbose, "Trace started ==================================");
            appTrace.Write(TypeTrace.verbose, "Version QUABEREL Parts: " + versionProgramm);


        }

        public void Start()
        {
            appTrace.Write(TypeTrace.verbose, "===== Parts scan started =====");
            appTrace.Write(TypeTrace.verbose, "Start Parts scheduler");
            bIsStarted = true;

            QUABERELConfSettings config = new QUABERELConfSettings(appTrace);
            config.GetParameter();
            sSNMPCommunity = config.QuaberelParameter.Community;
            iSNMPTimeOut = config.QuaberelParameter.SnmpTimeout;
            iSNMPRetries = config.QuaberelParameter.SnmpRetries;
            iRangeConnection = config.QuaberelParameter.RangeConnection;
            // The range timeout is fixed at 250 rather than read from configuration like the other
            // settings.
            iRangeTimeout = 250;

            // RunWorkerAsync throws InvalidOperationException if the worker is still busy, so
            // Start must not be called again while a scan runs.
            this.backgroundWorkerRange.RunWorkerAsync();
        }

        private void StartRangeParts(object sender, DoWorkEventArgs e)
        {
            appTrace.Write(TypeTrace.verbose, "Start Range Parts");

            QUABERELScan parts = new QUABERELScan(appTrace, api);
            parts.iRangeConnection = iRangeConnection;
            parts.iRangeTimeout = iRangeTimeout;
            parts.task = Quaberel.DataCollectionIntelligence.Functions.Task.Parts;
            parts.sParameter1 = "";
            parts.sOperationId = "";
            parts.sRequester = "";

            // Scan exceptions are caught and traced here, so the worker still completes normally
            // and the completion handler always runs.
            try
            {
                parts.StartScanRange();
            }
            catch(Exception ex)
            {
                appTrace.Write(TypeTrace.error, "Range Parts exception: " + ex.Message);
            }
            
        }

        private void FinishedRangeParts(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on worker completion whether or not the scan succeeded, marking the scanner as
            // idle.
            bIsStarted = false;
            appTrace.Write(TypeTrace.verbose, "End Range Parts");
            appTrace.Write(TypeTrace.verbose, "===== Parts scan ended =====");

            appTrace.StopTrace();
        }
    }
}
