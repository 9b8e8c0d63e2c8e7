/*
 * Reads scan settings from a SQLite file into public fields. GetParameter fills the
 * QuaberelParameter object in place. GetRanges and GetHosts clear and refill their lists from
 * their tables in Id order, skipping empty names. The file sits in the executable's folder unless
 * the second constructor supplies another folder. Each loader opens and closes its own connection,
 * so they can be called in any order. On a database error, GetParameter falls back to built-in
 * defaults and the list loaders leave their list empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Linq;
using Quaberel.DataCollectionIntelligence.Functions;

namespace QUABEREL.Repair.Config
{
	/// <summary>
	/// Loads the scan settings from QUABERELSettings.dtb: one Parameter row, plus the Ranges and
	/// Hosts lists. The appTrace argument may be null, since every trace call checks it first.
	/// </summary>
	public class QUABERELConversionSettings
	{
        private String sAbsolutePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        private string sPathLogFiles = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\" + "Traces";
        private string sLogFileName = string.Empty;
	    private string connexionDtbSettings = string.Empty;
        AppTrace appTrace = null;

        public QUABERELConversionSettings(AppTrace _appTrace)
		{
            appTrace = _appTrace;
            connexionDtbSettings = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\" + "QUABERELSettings.dtb";
		}

        /// <summary>
        /// The path is used exactly as given, without the trailing-backslash trim the default
        /// folder receives, and "\\QUABERELSettings.dtb" is appended to it.
        /// </summary>
        public QUABERELConversionSettings(AppTrace _appTrace, string path)
        {
            sAbsolutePath = path;
            appTrace = _appTrace;
            connexionDtbSettings = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\" + "QUABERELSettings.dtb";
        }

        public QUABERELConfCommunication ElmeFen = new QUABERELConfCommunication();
        /// <summary>
        /// Created once with the instance and changed in place by GetParameter, so a reference a
        /// caller holds sees each reload.
        /// </summary>
        public QUABERELConfParameter QuaberelParameter = new QUABERELConfParameter();
        public List<string> QuaberelRanges = new List<string>();
		public List<string> QuaberelHosts = new List<string>();

		/// <summary>
		/// Reads only the first Parameter row. If the table has no row, nothing is assigned here
		/// and the fields keep whatever they held before, subject to the fallback checks after the
		/// finally block.
		/// </summary>
		public void GetParameter()
		{
            if(appTrace != null) appTrace.Write(TypeTrace.INFO, "GetParameter");

            CalviLor.Client.SqliteConnection dbconn = new CalviLor.Client.SqliteConnection();
			dbconn.ConnectionString = connexionDtbSettings;
			String sSQLRequest = String.Empty;
			try
			{
				dbconn.Open();
				sSQLRequest = "select * from Parameter";
				IDbCommand dbcmd = dbconn.CreateCommand();
				dbcmd.CommandText = sSQLRequest;
				IDataReader reader = dbcmd.ExecuteReader();
				if (reader.Read())
				{
					QuaberelParameter.Method = reader.GetString(reader.GetOrdinal("Method"));
					QuaberelParameter.Community = reader.GetString(reader.GetOrdinal("Community"));
					QuaberelParameter.SnmpTimeout = reader.GetInt32(reader.GetOrdinal("Timeout"));
					QuaberelParameter.SnmpRetries = reader.GetInt32(reader.GetOrdinal("Retries"));
					QuaberelParameter.RangeConnection = reader.GetInt32(reader.GetOrdinal("RangeConnection"));
					QuaberelParameter.RangeTimeout = reader.GetInt32(reader.GetOrdinal("RangeTimeout"));
					QuaberelParameter.CardName = reader.GetString(reader.GetOrdinal("CardName"));
					QuaberelParameter.Language = reader.GetString(reader.GetOrdinal("Language"));
				}
				reader.Close();
				reader.Dispose();
				dbcmd.Dispose();
			}
			catch (Exception ex)
			{
                if (appTrace != null) appTrace.Write(TypeTrace.ERR, "GetParameter error: " + ex.Message);
				// On an error, all eight fields are reset together, so a read that failed halfway
				// does not leave a mix of stored values and stale ones.
				QuaberelParameter.Method = "networkRange";
				QuaberelParameter.Community = "public";
				QuaberelParameter.SnmpTimeout = 5000;
				QuaberelParameter.SnmpRetries = 2;
				QuaberelParameter.RangeConnection = 5;
				QuaberelParameter.RangeTimeout = 250;
				QuaberelParameter.CardName = string.Empty;
				QuaberelParameter.Language = "lngFR";

			}
			finally
			{
				if (dbconn.State == ConnectionState.Open) dbconn.Close();
			}

			// Applied on both the success and error paths: empty or null strings and zero numbers
			// get defaults. For example, a row with Timeout 0 and RangeTimeout 100 ends with
			// SnmpTimeout 5000 and RangeTimeout 100. SnmpRetries and CardName are not checked, so
			// a stored 0 or empty value is kept.
			if (string.IsNullOrEmpty(QuaberelParameter.Method)) QuaberelParameter.Method = "networkRange";
			if (string.IsNullOrEmpty(QuaberelParameter.Community)) QuaberelParameter.Community = "public";
			if (string.IsNullOrEmpty(QuaberelParameter.Language)) QuaberelParameter.Language = "lngFR";
			if (QuaberelParameter.SnmpTimeout == 0) QuaberelParameter.SnmpTimeout = 5000;
			if (QuaberelParameter.RangeConnection == 0) QuaberelParameter.RangeConnection = 5;
			if (QuaberelParameter.RangeTimeout == 0) QuaberelParameter.RangeTimeout = 250;

            if (appTrace != null) appTrace.Write(TypeTrace.INFO, String.Format("GetParameter {0} {1} {2} {3} {4} {5} {6}",
				QuaberelParameter.Method,
				QuaberelParameter.Community,
				QuaberelParameter.SnmpTimeout,
				QuaberelParameter.SnmpRetries,
				QuaberelParameter.RangeConnection,
				QuaberelParameter.RangeTimeout,
                QuaberelParameter.CardName)
			);
		}

		/// <summary>
		/// Empties the list before loading, so an error leaves it empty rather than holding the
		/// previous load. Names are added in Id order. Empty RangeName values are skipped, and
		/// duplicate names are kept.
		/// </summary>
		public void GetRanges()
		{
            if (appTrace != null) appTrace.Write(TypeTrace.INFO, "GetRanges");

            QuaberelRanges.Clear();
			CalviLor.Client.SqliteConnection dbconn = new CalviLor.Client.SqliteConnection();
			dbconn.ConnectionString = connexionDtbSettings;
			String sSQLRequest = String.Empty;
			try
			{
				dbconn.Open();
				sSQLRequest = "select * from Ranges order by Id asc";
				IDbCommand dbcmd = dbconn.CreateCommand();
				dbcmd.CommandText = sSQLRequest;
				IDataReader reader = dbcmd.ExecuteReader();
				while (reader.Read())
				{
					int iId = reader.GetInt32(reader.GetOrdinal("Id"));
					string sValue = reader.GetString(reader.GetOrdinal("RangeName"));
                    if (!string.IsNullOrEmpty(sValue))
                    {
                        QuaberelRanges.Add(sValue);
                    }
					 
				}
				reader.Close();
				reader.Dispose();
				dbcmd.Dispose();
			}
			catch (Exception ex)
			{
                if (appTrace != null) appTrace.Write(TypeTrace.ERR, "GetRanges error: " + ex.Message);
				// Discards the ranges read before the failure, so callers get either the full list
				// or none.
				QuaberelRanges.Clear();
			}
			finally
			{
				if (dbconn.State == ConnectionState.Open) dbconn.Close();
			}

            if (appTrace != null) appTrace.Write(TypeTrace.INFO, string.Format("GetRanges {0} ", QuaberelRanges.Count));
        }

		/// <summary>
		/// Follows the same pattern as GetRanges, using the Hosts table and its HostName column.
		/// </summary>
		public void GetHosts()
		{
            if (appTrace != null) appTrace.Write(TypeTrace.INFO, "GetHosts");

           QuaberelHosts.Clear();
			CalviLor.Client.SqliteConnection dbconn = new CalviLor.Client.SqliteConnection();
			dbconn.ConnectionString = connexionDtbSettings;
			String sSQLRequest = String.Empty;
			try
			{
				dbconn.Open();
				sSQLRequest = "select * from Hosts order by Id asc";
				IDbCommand dbcmd = dbconn.CreateCommand();
				dbcmd.CommandText = sSQLRequest;
				IDataReader reader = dbcmd.ExecuteReader();
				while (reader.Read())
				{
					int iId = reader.GetInt32(reader.GetOrdinal("Id"));
					string sValue = reader.GetString(reader.GetOrdinal("HostName"));
					if (!string.IsNullOrEmpty(sValue))
					{
						QuaberelHosts.Add(sValue);
					}
				}
				reader.Close();
				reader.Dispose();
				dbcmd.Dispose();
			}
			catch (Exception ex)
			{
                if (appTrace != null) appTrace.Write(TypeTrace.ERR, "GetHosts error: " + ex.Message);
               // Discards the hosts read before the failure, so the list is either complete or
               // empty.
               QuaberelHosts.Clear();
			}
			finally
			{
				if (dbconn.State == ConnectionState.Open) dbconn.Close();
			}

            if (appTrace != null) appTrace.Write(TypeTrace.INFO, string.Format("GetHosts {0}", QuaberelHosts.Count));
		}

	}
}
