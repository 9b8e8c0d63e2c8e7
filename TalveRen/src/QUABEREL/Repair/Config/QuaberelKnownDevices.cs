/*
 * Stores the program's local settings in SQLite files kept in the folder of the running assembly.
 * Scheduler rows and a queue of operations live in QUABERELSchedulers.dtb, a list of IP address
 * strings in QUABERELIp.dtb, and two version strings in QUABERELSettings.dtb. Each class builds
 * its connection string in its constructor and opens and closes a new connection on every call, so
 * no connection is shared between methods or instances. Read methods fill public fields or lists
 * on the instance, and each GetConfigurationAsText calls its reader first and then renders those
 * values as tab-indented text. Write methods take the current field or list contents and write
 * them as table rows; database errors are logged through the AppTrace and never rethrown.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using CalviLor.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;

namespace QUABEREL.Repair.Config
{
    /// <summary>
    /// Holds six scheduler slots, one for each TypeScheduler value from 1 to 6, which GetSchedulers
    /// fills from the Scheduler table. It also holds a separate list, QuaberelSchedulers, which is
    /// what SetSchedulers writes back.
    /// </summary>
    public class QUABERELConfSchedulers
    {
        /// <summary>
        /// GetSchedulers never touches this list, so it stays empty until a caller adds entries.
        /// </summary>
        public List<QUABERELConfScheduler> QuaberelSchedulers = new List<QUABERELConfScheduler>();

        /// <summary>
        /// Each slot starts with the defaults of QUABERELConfScheduler (type 0, not activated,
        /// empty strings) and keeps them if the table has no row of that type.
        /// </summary>
        public QUABERELConfScheduler QuaberelSchedulerDiscovery = new QUABERELConfScheduler();
        public QUABERELConfScheduler QuaberelSchedulerMeter = new QUABERELConfScheduler();
        public QUABERELConfScheduler QuaberelSchedulerSupply = new QUABERELConfScheduler();
        public QUABERELConfScheduler QuaberelSchedulerPart = new QUABERELConfScheduler();
        public QUABERELConfScheduler QuaberelSchedulerAlert = new QUABERELConfScheduler();
        public QUABERELConfScheduler QuaberelSchedulerUpdate = new QUABERELConfScheduler();

        /// <summary>
        /// Folder of the running assembly with any trailing backslash removed; the constructor
        /// appends the database file name to it.
        /// </summary>
        string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        string sLogFileName = string.Empty;
        string sConnexion = string.Empty;

        /// <summary>
        /// Every method of this class writes to it without a null check, so the AppTrace passed in
        /// must not be null.
        /// </summary>
        AppTrace appTrace = null;

        public QUABERELConfSchedulers(AppTrace _appTrace)
        {
            appTrace = _appTrace;

            // Example: with the assembly in C:\App this gives
            // uri=file:C:\App\QUABERELSchedulers.dtb. The Version and busy_timeout settings are
            // handed to the SQLite provider as they stand.
            sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSchedulers.dtb";
        }

        /// <summary>
        /// Copies each Scheduler row into the slot that matches its TypeScheduler. Rows arrive in
        /// ascending type order, so if two rows share a type the later one overwrites the slot.
        /// Rows with a type outside 1 to 6 are skipped. The slots are not reset first, so a slot
        /// with no row keeps whatever it held before the call. An error stops the loop, keeps the
        /// slots filled so far, and is only logged.
        /// </summary>
        public void GetSchedulers()
        {
            appTrace.Write(TypeTrace.Information, "GetSchedulers start");
            SqliteConnection oConnection = new SqliteConnection();
            oConnection.ConnectionString = sConnexion;

            string sSqlQuery = String.Empty;

            try
            {
                // Opening is inside the try block, so a missing or locked database file is logged
                // like any other error.
                oConnection.Open();

                sSqlQuery = "select * from Scheduler order by TypeScheduler asc";
                IDbCommand oCommand = oConnection.CreateCommand();
                oCommand.CommandText = sSqlQuery;
                // If any of the typed reads below throws, the remaining rows are skipped and the
                // catch block logs the message.
                IDataReader oDataReader = oCommand.ExecuteReader();
                while (oDataReader.Read())
                {
                    int iTypeScheduler = oDataReader.GetInt32(oDataReader.GetOrdinal("TypeScheduler"));
                    // Read as a boolean here; SetSchedulers writes it back as the integer 1 or 0.
                    bool iActivated = oDataReader.GetBoolean(oDataReader.GetOrdinal("Activated"));
                    string iInterval = oDataReader.GetString(oDataReader.GetOrdinal("Interval"));
                    int iValue = oDataReader.GetInt32(oDataReader.GetOrdinal("Value"));
                    long iStartTime = oDataReader.GetInt64(oDataReader.GetOrdinal("StartTime"));
                    string sWeek = oDataReader.GetString(oDataReader.GetOrdinal("Week"));

                    // Each branch writes the type as a literal instead of copying iTypeScheduler,
                    // so a slot's SchedulerType always matches its slot.
                    if (iTypeScheduler == 1)
                    {
                        QuaberelSchedulerDiscovery.SchedulerType = 1;
                        QuaberelSchedulerDiscovery.SchedulerActivated = iActivated;
                        QuaberelSchedulerDiscovery.SchedulerInterval = iInterval;
                        QuaberelSchedulerDiscovery.SchedulerValue = iValue;
                        QuaberelSchedulerDiscovery.SchedulerStartTime = iStartTime;
                        QuaberelSchedulerDiscovery.SchedulerWeek = sWeek;
                    }
                    else if (iTypeScheduler == 2)
                    {
                        QuaberelSchedulerMeter.SchedulerType = 2;
                        QuaberelSchedulerMeter.SchedulerActivated = iActivated;
                        QuaberelSchedulerMeter.SchedulerInterval = iInterval;
                        QuaberelSchedulerMeter.SchedulerValue = iValue;
                        QuaberelSchedulerMeter.SchedulerStartTime = iStartTime;
                        QuaberelSchedulerMeter.SchedulerWeek = sWeek;
                    }
                    else if (iTypeScheduler == 3)
                    {
                        QuaberelSchedulerSupply.SchedulerType = 3;
                        QuaberelSchedulerSupply.SchedulerActivated = iActivated;
                        QuaberelSchedulerSupply.SchedulerInterval = iInterval;
                        QuaberelSchedulerSupply.SchedulerValue = iValue;
                        QuaberelSchedulerSupply.SchedulerStartTime = iStartTime;
                        QuaberelSchedulerSupply.SchedulerWeek = sWeek;
                    }
                    else if (iTypeScheduler == 4)
                    {
                        QuaberelSchedulerPart.SchedulerType = 4;
                        QuaberelSchedulerPart.SchedulerActivated = iActivated;
                        QuaberelSchedulerPart.SchedulerInterval = iInterval;
                        QuaberelSchedulerPart.SchedulerValue = iValue;
                        QuaberelSchedulerPart.SchedulerStartTime = iStartTime;
                        QuaberelSchedulerPart.SchedulerWeek = sWeek;
                    }
                    else if (iTypeScheduler == 5)
                    {
                        QuaberelSchedulerAlert.SchedulerType = 5;
                        QuaberelSchedulerAlert.SchedulerActivated = iActivated;
                        QuaberelSchedulerAlert.SchedulerInterval = iInterval;
                        QuaberelSchedulerAlert.SchedulerValue = iValue;
                        QuaberelSchedulerAlert.SchedulerStartTime = iStartTime;
                        QuaberelSchedulerAlert.SchedulerWeek = sWeek;
                    }
                    else if (iTypeScheduler == 6)
                    {
                        QuaberelSchedulerUpdate.SchedulerType = 6;
                        QuaberelSchedulerUpdate.SchedulerActivated = iActivated;
                        QuaberelSchedulerUpdate.SchedulerInterval = iInterval;
                        QuaberelSchedulerUpdate.SchedulerValue = iValue;
                        QuaberelSchedulerUpdate.SchedulerStartTime = iStartTime;
                        QuaberelSchedulerUpdate.SchedulerWeek = sWeek;
                    }
                }
                // The reader is closed before the command is disposed, and both are handled before
                // the finally block closes the connection.
                oDataReader.Close();
                oDataReader.Dispose();
                oCommand.Dispose();

            }
            catch (Exception exception)
            {
                appTrace.Write(TypeTrace.Error, "GetSchedulers error: " + exception.Message);
            }
            finally
            {
                // The state is checked because Open may have thrown, leaving a connection that was
                // never opened.
                if (oConnection.State == System.Data.ConnectionState.Open) oConnection.Close();
            }
            // Logged after an error too, since the catch block does not return.
            appTrace.Write(TypeTrace.Information, "GetSchedulers end");
        }

        /// <summary>
        /// Reloads the slots from the database first, so the text shows the stored rows laid over
        /// whatever the slots held before. The six slots are then listed in a fixed order:
        /// Discovery, Meter, Supply, Part, Alert, Update. Example: Discovery with Activated true
        /// and Value 5 produces the lines "\tDiscovery", "\t\tActivated: True" and "\t\tValue: 5".
        /// </summary>
        public string GetConfigurationAsText()
        {
            appTrace.Write(TypeTrace.Information, "GetConfigurationAsText start");
            string sConfiguration = string.Empty;

            GetSchedulers();

            // A heading line is followed by one tab-indented block per slot, with a second tab on
            // each field line.
            sConfiguration = sConfiguration + "Schedulers" + Environment.NewLine;
            sConfiguration = sConfiguration + "\tDiscovery" + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tActivated: " + QuaberelSchedulerDiscovery.SchedulerActivated.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tInterval: " + QuaberelSchedulerDiscovery.SchedulerInterval + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tValue: " + QuaberelSchedulerDiscovery.SchedulerValue.ToString() + Environment.NewLine;
            // StartTime is printed as the raw stored integer, with no conversion to a date or
            // time.
            sConfiguration = sConfiguration + "\t\tStartTime: " + QuaberelSchedulerDiscovery.SchedulerStartTime.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tWeek: " + QuaberelSchedulerDiscovery.SchedulerWeek + Environment.NewLine;

            sConfiguration = sConfiguration + "\tMeter" + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tActivated: " + QuaberelSchedulerMeter.SchedulerActivated.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tInterval: " + QuaberelSchedulerMeter.SchedulerInterval + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tValue: " + QuaberelSchedulerMeter.SchedulerValue.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tStartTime: " + QuaberelSchedulerMeter.SchedulerStartTime.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tWeek: " + QuaberelSchedulerMeter.SchedulerWeek + Environment.NewLine;

            sConfiguration = sConfiguration + "\tSupply" + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tActivated: " + QuaberelSchedulerSupply.SchedulerActivated.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tInterval: " + QuaberelSchedulerSupply.SchedulerInterval + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tValue: " + QuaberelSchedulerSupply.SchedulerValue.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tStartTime: " + QuaberelSchedulerSupply.SchedulerStartTime.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tWeek: " + QuaberelSchedulerSupply.SchedulerWeek + Environment.NewLine;

            sConfiguration = sConfiguration + "\tPart" + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tActivated: " + QuaberelSchedulerPart.SchedulerActivated.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tInterval: " + QuaberelSchedulerPart.SchedulerInterval + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tValue: " + QuaberelSchedulerPart.SchedulerValue.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tStartTime: " + QuaberelSchedulerPart.SchedulerStartTime.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tWeek: " + QuaberelSchedulerPart.SchedulerWeek + Environment.NewLine;

            sConfiguration = sConfiguration + "\tAlert" + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tActivated: " + QuaberelSchedulerAlert.SchedulerActivated.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tInterval: " + QuaberelSchedulerAlert.SchedulerInterval + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tValue: " + QuaberelSchedulerAlert.SchedulerValue.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tStartTime: " + QuaberelSchedulerAlert.SchedulerStartTime.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tWeek: " + QuaberelSchedulerAlert.SchedulerWeek + Environment.NewLine;

            sConfiguration = sConfiguration + "\tUpdate" + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tActivated: " + QuaberelSchedulerUpdate.SchedulerActivated.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tInterval: " + QuaberelSchedulerUpdate.SchedulerInterval + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tValue: " + QuaberelSchedulerUpdate.SchedulerValue.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tStartTime: " + QuaberelSchedulerUpdate.SchedulerStartTime.ToString() + Environment.NewLine;
            sConfiguration = sConfiguration + "\t\tWeek: " + QuaberelSchedulerUpdate.SchedulerWeek + Environment.NewLine;

            appTrace.Write(TypeTrace.Information, "GetConfigurationAsText end");

            return sConfiguration;
        }

        /// <summary>
        /// Replaces the whole Scheduler table with the entries of QuaberelSchedulers inside one
        /// transaction. On an error the message is logged and the transaction is rolled back.
        /// Nothing is rethrown, so the return tells the caller nothing about whether the save
        /// happened.
        /// </summary>
        public void SetSchedulers()
        {
            appTrace.Write(TypeTrace.Information, "SetSchedulers start");

            SqliteConnection oConnection = new SqliteConnection();
            oConnection.ConnectionString = sConnexion;

            string sSqlQuery = String.Empty;

            IDbTransaction oTransaction = null;
            try
            {
                oConnection.Open();
                // Begun before the delete, so the delete and every insert commit or roll back
                // together.
                oTransaction = oConnection.BeginTransaction();

                sSqlQuery = String.Empty;
                // The table is wiped before the inserts, in one transaction with them. If one
                // insert throws, the rollback keeps the rows the table held before.
                sSqlQuery = "delete from Scheduler";
                IDbCommand oDeleteCommand = oConnection.CreateCommand();
                // The command is bound to the transaction once and reused for every insert below,
                // so each insert runs inside the same transaction.
                oDeleteCommand.Transaction = oTransaction;
                oDeleteCommand.CommandText = sSqlQuery;
                oDeleteCommand.ExecuteNonQuery();

                // Only QuaberelSchedulers is written here. The six named fields filled by
                // GetSchedulers are not copied into this list, so the list must be filled before
                // the call, or the table is left empty after the delete.
                foreach (QUABERELConfScheduler kpaxscheduler in QuaberelSchedulers)
                {
                    sSqlQuery = String.Empty;
                    // Each entry becomes one literal SQL statement, with every ' in the text
                    // values doubled. Example: type 2, activated, Interval "Day", Value 3,
                    // StartTime 0, Week "a'b" gives values (2, 1, 'Day', 3, 0, 'a''b'). A null
                    // Interval or Week becomes '' because string.Format renders null as empty
                    // text.
                    sSqlQuery = string.Format("insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values ({0}, {1}, '{2}', {3}, {4}, '{5}')",
                        kpaxscheduler.SchedulerType,
                        kpaxscheduler.SchedulerActivated ? "1" : "0",
                        kpaxscheduler.SchedulerInterval?.Replace("'", "''"),
                        kpaxscheduler.SchedulerValue,
                        kpaxscheduler.SchedulerStartTime,
                        kpaxscheduler.SchedulerWeek?.Replace("'", "''"));
                    // The full statement, values included, is traced before it runs, so a failed
                    // insert can be matched to its text in the log.
                    appTrace.Write(TypeTrace.Information, "SetSchedulers: " + sSqlQuery);
                    oDeleteCommand.CommandText = sSqlQuery;
                    oDeleteCommand.ExecuteNonQuery();
                }

                // Until this commit, the delete and the inserts are not visible to other
                // connections.
                oTransaction.Commit();
                oDeleteCommand.Dispose();
            }
            catch (Exception exception)
            {
                appTrace.Write(TypeTrace.Error, "SetSchedulers error: " + exception.Message);
                // The rollback has its own try because it can throw too, for example when the
                // exception came from Dispose after the commit. Any such second error is
                // discarded.
                try { if (oTransaction != null) oTransaction.Rollback(); } catch (Exception) { }
            }
            finally
            {
                if (oConnection.State == System.Data.ConnectionState.Open) oConnection.Close();
            }
            appTrace.Write(TypeTrace.Information, "SetSchedulers end");
        }

    }

    /// <summary>
    /// Plain data holder for one Scheduler row. SchedulerType 1 to 6 selects the slot in
    /// QUABERELConfSchedulers, and type 0 marks an instance that no row has filled.
    /// </summary>
    public class QUABERELConfScheduler
    {

        public int SchedulerType { get; set; }
        public bool SchedulerActivated { get; set; }
        public string SchedulerInterval
        {
            get;
            set;
        }
        public int SchedulerValue { get; set; }
        /// <summary>
        /// Read with GetInt64 and written as a bare number, so any 64-bit value survives a save and
        /// a reload unchanged.
        /// </summary>
        public long SchedulerStartTime { get; set; }
        public string SchedulerWeek { get; set; }

        /// <summary>
        /// The strings start empty rather than null, so a fresh instance renders as empty text and
        /// inserts as ''.
        /// </summary>
        public QUABERELConfScheduler()
        {
            SchedulerType = 0;
            SchedulerActivated = false;
            SchedulerInterval = string.Empty;
            SchedulerValue = 0;
            SchedulerStartTime = 0;
            SchedulerWeek = string.Empty;
        }

    }

    /// <summary>
    /// The queue of operations held in the Operation table. This class reads and clears the queue;
    /// adding an entry is done by QUABERELConfOperation.
    /// </summary>
    public class QUABERELConfOperations
    {
        /// <summary>
        /// Filled only by GetOperations, which clears it before reading.
        /// </summary>
        public List<QUABERELConfOperation> QuaberelOperations = new List<QUABERELConfOperation>();

        string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        string sLogFileName = string.Empty;
        string sConnexion = string.Empty;

        AppTrace appTrace = null;

        /// <summary>
        /// Uses the same QUABERELSchedulers.dtb file as QUABERELConfSchedulers; the Operation table
        /// sits next to the Scheduler table.
        /// </summary>
        public QUABERELConfOperations(AppTrace _appTrace)
        {
            appTrace = _appTrace;

            sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSchedulers.dtb";
        }

        /// <summary>
        /// Replaces QuaberelOperations with every row of the Operation table. On any read error the
        /// list is cleared, so callers see either all rows or none, never a partial list.
        /// </summary>
        public void GetOperations()
        {
            appTrace.Write(TypeTrace.Information, "Read operations from local config");
            // Cleared before the connection is opened, so a failure to open also leaves the list
            // empty.
            QuaberelOperations.Clear();

            SqliteConnection oConnection = new SqliteConnection();
            oConnection.ConnectionString = sConnexion;

            string sSqlQuery = String.Empty;

            try
            {
                oConnection.Open();

                // There is no ORDER BY, so rows come back in whatever order SQLite returns them.
                sSqlQuery = "select * from Operation";
                IDbCommand oCommand = oConnection.CreateCommand();
                oCommand.CommandText = sSqlQuery;
                IDataReader oDataReader = oCommand.ExecuteReader();
                while (oDataReader.Read())
                {
                    int iTypeOperation = oDataReader.GetInt32(oDataReader.GetOrdinal("TypeOperation"));
                    // Every text column is read with GetString. If one of these reads throws for a
                    // row, reading stops and the catch block empties the list.
                    string sRequest = oDataReader.GetString(oDataReader.GetOrdinal("Request"));
                    string sIdOperation = oDataReader.GetString(oDataReader.GetOrdinal("IdOperation"));
                    string sParameter1 = oDataReader.GetString(oDataReader.GetOrdinal("Parameter1"));
                    string sParameter2 = oDataReader.GetString(oDataReader.GetOrdinal("Parameter2"));
                    string sParameter3 = oDataReader.GetString(oDataReader.GetOrdinal("Parameter3"));
                    string sParameter4 = oDataReader.GetString(oDataReader.GetOrdinal("Parameter4"));
                    string sParameter5 = oDataReader.GetString(oDataReader.GetOrdinal("Parameter5"));

                    // Each entry gets the shared AppTrace, which its AddOperation method writes
                    // to. The initializer overwrites every default the constructor set, including
                    // Request.
                    QuaberelOperations.Add(new QUABERELConfOperation(appTrace) { 
                        TypeOperation = iTypeOperation, 
                        Request = sRequest,
                        IdOperation = sIdOperation, 
                        Parameter1 = sParameter1, 
                        Parameter2 = sParameter2, 
                        Parameter3 = sParameter3, 
                        Parameter4 = sParameter4,
                        Parameter5 = sParameter5
                    });
                }
                oDataReader.Close();
                oDataReader.Dispose();
                oCommand.Dispose();

            }
            catch (Exception exception)
            {
                appTrace.Write(TypeTrace.Error, "GetOperations error: " + exception.Message);
                QuaberelOperations.Clear();
            }
            finally
            {
                if (oConnection.State == System.Data.ConnectionState.Open) oConnection.Close();
            }
            // The count logged here is 0 both for an empty table and after an error; only the
            // earlier error line tells the two apart.
            appTrace.Write(TypeTrace.Information, string.Format("Number of operations from local config {0}", QuaberelOperations.Count));
        }

        /// <summary>
        /// Reloads the queue, then writes one Operation block per entry in the order GetOperations
        /// read them. An empty or unreadable table yields only the Operations heading.
        /// </summary>
        public string GetConfigurationAsText()
        {
            appTrace.Write(TypeTrace.Information, "GetConfigurationAsText start");
            string sConfiguration = string.Empty;

            GetOperations();

            sConfiguration = sConfiguration + "Operations" + Environment.NewLine;
            // Each entry's eight fields go on double-tabbed lines under a single-tabbed
            // "Operation" line.
            foreach(QUABERELConfOperation oper in QuaberelOperations)
            {
                sConfiguration = sConfiguration + "\tOperation" + Environment.NewLine;
                sConfiguration = sConfiguration + "\t\tTypeOperation: " + oper.TypeOperation.ToString() + Environment.NewLine;
                sConfiguration = sConfiguration + "\t\tRequest: " + oper.Request + Environment.NewLine;
                sConfiguration = sConfiguration + "\t\tIdOperation: " + oper.IdOperation + Environment.NewLine;
                sConfiguration = sConfiguration + "\t\tParameter1: " + oper.Parameter1 + Environment.NewLine;
                sConfiguration = sConfiguration + "\t\tParameter2: " + oper.Parameter2 + Environment.NewLine;
                sConfiguration = sConfiguration + "\t\tParameter3: " + oper.Parameter3 + Environment.NewLine;
                sConfiguration = sConfiguration + "\t\tParameter4: " + oper.Parameter4 + Environment.NewLine;
                sConfiguration = sConfiguration + "\t\tParameter5: " + oper.Parameter5 + Environment.NewLine;
            }

            appTrace.Write(TypeTrace.Information, "GetConfigurationAsText end");

            return sConfiguration;
        }

        /// <summary>
        /// Removes every row present when it runs, with no condition and no transaction, including
        /// rows added after the last GetOperations call. Errors are logged only.
        /// </summary>
        public void DeleteOperations()
        {
            appTrace.Write(TypeTrace.Information, "DeleteOperations start");

            SqliteConnection oConnection = new SqliteConnection();
            oConnection.ConnectionString = sConnexion;

            string sSqlQuery = String.Empty;

            try
            {
                oConnection.Open();

                sSqlQuery = String.Empty;
                sSqlQuery = "delete from Operation";
                IDbCommand oDeleteCommand = oConnection.CreateCommand();
                oDeleteCommand.CommandText = sSqlQuery;
                oDeleteCommand.ExecuteNonQuery();

                oDeleteCommand.Dispose();
            }
            catch (Exception exception)
            {
                appTrace.Write(TypeTrace.Error, "DeleteOperations error: " + exception.Message);
            }
            finally
            {
                if (oConnection.State == System.Data.ConnectionState.Open) oConnection.Close();
            }
            appTrace.Write(TypeTrace.Information, "DeleteOperations end");
        }
    }

    /// <summary>
    /// One queued operation: the eight columns of an Operation row, plus AddOperation, which
    /// inserts the current property values as a new row.
    /// </summary>
    public class QUABERELConfOperation
    {
        /// <summary>
        /// Stored as a bare integer; this class does not interpret its value.
        /// </summary>
        public int TypeOperation { get; set; }
        public string Request { get; set; } 
        public string IdOperation { get; set; }
        public string Parameter1 { get; set; }
        public string Parameter2 { get; set; }
        public string Parameter3 { get; set; }
        public string Parameter4 { get; set; }
        public string Parameter5 { get; set; }

        string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        string sLogFileName = string.Empty;
        string sConnexion = string.Empty;

        AppTrace appTrace = null;

        public QUABERELConfOperation(AppTrace _appTrace)
        {
            appTrace = _appTrace;

            TypeOperation = 0;
            // Request defaults to "Client"; every other text column defaults to empty.
            Request = "Client";
            IdOperation = string.Empty;
            Parameter1 = string.Empty;
            Parameter2 = string.Empty;
            Parameter3 = string.Empty;
            Parameter4 = string.Empty;
            Parameter5 = string.Empty;

            // Same file as QUABERELConfOperations, so a row added here is returned by the next
            // GetOperations.
            sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSchedulers.dtb";
        }

        /// <summary>
        /// Inserts one row built from the current property values, with no transaction and no
        /// duplicate check, so calling it twice queues the operation twice. Errors are logged and
        /// swallowed, so the caller cannot tell from the return whether the row was written.
        /// </summary>
        public void AddOperation()
        {
            appTrace.Write(TypeTrace.Information, "AddOperation start");

            SqliteConnection oConnection = new SqliteConnection();
            oConnection.ConnectionString = sConnexion;

            string sSqlQuery = String.Empty;

            try
            {
                oConnection.Open();

                sSqlQuery = String.Empty;
                // TypeOperation is written bare; the seven text values go inside quotes with each
                // ' doubled, and a null becomes ''. Example: TypeOperation 3, Request "Client",
                // IdOperation empty, Parameter1 "a'b" gives values (3, 'Client', '', 'a''b', '',
                // '', '', '').
                sSqlQuery = string.Format("insert into Operation (TypeOperation, Request, IdOperation, Parameter1, Parameter2, Parameter3, Parameter4, Parameter5) values ({0}, '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}')",
                    TypeOperation, Request?.Replace("'", "''"), IdOperation?.Replace("'", "''"), Parameter1?.Replace("'", "''"), Parameter2?.Replace("'", "''"), Parameter3?.Replace("'", "''"), Parameter4?.Replace("'", "''"), Parameter5?.Replace("'", "''"));
                appTrace.Write(TypeTrace.Information, "AddOperation: " + sSqlQuery);
                IDbCommand oDeleteCommand = oConnection.CreateCommand();
                oDeleteCommand.CommandText = sSqlQuery;
                oDeleteCommand.ExecuteNonQuery();

                oDeleteCommand.Dispose();
            }
            catch (Exception exception)
            {
                appTrace.Write(TypeTrace.Error, "AddOperation error: " + exception.Message);
            }
            finally
            {
                if (oConnection.State == System.Data.ConnectionState.Open) oConnection.Close();
            }
            appTrace.Write(TypeTrace.Information, "AddOperation end");
        }
    }

    /// <summary>
    /// Keeps an ordered list of IP address strings in the Ips table. Unlike the other classes,
    /// every trace call here checks appTrace for null first, so an instance can run without
    /// tracing.
    /// </summary>
    public class QUABERELConfIPs
    {
        /// <summary>
        /// Filled by GetIps, which clears it first; SetIps writes it out in list order.
        /// </summary>
        public List<string> QuaberelIPs = new List<string>();

        string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        string sLogFileName = string.Empty;
        string sConnexion = string.Empty;

        AppTrace appTrace = null;

        public QUABERELConfIPs(AppTrace _appTrace)
        {
            appTrace = _appTrace;

            // This table lives in its own file, separate from the scheduler and settings
            // databases.
            sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELIp.dtb";
        }

        /// <summary>
        /// Returns the number of distinct IpAddress values, or 0 if the query fails. A result of 0
        /// is retried once after a 250 ms pause, so a caller waits about a quarter second when the
        /// table is really empty.
        /// </summary>
        public int GetNumberIps()
        {
            int number = 0;
            if (appTrace != null) appTrace.Write(TypeTrace.Information, "GetNumberIps");

            SqliteConnection oConnection = new SqliteConnection();
            oConnection.ConnectionString = sConnexion;

            string sSqlQuery = String.Empty;

            try
            {
                oConnection.Open();

                // Duplicates are counted once, as in GetIps. GetIps also drops empty addresses,
                // which this count includes, so an empty string in the table makes this count one
                // higher than the list size.
                sSqlQuery = "select count(distinct(IpAddress)) from Ips";
                IDbCommand oCommand = oConnection.CreateCommand();
                oCommand.CommandText = sSqlQuery;
                // The command already holds the query text, so clearing the local string does not
                // affect the retry below.
                sSqlQuery = string.Empty;
                // Convert.ToInt32 accepts whatever numeric type the provider returns for the
                // count.
                number = Convert.ToInt32(oCommand.ExecuteScalar());
                if(number == 0)
                {
                    Thread.Sleep(250);
                    if (appTrace != null) appTrace.Write(TypeTrace.Information, "New try to detect number of ips");
                    number = Convert.ToInt32(oCommand.ExecuteScalar());
                }
                oCommand.Dispose();

            }
            catch (Exception exception)
            {
                if (appTrace != null) appTrace.Write(TypeTrace.Error, "GetNumberIps error: " + exception.Message);
            }
            finally
            {
                if (oConnection.State == System.Data.ConnectionState.Open) oConnection.Close();
            }
            if (appTrace != null) appTrace.Write(TypeTrace.Information, "GetNumberIps: " + number.ToString());
            return number;
        }

        /// <summary>
        /// Rebuilds QuaberelIPs from the table in ascending Id order. SetIps assigns Ids from 0 in
        /// list order, so a saved list reads back in the same order. An address stored twice comes
        /// back only once.
        /// </summary>
        public void GetIps()
        {
            if (appTrace != null) appTrace.Write(TypeTrace.Information, "GetIps");
            QuaberelIPs.Clear();

            SqliteConnection oConnection = new SqliteConnection();
            oConnection.ConnectionString = sConnexion;

            string sSqlQuery = String.Empty;

            try
            {
                oConnection.Open();

                sSqlQuery = "select distinct(IpAddress) as 'IpAddress' from Ips order by Id asc";
                IDbCommand oCommand = oConnection.CreateCommand();
                oCommand.CommandText = sSqlQuery;
                IDataReader oDataReader = oCommand.ExecuteReader();
                while (oDataReader.Read())
                {
                    String sIpAddress = oDataReader.GetString(oDataReader.GetOrdinal("IpAddress"));
                    // Empty addresses are skipped, so the list can be shorter than the number of
                    // distinct stored values.
                    if (! String.IsNullOrEmpty(sIpAddress))
                    {
                        QuaberelIPs.Add(sIpAddress);
                    }
                }
                oDataReader.Close();
                oDataReader.Dispose();
                oCommand.Dispose();

            }
            catch (Exception exception)
            {
                if (appTrace != null) appTrace.Write(TypeTrace.Error, "GetIps error: " + exception.Message);
                // Cleared on error, so the list is either complete or empty, as in GetOperations.
                QuaberelIPs.Clear();
            }
            finally
            {
                if (oConnection.State == System.Data.ConnectionState.Open) oConnection.Close();
            }
            if (appTrace != null) appTrace.Write(TypeTrace.Information, string.Format("GetIps {0}", QuaberelIPs.Count));
        }

        /// <summary>
        /// Reloads from the database, then writes one tab-indented "IP:" line per address under an
        /// IPs heading.
        /// </summary>
        public string GetConfigurationAsText()
        {
            if (appTrace != null) appTrace.Write(TypeTrace.Information, "GetConfigurationAsText start");
            string sConfiguration = string.Empty;

            GetIps();

            sConfiguration = sConfiguration + "IPs" + Environment.NewLine;
            foreach (string ip in QuaberelIPs)
            {
                sConfiguration = sConfiguration + "\tIP: " + ip + Environment.NewLine;
            }

            if (appTrace != null) appTrace.Write(TypeTrace.Information, "GetConfigurationAsText end");

            return sConfiguration;
        }

        /// <summary>
        /// Writes QuaberelIPs as it stands, duplicates and empty entries included; GetIps later
        /// merges duplicates and drops empty entries when reading back.
        /// </summary>
        public void SetIps()
        {
            if (appTrace != null) appTrace.Write(TypeTrace.Information, "Start SetIps: " + QuaberelIPs.Count.ToString());

            SqliteConnection oConnection = new SqliteConnection();
            oConnection.ConnectionString = sConnexion;
            string sSqlQuery = string.Empty;

            IDbTransaction oTransaction = null;
            try
            {
                oConnection.Open();
                oTransaction = oConnection.BeginTransaction();

                IDbCommand oCommand = oConnection.CreateCommand();
                oCommand.Transaction = oTransaction;
                sSqlQuery = String.Empty;
                // All addresses are deleted and then reinserted one by one, in one transaction.
                // A failure partway keeps the list stored before.
                sSqlQuery = "delete from Ips";
                oCommand.CommandText = sSqlQuery;
                // Set to 0, which in ADO.NET means no time limit on the command; it is set again
                // for every insert below.
                oCommand.CommandTimeout = 0;
                oCommand.ExecuteNonQuery();

                // Ids start at 0 and go up by one per list entry, which gives the order GetIps
                // reads back. Example: the list ["a", "b"] becomes rows (0, 'a') and (1, 'b').
                int id = 0;
                foreach (string ip in QuaberelIPs)
                {
                    sSqlQuery = String.Empty;
                    sSqlQuery = string.Format("insert into Ips (Id, IpAddress) values ({0}, '{1}')", id, ip?.Replace("'", "''"));
                    oCommand.CommandText = sSqlQuery;
                    oCommand.CommandTimeout = 0;
                    oCommand.ExecuteNonQuery();
                    id++;
                }

                oTransaction.Commit();
                oCommand.Dispose();
            }
            catch (Exception exception)
            {
                if (appTrace != null) appTrace.Write(TypeTrace.Error, "SetIps error: " + exception.Message);
                try { if (oTransaction != null) oTransaction.Rollback(); } catch (Exception) { }
            }
            finally
            {
                if (oConnection.State == System.Data.ConnectionState.Open) oConnection.Close();
            }
            if (appTrace != null) appTrace.Write(TypeTrace.Information, string.Format("End SetIps {0}", QuaberelIPs.Count));
        }

    }

    /// <summary>
    /// Reads and writes one pair of version strings, Interface and Scan, in the Versions table of
    /// QUABERELSettings.dtb, treating that table as holding a single row.
    /// </summary>
    public class QUABERELVersions
    {
        public string InterfaceVersion { get; set; }
        public string ScanVersion { get; set; }

        string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        string sLogFileName = string.Empty;
        string sConnexion = string.Empty;

        AppTrace appTrace = null;

        public QUABERELVersions(AppTrace _appTrace)
        {
            appTrace = _appTrace;

            InterfaceVersion = string.Empty;
            ScanVersion = string.Empty;

            sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSettings.dtb";
        }

        /// <summary>
        /// Loads only the first row. If the table has no row or the read fails, both properties
        /// keep their previous values, which are empty right after construction.
        /// </summary>
        public void GetVersions()
        {
            appTrace.Write(TypeTrace.Information, "GetVersions");
            SqliteConnection oConnection = new SqliteConnection();
            oConnection.ConnectionString = sConnexion;

            string sSqlQuery = String.Empty;

            try
            {
                oConnection.Open();

                sSqlQuery = "select * from Versions";
                IDbCommand oCommand = oConnection.CreateCommand();
                oCommand.CommandText = sSqlQuery;
                IDataReader oDataReader = oCommand.ExecuteReader();
                // Any rows after the first are ignored.
                if (oDataReader.Read())
                {
                    InterfaceVersion = oDataReader.GetString(oDataReader.GetOrdinal("Interface"));
                    ScanVersion = oDataReader.GetString(oDataReader.GetOrdinal("Scan"));
                }
                oDataReader.Close();
                oDataReader.Dispose();
                oCommand.Dispose();
            }
            catch (Exception exception)
            {
                appTrace.Write(TypeTrace.Error, "GetVersions error: " + exception.Message);
            }
            finally
            {
                if (oConnection.State == System.Data.ConnectionState.Open) oConnection.Close();
            }
            // Logs the values the properties hold after the call, whether they came from the table
            // or were already there.
            appTrace.Write(TypeTrace.Information, string.Format("GetVersions '{0}' - '{1}'", InterfaceVersion, ScanVersion));
        }

        /// <summary>
        /// Counts the rows first and writes in one of two ways: if any row exists it runs an update
        /// without a WHERE clause, otherwise it inserts one row. Errors are logged only.
        /// </summary>
        public void SetVersions()
        {
            appTrace.Write(TypeTrace.Information, "SetVersions");
            SqliteConnection oConnection = new SqliteConnection();
            oConnection.ConnectionString = sConnexion;

            string sSqlQuery = String.Empty;

            try
            {
                oConnection.Open();

                sSqlQuery = "select count(*) from Versions";
                IDbCommand oCommand = oConnection.CreateCommand();
                oCommand.CommandText = sSqlQuery;
                int iNbOccurences = Convert.ToInt32(oCommand.ExecuteScalar());
                sSqlQuery = string.Empty;
                if (iNbOccurences > 0)
                {
                    // With no WHERE clause, every row in Versions receives the same two values.
                    sSqlQuery = string.Format("update Versions set Interface = '{0}', Scan = '{1}'", InterfaceVersion?.Replace("'", "''"), ScanVersion?.Replace("'", "''"));
                }
                else
                {
                    // Runs only when the table is empty, creating the single row that GetVersions
                    // reads.
                    sSqlQuery = string.Format("insert into Versions (Interface, Scan) values ('{0}', '{1}')", InterfaceVersion?.Replace("'", "''"), ScanVersion?.Replace("'", "''"));
                }
                oCommand.CommandText = sSqlQuery;
                oCommand.ExecuteNonQuery();
                oCommand.Dispose();
            }
            catch (Exception exception)
            {
                appTrace.Write(TypeTrace.Error, "SetVersions error: " + exception.Message);
            }
            finally
            {
                if (oConnection.State == System.Data.ConnectionState.Open) oConnection.Close();
            }
            // Logs the values that were to be written; this line is written even when the write
            // failed.
            appTrace.Write(TypeTrace.Information, string.Format("SetVersions '{0}' - '{1}'", InterfaceVersion, ScanVersion));
        }
    }
}
