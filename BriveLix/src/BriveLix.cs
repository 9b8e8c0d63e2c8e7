/*
 * Runs an SNMP mibwalk on a background worker and reports its progress to the agent's server.
 * Start reads the linked server name, protocol and SNMP settings from configuration, then launches
 * the worker, which calls StartMibwalk. When an operation id is set, StartMibwalk sends status 2
 * to the server through ElmeFen before scanning, and FinishedMibwalk sends status 3 once the
 * worker completes. bIsStarted is true from Start until the run ends. The trace opened in the
 * constructor is shared by the config readers, the scanner and the status updates, and
 * FinishedMibwalk closes it.
 */
using System;
using System.Reflection;
using System.IO;
using System.ComponentModel;

using QUABEREL.Config;
using QUABEREL.Communication;
using QUABEREL.ElmeFen;
using QUABEREL.Printer;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace QUABEREL.Mibwalk
{
    using ElmeFen = QUABEREL.Communication.ElmeFen;
    public class BriveLix
    {
        // VERSION_UPDATE
        private string versionProgramm = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "."
                                       + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "."
                                       + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "."
                                       + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();

        // Pathes and logs
        private string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        /// <summary>
        /// Trace folder next to the executing assembly, passed to StartTrace in the constructor.
        /// </summary>
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";

        /// <summary>
        /// One trace instance is handed to every helper created here, so all messages of a run go
        /// to the same log until StopTrace in FinishedMibwalk.
        /// </summary>
        private AppTrace appTrace = new AppTrace();
        /// <summary>
        /// Runs StartMibwalk off the caller's thread, so Start returns as soon as the scan is
        /// queued.
        /// </summary>
        private BackgroundWorker backgroundWorkerRange;
        private IApi api = null;
        
        /// <summary>
        /// Set at the top of Start and cleared either when no server is linked or when
        /// FinishedMibwalk runs.
        /// </summary>
        public bool bIsStarted { get; set; }

        // SERVER PARAM
        public string sParameter1 { get; set; }
        public string sParameter2 { get; set; }
        public string sParameter3 { get; set; }
        public string sParameter4 { get; set; }
        public string sParameter5 { get; set; }
        /// <summary>
        /// An empty id skips both status updates; the scan itself still runs.
        /// </summary>
        public string sOperationId { get; set; }
        public string sRequester { get; set; }

        // COMMUNICATION PARAM
        public string sAgentId { get; set; }
        /// <summary>
        /// Agent id and code are set on each ElmeFen instance and also passed to SetOperations.
        /// </summary>
        public string sPukCode { get; set; }
        private string sSNMPCommunity = string.Empty;
        /// <summary>
        /// Filled by Start with the server name and protocol name, then read by both status updates
        /// on other threads.
        /// </summary>
        private ActiveServer activeServer = new ActiveServer();


        // PARAM
        private int iSNMPTimeOut = 500;
        private int iSNMPRetries = 0;
        private int iRangeConnection = 5;

        /// <summary>
        /// The trace must start before the first Write below, and the worker events are wired once
        /// here so each run reuses the same handlers.
        /// </summary>
        public BriveLix(IApi api)
        {
            this.api = api;
            this.appTrace.StartTrace(this.sPathLogFiles, "BriveLix", 0, false);
            this.backgroundWorkerRange = new BackgroundWorker();
            this.backgroundWorkerRange.WorkerReportsProgress = true;
            this.backgroundWorkerRange.WorkerSupportsCancellation = true;
            // BackgroundWorker raises DoWork on a thread-pool thread and RunWorkerCompleted after
            // DoWork returns or throws.
            this.backgroundWorkerRange.DoWork += new DoWorkEventHandler(this.StartMibwalk);
            this.backgroundWorkerRange.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FinishedMibwalk);

            this.appTrace.Write(TypeTrace.Msg, "Trace started ==================================");
            this.appTrace.Write(TypeTrace.Msg, "Version QUABEREL Mibwalk: " + this.versionProgramm);
        }

        public void Start()
        {
            this.appTrace.Write(TypeTrace.Msg, "===== Mibwalk started =====");

            // Start mibwalk scheduler
            this.appTrace.Write(TypeTrace.Msg, "Start mibwalk scheduler");
            // Set before the server check so callers see the run as active while configuration is
            // read.
            this.bIsStarted = true;


            QUABERELConfAgent configAgent = new QUABERELConfAgent(appTrace);

            configAgent.GetServer();
            this.activeServer.ServerName = configAgent.AgentServer;


            // Stop mibwalk schedule because server link to agent is empty
            if (this.activeServer.ServerName == "")
            {
                this.appTrace.Write(TypeTrace.Warning, "QUABEREL Agent is not linked to a server");
                this.appTrace.Write(TypeTrace.Msg, "===== Mibwalk ended =====");
                // No worker is launched on this path, so FinishedMibwalk never runs and the flag
                // must be cleared here; the trace stays open.
                this.bIsStarted = false;
            }
            else
            {
                QUABERELConfSettings configSettings = new QUABERELConfSettings(appTrace);


                // Get the server protocol
                this.activeServer.ServerProtocol = configSettings.GetProtocol();
                // The configured protocol value is converted to its name before being stored for
                // the status updates.
                this.activeServer.ServerProtocol = AppProtocol.GetProtocolName(this.activeServer.ServerProtocol);

                // Get the QUABEREL params
                QUABERELConfSettings configParameter = new QUABERELConfSettings(appTrace);
                configParameter.GetParameter();
                this.sSNMPCommunity = configParameter.QuaberelParameter.Community;
                this.iSNMPTimeOut = configParameter.QuaberelParameter.SnmpTimeout;
                this.iSNMPRetries = configParameter.QuaberelParameter.SnmpRetries;
                this.iRangeConnection = configParameter.QuaberelParameter.RangeConnection;

                // BackgroundWorker throws InvalidOperationException if the worker is still busy
                // from a previous run.
                this.backgroundWorkerRange.RunWorkerAsync();
            }

        }

        // Start mibwalk
        private void StartMibwalk(object sender, DoWorkEventArgs e)
        {
            this.appTrace.Write(TypeTrace.Msg, "Start Mibwalk");
            // The scanner gets the shared trace and the api passed to the constructor, plus the
            // operation fields copied below.
            QUABERELScan scanner = new QUABERELScan(appTrace, this.api);
            scanner.task = Quaberel.DataCollectionIntelligence.Functions.Task.Mibwalk;
            scanner.sParameter1 = this.sParameter1;
            scanner.sOperationId = this.sOperationId;
            scanner.sRequester = this.sRequester;
            
            // Set operation 2
            if (this.sOperationId != "")
            {
                this.appTrace.Write(TypeTrace.Msg, string.Format("Start set operation 'Mibwalk' {0} to view 2 [Started]", this.sOperationId));
                try
                {
                    ElmeFen communication = new ElmeFen(appTrace);
                    communication.agentID = this.sAgentId;
                    communication.pukCode = this.sPukCode;
                    communication.arrayOperation.Clear();
                    Operation operation = new Operation();
                    operation.IdOperation = this.sOperationId;
                    // Status 2 marks the operation as started on the server.
                    operation.NewStatut = 2;
                    communication.arrayOperation.Add(operation);
                    communication.SetOperations(this.activeServer, this.sAgentId, this.sPukCode);
                }
                catch (Exception ex)
                {
                    // A failed status update is only logged; the scan below still runs.
                    this.appTrace.Write(TypeTrace.Error, string.Format("Exception operation 'Mibwalk' view 2 [Started]: {0}", ex.Message));
                }
                finally
                {
                    this.appTrace.Write(TypeTrace.Msg, string.Format("ENd set operation 'Mibwalk' {0} to view 2 [Started]", this.sOperationId));
                }
            }
            // Blocks the worker thread until the scan returns, and its return triggers
            // FinishedMibwalk.
            scanner.StartMibwalk();
            return;

        }

        
        /// <summary>
        /// Runs after StartMibwalk ends, including when it threw, so the finish status and trace
        /// shutdown happen in either case.
        /// </summary>
        private void FinishedMibwalk(object sender, RunWorkerCompletedEventArgs e)
        {
            // Set operation 3
            if (this.sOperationId != "")
            {
                this.appTrace.Write(TypeTrace.Msg, string.Format("Start set operation 'Mibwalk' {0} to view 3 [Finished]", this.sOperationId));
                try
                {
                    ElmeFen communication = new ElmeFen(appTrace);
                    communication.agentID = this.sAgentId;
                    communication.pukCode = this.sPukCode;
                    communication.arrayOperation.Clear();
                    Operation operation = new Operation();
                    operation.IdOperation = this.sOperationId;
                    // Status 3 marks the operation as finished on the server.
                    operation.NewStatut = 3;
                    communication.arrayOperation.Add(operation);
                    communication.SetOperations(this.activeServer, this.sAgentId, this.sPukCode);
                }
                catch (Exception ex)
                {
                    this.appTrace.Write(TypeTrace.Error, string.Format("Exception operation 'Mibwalk' view 3 [Finished]: {0}", ex.Message));
                }
                finally
                {
                    this.appTrace.Write(TypeTrace.Msg, string.Format("End set operation 'Mibwalk' {0} to view 3 [Finished]", this.sOperationId));
                }
            }


            // Cleared only after the finish status was attempted, so the run still counts as
            // active while the server is told.
            this.bIsStarted = false;
            this.appTrace.Write(TypeTrace.Msg, "End Mibwalk");
            this.appTrace.Write(TypeTrace.Msg, "===== Mibwalk ended =====");
            // Stopped last so every message of this run, including the end markers above, is
            // written before the trace closes.
            this.appTrace.StopTrace();
        }


    }
}
