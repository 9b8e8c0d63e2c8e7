/*
 * Runs an alert range scan on a background thread, using settings read from the stored
 * configuration, and writes a trace log around it. The constructor starts the trace and wires the
 * worker's DoWork and completion handlers. Start loads the parameters, sets bIsStarted and
 * launches the worker, which builds a scan object from the range settings and runs it. When the
 * worker finishes, the flag clears and the trace stops.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Quaberel.DataCollectionIntelligence.Snmp;
using System.IO;

namespace QUABEREL.Alert
{
    public class ObsaTia
    {
        /// <summary>
        /// Directory of the running assembly with any trailing backslash removed, so that appending
        /// a separator gives a single backslash.
        /// </summary>
        private string sPathAbsolute = Path.GetDirectoryName(Assembly
                .GetExecutingAssembly().Location).TrimEnd('\\');
        /// <summary>
        /// The trace folder is the Traces subfolder next to the assembly.
        /// </summary>
        private string sPathLogFiles = Path.GetDirectoryName(Assembly
                .GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
        private string sSNMPCommunity = string.Empty;
        private int iSNMPTimeOut = 500;
        private int iSNMPRetries = 0;
        private int iRangeConnection = 5;
        private int iRangeTimeout = 250;
        private string versionProgramm = Assembly
                .GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly
                .GetExecutingAssembly().GetName().Version.Minor.ToString() + "." + Assembly
                .GetExecutingAssembly().GetName().Version.Build.ToString() + "." + Assembly
                .GetExecutingAssembly().GetName().Version.MinorRevision.ToString();

		private Quaberel.DataCollectionIntelligence.Functions.AppTrace appTrace = new Quaberel.DataCollectionIntelligence.Functions.AppTrace();
		private BackgroundWorker backgroundWorkerRange;

		public bool bIsStarted
        { get; set; }

		private Quaberel.DataCollectionIntelligence.Snmp.IApi api;

		public ObsaTia(Quaberel.DataCollectionIntelligence.Snmp.IApi api)
		{
			this.api = api;

			appTrace.StartTrace(sPathLogFiles, "ObsaTia", 0, false);
			backgroundWorkerRange = new BackgroundWorker();
            backgroundWorkerRange.WorkerReportsProgress = true;
            backgroundWorkerRange.WorkerSupportsCancellation = true;
		
			backgroundWorkerRange.DoWork += new DoWorkEventHandler(StartRangeAlert);
			backgroundWorkerRange.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FinishedRangeAlert);

            appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Important, "Trace started ==================================");
            appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Important, "Version QUABEREL Alert: " + versionProgramm);
        }

		/// <summary>
		/// Only sets the worker's pending-cancel request, which the DoWork handler must read for it
		/// to take effect.
		/// </summary>
		public void ObsaTiaCancel()
		{
			backgroundWorkerRange.CancelAsync();
		}

		/// <summary>
		/// Calling this again while the worker is still busy makes RunWorkerAsync throw
		/// InvalidOperationException, so callers can check bIsStarted first.
		/// </summary>
		public void Start()
		{
            appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Important, "===== Alert scan started =====");

			appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Important, "Start Alert scheduler");
            bIsStarted = true;

			QUABEREL.Config.QUABERELConfSettings quaberelParameters = new QUABEREL.Config.QUABERELConfSettings(appTrace);
			quaberelParameters.GetParameter();
            sSNMPCommunity = quaberelParameters.QuaberelParameter.Community;
            iSNMPTimeOut = quaberelParameters.QuaberelParameter.SnmpTimeout;
            iSNMPRetries = quaberelParameters.QuaberelParameter.SnmpRetries;
            iRangeConnection = quaberelParameters.QuaberelParameter.RangeConnection;
            // The range timeout is set to 250 here rather than taken from the configuration.
            iRangeTimeout = 250;

            backgroundWorkerRange.RunWorkerAsync();

        }

        #region Lanzar alerta
        private void StartRangeAlert(object sender, DoWorkEventArgs e)
		{
			appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Important, "Start Range Alert");
			QUABEREL.Printer.QUABERELScan scanRange = new QUABEREL.Printer.QUABERELScan(appTrace, api);

            scanRange.iRangeConnection = iRangeConnection;
            scanRange.iRangeTimeout = iRangeTimeout;
            scanRange.task = Quaberel.DataCollectionIntelligence.Functions.Task.Alert;
            scanRange.sParameter1 = "";
            scanRange.sOperationId = "";
            scanRange.sRequester = "";

			// Exceptions are caught and logged inside DoWork, so the completion handler still
			// runs, with no error attached to its arguments.
			try
			{
				scanRange.StartScanRange();
			}
			catch (System.Exception error)
			{
				appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Exception, "Range Alert exception: " + error.Message);
			}
		}

		private void FinishedRangeAlert(object sender, RunWorkerCompletedEventArgs e)
		{
            // Runs after every DoWork return, so the flag clears whether the scan succeeded or
            // failed.
            bIsStarted = false;
			appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Important, "End Range Alert");
			appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Important, "===== Alert scan ended =====");
			appTrace.StopTrace();
        }
        #endregion

    }
}
