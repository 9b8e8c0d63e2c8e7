/*
 * Runs a log-file scan on a background worker once the agent's configured server has been found,
 * and reports the scan's operation status to that server before and after it runs. Start reads the
 * server name and protocol into activeServer, then launches the worker. StartLogFile sends status
 * 2 when an operation id is set, then runs the scan. FinishedLogFile sends status 3, clears
 * bIsStarted and stops the trace. The public properties are read by the handlers while they run,
 * so callers set them before calling Start.
 */
using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using QUABEREL.Config;
using QUABEREL.Communication;
using QUABEREL.ElmeFen;
using QUABEREL.Printer;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace QUABEREL.Trace
{
    using ElmeFen = QUABEREL.Communication.ElmeFen;
    public class DorviNia
    {
        #region Member Fields
        /// <summary>
        /// DoWork runs StartLogFile off the calling thread, and RunWorkerCompleted runs
        /// FinishedLogFile when it ends.
        /// </summary>
        BackgroundWorker backgroundWorkerRange;

        string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        /// <summary>
        /// The assembly directory is trimmed of a trailing backslash so the appended segment has a
        /// single separator, e.g. "C:\App" becomes "C:\App\Traces".
        /// </summary>
        string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";

        string versionProgramm = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." +
            Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." +
            Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." +
            Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();

        /// <summary>
        /// Start fills in this object and both worker handlers pass it to SetOperations, so the
        /// handlers depend on Start having run first.
        /// </summary>
        ActiveServer activeServer = new ActiveServer();

        AppTrace appTrace = new AppTrace();
        IApi api = null;
        #endregion Member Fields
        #region Public methodes
        public DorviNia(IApi api)
        {
            // The trace is opened before anything else so that every later Write goes to the
            // Traces folder.
            appTrace.StartTrace(sPathLogFiles, "DorviNia", 0, false);
            this.api = api;

            backgroundWorkerRange = new BackgroundWorker();
            backgroundWorkerRange.WorkerReportsProgress = true;
            backgroundWorkerRange.WorkerSupportsCancellation = true;
            backgroundWorkerRange.DoWork += new DoWorkEventHandler(this.StartLogFile);
            backgroundWorkerRange.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.FinishedLogFile);

            appTrace.Write(TypeTrace.Info, "Trace started ==================================");
            appTrace.Write(TypeTrace.Info, "Version QUABEREL Trace: " + versionProgramm);
        }

        public void Start()
        {
            appTrace.Write(TypeTrace.Info, "===== LogFile started =====");
            appTrace.Write(TypeTrace.Info, "Start LogFile scheduler");
            // Set before the config check; it goes back to false either here on a missing server
            // or in FinishedLogFile.
            bIsStarted = true;

            QUABERELConfAgent xmldoc = new QUABERELConfAgent(appTrace);
            xmldoc.GetServer();
            activeServer.ServerName = xmldoc.AgentServer;
            // With no server name the worker is not started, so FinishedLogFile never runs and the
            // trace stays open.
            if (activeServer.ServerName == "")
            {
                appTrace.Write(TypeTrace.Warning,"QUABEREL Agent is not linked to a server");
                appTrace.Write(TypeTrace.Info, "===== LogFile ended =====");
                bIsStarted = false;
            }
            else
            {
                QUABERELConfSettings xmldocSettings = new QUABERELConfSettings(appTrace);
                activeServer.ServerProtocol = xmldocSettings.GetProtocol();
                // Replaces the raw protocol value from the settings with the name that
                // GetProtocolName returns for it.
                activeServer.ServerProtocol = AppProtocol.GetProtocolName(activeServer.ServerProtocol);
                // BackgroundWorker throws InvalidOperationException if it is still busy, so Start
                // must not be called again until the scan finishes.
                backgroundWorkerRange.RunWorkerAsync();
            }
        }
        private void StartLogFile(object sender, DoWorkEventArgs e)
        {
            appTrace.Write(TypeTrace.Info, "Start LogFile");
            // The scan takes copies of the current property values, so changes made after this
            // point do not reach it.
            QUABERELScan quaberelLogFile = new QUABERELScan(appTrace, api);
            quaberelLogFile.task = Quaberel.DataCollectionIntelligence.Functions.Task.Trace;
            quaberelLogFile.sParameter1 = sParameter1;
            quaberelLogFile.sOperationId = sOperationId;
            quaberelLogFile.sRequester = sRequester;

            // The status report is attempted only when an operation id is set. Any failure is
            // logged and caught, so the scan below still runs.
            if(sOperationId != "")
            {
                appTrace.Write(TypeTrace.Info, string.Format("Start set operation 'LogFile' {0} to view 2 [Started]", sOperationId));
                try
                {
                    ElmeFen quaberelCom = new ElmeFen(appTrace);
                    quaberelCom.agentID = sAgentId;
                    quaberelCom.pukCode = sPukCode;

                    // Clearing the list ensures this operation is the only one sent.
                    quaberelCom.arrayOperation.Clear();
                    Operation operation = new Operation();
                    operation.IdOperation = sOperationId;
                    operation.NewStatut = (int)2;	// to view 2 [Started]
                    quaberelCom.arrayOperation.Add(operation);

                    quaberelCom.SetOperations(activeServer, sAgentId, sPukCode);
                }
                catch (Exception exp)
                {
                    appTrace.Write(TypeTrace.Error, string.Format("Exception operation 'LogFile' view 2 [Started]: {0}", exp.Message));
                }
                finally
                {
                    appTrace.Write(TypeTrace.Info, string.Format("End set operation 'LogFile' {0} to view 2 [Started]", sOperationId));
                }
            }
            // An exception thrown by the scan is captured by the worker, and FinishedLogFile still
            // runs afterwards.
            quaberelLogFile.StartLogFile();
        }

        private void FinishedLogFile(object sender, RunWorkerCompletedEventArgs e)
        {
            if(sOperationId != "")
            {
                appTrace.Write(TypeTrace.Info, string.Format("Start set operation 'LogFile' {0} to view 3 [Finished]", sOperationId));
                try
                {
                    ElmeFen quaberelCom = new ElmeFen(appTrace);
                    quaberelCom.agentID = sAgentId;
                    quaberelCom.pukCode = sPukCode;

                    quaberelCom.arrayOperation.Clear();
                    Operation operation = new Operation();
                    operation.IdOperation = sOperationId;
                    operation.NewStatut = (int)3;	// to view 3 [Finished]
                    quaberelCom.arrayOperation.Add(operation);
                    quaberelCom.SetOperations(activeServer, sAgentId, sPukCode);
                }
                catch (Exception exp)
                {
                    appTrace.Write(TypeTrace.Error, string.Format("Exception operation 'LogFile' view 3 [Finished]: {0}", exp.Message));
                }
                finally
                {
                    appTrace.Write(TypeTrace.Info, string.Format("End set operation 'LogFile' {0} to view 3 [Finished]", sOperationId));
                }
            }
            // Cleared only after the status-3 report, so anything that polls bIsStarted sees false
            // after that report has been tried. StopTrace is called last so the closing messages
            // are still written.
            bIsStarted = false;
            appTrace.Write(TypeTrace.Info, "End LogFile");
            appTrace.Write(TypeTrace.Info, "===== LogFile ended =====");
            appTrace.StopTrace();
        }

        #endregion Public methodes
        #region Public propertie
        public bool bIsStarted
        {
            get; set;
        }
        public string sParameter1
        {
            get; set;
        }
        public string sParameter2
        {
            get; set;
        }
        public string sParameter3
        {
            get; set;
        }
        public string sParameter4
        {
            get; set;
        }
        public string sParameter5
        {
            get; set;
        }
        /// <summary>
        /// An empty string turns off both status reports.
        /// </summary>
        public string sOperationId
        {
            get; set;
        }
        public string sRequester
        {
            get; set;
        }
        /// <summary>
        /// This value and sPukCode are given to ElmeFen and passed to SetOperations for every
        /// status report.
        /// </summary>
        public string sAgentId
        {
            get; set;
        }
        public string sPukCode
        {
            get; set;
        }
        #endregion Public propertie
    }
}
