/*
 * Runs one supply scan over a network range on a background thread and logs it to a trace folder
 * beside the executing assembly. The constructor opens the trace and wires the worker's handlers.
 * Start reads settings from the configuration, sets bIsStarted and launches the worker. The worker
 * runs a QUABERELScan set to Task.Supply. When it finishes, the completion handler clears
 * bIsStarted and stops the trace.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;

using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Snmp;

using QUABEREL.Config;
using QUABEREL.Printer;

namespace QUABEREL.Supply
{
    public class SelmeFen
    {
        /// <summary>
        /// Set true by Start and cleared by FinishedRangeSupply, so it is true while a scan is
        /// running.
        /// </summary>
        public bool bIsStarted { get; set; }

        private BackgroundWorker backgroundWorkerRange;

        private string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        /// <summary>
        /// The Traces folder sits under the assembly's directory, and TrimEnd keeps the path from
        /// getting a doubled backslash.
        /// </summary>
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";

        string sSNMPCommunity = string.Empty;
        int iSNMPTimeOut = 500;
        int iSNMPRetries = 0;

        int iRangeConnection = 5;
        int iRangeTimeout = 250;

        private string versionProgramm = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." +
                                         Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." +
                                         Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." +
                                         Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();

        private Quaberel.DataCollectionIntelligence.Functions.AppTrace appTrace = new Quaberel.DataCollectionIntelligence.Functions.AppTrace();

        private Quaberel.DataCollectionIntelligence.Snmp.IApi api = null;

        public SelmeFen(Quaberel.DataCollectionIntelligence.Snmp.IApi api)
        {
            // Opened before any Write so the startup lines below are recorded.
            appTrace.StartTrace(sPathLogFiles, "SelmeFen", 0, false);

            this.api = api;

            backgroundWorkerRange = new BackgroundWorker();
            backgroundWorkerRange.WorkerReportsProgress = true;
            backgroundWorkerRange.WorkerSupportsCancellation = true;
            // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised after it returns.
            backgroundWorkerRange.DoWork += new System.ComponentModel.DoWorkEventHandler(this.StartRangeSupply);
            backgroundWorkerRange.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.FinishedRangeSupply);

            // Add a trace
            appTrace.Write(TypeTrace.DEBUG, "Trace started ==================================");

            appTrace.Write(TypeTrace.DEBUG, "Version QUABEREL Supply: " + versionProgramm);
        }

        public void Start()
        {
            appTrace.Write(TypeTrace.DEBUG, "===== Supply scan started =====");

            appTrace.Write(TypeTrace.DEBUG, "Start Supply scheduler");

            bIsStarted = true;

            QUABERELConfSettings kpaxconfsettings = new QUABERELConfSettings(appTrace);
            // Must run before the QuaberelParameter values below are read.
            kpaxconfsettings.GetParameter();

            sSNMPCommunity = kpaxconfsettings.QuaberelParameter.Community;
            iSNMPTimeOut = kpaxconfsettings.QuaberelParameter.SnmpTimeout;
            iSNMPRetries = kpaxconfsettings.QuaberelParameter.SnmpRetries;

            iRangeConnection = kpaxconfsettings.QuaberelParameter.RangeConnection;
            // Reset to 250 on every start rather than taken from the configuration.
            iRangeTimeout = 250;

            // RunWorkerAsync throws InvalidOperationException if the worker is still busy, so
            // Start must not be called again until the previous scan has completed.
            backgroundWorkerRange.RunWorkerAsync();
        }

        private void StartRangeSupply(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            appTrace.Write(TypeTrace.DEBUG, "Start Range Supply");

            // The scan is built on the worker thread, using the range values Start copied into
            // fields.
            QUABERELScan kpaxscan = new QUABERELScan(appTrace, api);

            kpaxscan.iRangeConnection = iRangeConnection;
            kpaxscan.iRangeTimeout = iRangeTimeout;

            kpaxscan.task = Task.Supply;

            kpaxscan.sParameter1 = "";

            kpaxscan.sOperationId = "";
            kpaxscan.sRequester = "";

            try
            {
                kpaxscan.StartScanRange();
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.ERROR, "Range Supply exception: " + ex.Message);
            }
        }

        private void FinishedRangeSupply(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            bIsStarted = false;

            appTrace.Write(TypeTrace.DEBUG, "End Range Supply");

            appTrace.Write(TypeTrace.DEBUG, "===== Supply scan ended =====");

            appTrace.StopTrace();
        }

    }
}
