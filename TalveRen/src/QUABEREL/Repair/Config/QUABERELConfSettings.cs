/*
 * Loads and saves the application's settings in the file QUABERELSettings.dtb through
 * SqliteConnection. The file sits either beside the running assembly or in a folder passed to the
 * constructor. Each Get method opens its own connection and reads one table (Communication,
 * Parameter, Ranges or Hosts) into the public fields ElmeFen, QuaberelParameter, QuaberelRanges or
 * QuaberelHosts; on a read failure it falls back to built-in defaults. Each Set method writes
 * those same fields back, so callers edit a field and then call its Set method, or call a Get
 * method before reading a field. Errors inside each method's try block go to the optional trace
 * and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using Quaberel.DataCollectionIntelligence.Functions;
using CalviLor.Client;

namespace QUABEREL.Repair.Config
{
	public class QUABERELConfSettings
	{
		/// <summary>
		/// Communication settings shared by GetCommunication, SetCommunication, SetProtocol and
		/// GetConfigurationAsText. They start with the QUABERELConfCommunication constructor
		/// defaults and keep their previous values when the Communication table has no row.
		/// </summary>
		public QUABERELConfCommunication  ElmeFen = new QUABERELConfCommunication();
		public QUABERELConfParameter      QuaberelParameter     = new QUABERELConfParameter();
		/// <summary>
		/// Range names in save order. GetRanges replaces the contents with the stored rows ordered
		/// by Id, and SetRanges writes the list back as one row per entry.
		/// </summary>
		public List<string>           QuaberelRanges        = new List<string>();
		/// <summary>
		/// Host names, handled the same way by GetHosts and SetHosts against the Hosts table.
		/// </summary>
		public List<string>           QuaberelHosts         = new List<string>();

		/// <summary>
		/// TrimEnd removes a trailing backslash so that appending "\\QUABERELSettings.dtb" yields a
		/// single separator.
		/// </summary>
		private string                sAbsolutePath     = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
		/// <summary>
		/// Trace folder path, built from the assembly directory in the same way as sAbsolutePath;
		/// the constructor that takes a path does not change it.
		/// </summary>
		private string                sPathLogFiles     = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
		private string                sLogFileName      = string.Empty;
		private string                sConnexion        = string.Empty;
		/// <summary>
		/// Optional trace sink. Every write to it is guarded by a null check, so passing null turns
		/// off logging without changing any other behaviour.
		/// </summary>
		private AppTrace              appTrace          = null;

		/// <summary>
		/// Uses the assembly directory. The connection string is built once here, so a later change
		/// to sAbsolutePath would not reach any method.
		/// </summary>
		public QUABERELConfSettings(AppTrace _appTrace)
		{
			appTrace = _appTrace;
			sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSettings.dtb";
		}

		/// <summary>
		/// The path is used as given, without the TrimEnd applied to the default, so a path ending
		/// in a backslash produces a doubled separator before QUABERELSettings.dtb.
		/// </summary>
		public QUABERELConfSettings(AppTrace _appTrace, string path)
		{
			sAbsolutePath = path;
			appTrace = _appTrace;
			sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSettings.dtb";
		}

		/// <summary>
		/// Escape a value for use inside a quoted SQL literal
		/// </summary>
		private static string EscapeSql(string value)
		{
			// Doubling each quote keeps the value inside the literal: a'b becomes a''b, which SQL
			// reads back as a'b. Null becomes an empty string, so the statement gets '' instead of
			// throwing on a null reference.
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		/// <summary>
		/// Get Communication
		/// </summary>
		public void GetCommunication()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "GetCommunication");

			// The connection is opened inside try, so an open failure takes the same default path
			// as a read failure; finally closes it only if it reached Open.
			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			try
			{
				sqlcon.Open();

				cmdStr = "select * from Communication";
				IDbCommand sqlcmdGet = sqlcon.CreateCommand();
				sqlcmdGet.CommandText = cmdStr;
				IDataReader reader2 = sqlcmdGet.ExecuteReader();
				// Only the first row is read; any further rows in Communication are ignored.
				if (reader2.Read())
				{
					ElmeFen.Protocol = reader2.GetString(reader2.GetOrdinal("Protocol"));
					ElmeFen.Value = reader2.GetInt32(reader2.GetOrdinal("Value"));
					// An empty stored protocol resets both fields, so a row with an empty Protocol
					// and Value 30 loads as protocolHTTP and 15, not protocolHTTP and 30.
					if (string.IsNullOrEmpty(ElmeFen.Protocol))
					{
						ElmeFen.Protocol = "protocolHTTP";
						ElmeFen.Value = 15;
					}
				}
				reader2.Close();
				reader2.Dispose();
				sqlcmdGet.Dispose();
				if (appTrace != null) appTrace.Write(TypeTrace.Debug, string.Format("GetCommunication {0} {1}", ElmeFen.Protocol, ElmeFen.Value));
			}
			catch (Exception ex)
			{
				// Any failure, from opening the file to a missing column, sets both fields to the
				// defaults, so ElmeFen is never left holding one field from the row and one from
				// before.
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "GetCommunication error: " + ex.Message);
				// Set defaults on error
				ElmeFen.Protocol = "protocolHTTP";
				ElmeFen.Value = 15;
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}
		}

		/// <summary>
		/// Get Parameter
		/// </summary>
		public void GetParameter()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "GetParameter");

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			try
			{
				sqlcon.Open();

				cmdStr = "select * from Parameter";
				IDbCommand sqlcmdGet = sqlcon.CreateCommand();
				sqlcmdGet.CommandText = cmdStr;
				IDataReader reader2 = sqlcmdGet.ExecuteReader();
				// With no Parameter row, QuaberelParameter keeps its current values, which still
				// pass through the empty and zero checks below.
				if (reader2.Read())
				{
					// The Timeout column feeds SnmpTimeout and Retries feeds SnmpRetries; every
					// other property reads the column with its own name.
					QuaberelParameter.Method         = reader2.GetString(reader2.GetOrdinal("Method"));
					QuaberelParameter.Community      = reader2.GetString(reader2.GetOrdinal("Community"));
					QuaberelParameter.SnmpTimeout    = reader2.GetInt32(reader2.GetOrdinal("Timeout"));
					QuaberelParameter.SnmpRetries    = reader2.GetInt32(reader2.GetOrdinal("Retries"));
					QuaberelParameter.RangeConnection = reader2.GetInt32(reader2.GetOrdinal("RangeConnection"));
					QuaberelParameter.RangeTimeout   = reader2.GetInt32(reader2.GetOrdinal("RangeTimeout"));
					QuaberelParameter.CardName       = reader2.GetString(reader2.GetOrdinal("CardName"));
					QuaberelParameter.Language       = reader2.GetString(reader2.GetOrdinal("Language"));
				}
				reader2.Close();
				reader2.Dispose();
				sqlcmdGet.Dispose();
			}
			catch (Exception ex)
			{
				// As in GetCommunication, any failure resets all eight properties, including those
				// already read before the error.
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "GetParameter error: " + ex.Message);
				// Set defaults on error
				QuaberelParameter.Method         = "networkRange";
				QuaberelParameter.Community      = "public";
				QuaberelParameter.SnmpTimeout    = 5000;
				QuaberelParameter.SnmpRetries    = 2;
				QuaberelParameter.RangeConnection = 5;
				QuaberelParameter.RangeTimeout   = 250;
				QuaberelParameter.CardName       = string.Empty;
				QuaberelParameter.Language       = "lngFR";
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}

			// Ensure defaults for empty or zero values after loading
			if (string.IsNullOrEmpty(QuaberelParameter.Method))         QuaberelParameter.Method          = "networkRange";
			if (string.IsNullOrEmpty(QuaberelParameter.Community))      QuaberelParameter.Community       = "public";
			if (string.IsNullOrEmpty(QuaberelParameter.Language))       QuaberelParameter.Language        = "lngFR";
			if (QuaberelParameter.SnmpTimeout == 0)                     QuaberelParameter.SnmpTimeout     = 5000;
			if (QuaberelParameter.RangeConnection == 0)                 QuaberelParameter.RangeConnection = 5;
			if (QuaberelParameter.RangeTimeout == 0)                    QuaberelParameter.RangeTimeout    = 250;

			// Language is not included in this trace line.
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, string.Format("GetParameter {0} {1} {2} {3} {4} {5} {6}",
				QuaberelParameter.Method, QuaberelParameter.Community, QuaberelParameter.SnmpTimeout, QuaberelParameter.SnmpRetries,
				QuaberelParameter.RangeConnection, QuaberelParameter.RangeTimeout, QuaberelParameter.CardName));
		}

		/// <summary>
		/// Get Language
		/// </summary>
		public string GetLanguage()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "GetLanguage");
			// Reads only the Language column and returns it without touching QuaberelParameter. To
			// have the field itself refreshed, call GetParameter instead.
			string sLanguage = "lngFR";

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			try
			{
				sqlcon.Open();
				cmdStr = "select Language from Parameter";
				IDbCommand sqlcmdGet = sqlcon.CreateCommand();
				sqlcmdGet.CommandText = cmdStr;
				IDataReader reader2 = sqlcmdGet.ExecuteReader();
				if (reader2.Read())
				{
					// An empty stored value returns lngFR, the same fallback used when the table
					// has no row or the read fails.
					sLanguage = reader2.GetString(reader2.GetOrdinal("Language"));
					if (string.IsNullOrEmpty(sLanguage)) sLanguage = "lngFR";
				}
				reader2.Close();
				reader2.Dispose();
				sqlcmdGet.Dispose();
			}
			catch (Exception ex)
			{
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "GetLanguage error: " + ex.Message);
				sLanguage = "lngFR"; // Default on error
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}

			if (appTrace != null) appTrace.Write(TypeTrace.Debug, string.Format("GetLanguage {0}", sLanguage));
			return sLanguage;
		}

		/// <summary>
		/// Get Ranges
		/// </summary>
		public void GetRanges()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "GetRanges");
			// The list is cleared first, so an empty table leaves it empty rather than keeping
			// earlier entries.
			QuaberelRanges.Clear();

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			try
			{
				sqlcon.Open();

				cmdStr = "select * from Ranges order by Id asc";
				IDbCommand sqlcmdGet = sqlcon.CreateCommand();
				sqlcmdGet.CommandText = cmdStr;
				IDataReader reader2 = sqlcmdGet.ExecuteReader();
				while (reader2.Read())
				{
					int ID = reader2.GetInt32(reader2.GetOrdinal("Id"));
					string Name = reader2.GetString(reader2.GetOrdinal("RangeName"));
					// Rows with an empty RangeName are skipped, so the list can be shorter than
					// the table, and the next SetRanges renumbers the remaining entries from 0.
					if (!string.IsNullOrEmpty(Name))
					{
						QuaberelRanges.Add(Name);
					}
				}
				reader2.Close();
				reader2.Dispose();
				sqlcmdGet.Dispose();
			}
			catch (Exception ex)
			{
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "GetRanges error: " + ex.Message);
				// Entries added before the failure are discarded, so callers see either the full
				// ordered list or an empty one.
				QuaberelRanges.Clear(); // Clear list on error
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}

			if (appTrace != null) appTrace.Write(TypeTrace.Debug, string.Format("GetRanges {0} ", QuaberelRanges.Count));
		}

		/// <summary>
		/// Get Hosts
		/// </summary>
		public void GetHosts()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "GetHosts");
			// Same flow as GetRanges, over the Hosts table and its HostName column.
			QuaberelHosts.Clear();

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			try
			{
				sqlcon.Open();

				cmdStr = "select * from Hosts order by Id asc";
				IDbCommand sqlcmdGet = sqlcon.CreateCommand();
				sqlcmdGet.CommandText = cmdStr;
				IDataReader reader2 = sqlcmdGet.ExecuteReader();
				while (reader2.Read())
				{
					int ID = reader2.GetInt32(reader2.GetOrdinal("Id"));
					string Name = reader2.GetString(reader2.GetOrdinal("HostName"));
					// Empty host names are dropped, as in GetRanges.
					if (!string.IsNullOrEmpty(Name))
					{
						QuaberelHosts.Add(Name);
					}
				}
				reader2.Close();
				reader2.Dispose();
				sqlcmdGet.Dispose();
			}
			catch (Exception ex)
			{
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "GetHosts error: " + ex.Message);
				// A failure partway through leaves an empty list rather than a partial one.
				QuaberelHosts.Clear(); // Clear list on error
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}

			if (appTrace != null) appTrace.Write(TypeTrace.Debug, string.Format("GetHosts {0}", QuaberelHosts.Count));
		}

		/// <summary>
		/// Get Protocol from database
		/// </summary>
		public string GetProtocol()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "GetProtocol");
			// This default "http" differs from the "protocolHTTP" that GetCommunication and
			// QUABERELConfCommunication fall back to, so a caller comparing the two can see
			// different values when no protocol is stored.
			string sProtocol = "http";

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			try
			{
				sqlcon.Open();
				// Reads the same column as GetCommunication but returns it instead of storing it
				// in ElmeFen.
				cmdStr = "select Protocol from Communication";
				IDbCommand sqlcmdGet = sqlcon.CreateCommand();
				sqlcmdGet.CommandText = cmdStr;
				IDataReader reader2 = sqlcmdGet.ExecuteReader();
				if (reader2.Read())
				{
					sProtocol = reader2.GetString(reader2.GetOrdinal("Protocol"));
					if (string.IsNullOrEmpty(sProtocol)) sProtocol = "http";
				}
				reader2.Close();
				reader2.Dispose();
				sqlcmdGet.Dispose();
			}
			catch (Exception ex)
			{
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "GetProtocol error: " + ex.Message);
				sProtocol = "http"; // Default on error
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}

			if (appTrace != null) appTrace.Write(TypeTrace.Debug, string.Format("GetProtocol {0}", sProtocol));
			return sProtocol;
		}

		/// <summary>
		/// Get the whole configuration as a text
		/// </summary>
		public string GetConfigurationAsText()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "GetConfigurationAsText Start");
			// Builds the text by calling each Get method in turn, so it also reloads ElmeFen,
			// QuaberelParameter, QuaberelRanges and QuaberelHosts from the file, replacing unsaved
			// edits to them. The four section headers are always written. When defaults apply, the
			// text begins with Communication, then a tab and Protocol: protocolHTTP, then a tab
			// and Value: 15.
			string sReturn = string.Empty;

			// Get Communication
			GetCommunication();
			sReturn += "Communication" + Environment.NewLine;
			sReturn += "\tProtocol: " + ElmeFen.Protocol + Environment.NewLine;
			sReturn += "\tValue: " + ElmeFen.Value.ToString() + Environment.NewLine;

			// Get Parameter
			GetParameter();
			sReturn += "Parameter" + Environment.NewLine;
			sReturn += "\tLanguage: " + QuaberelParameter.Language + Environment.NewLine;
			sReturn += "\tMethod: " + QuaberelParameter.Method + Environment.NewLine;
			sReturn += "\tCommunity: " + QuaberelParameter.Community + Environment.NewLine;
			sReturn += "\tSnmpTimeout: " + QuaberelParameter.SnmpTimeout.ToString() + Environment.NewLine;
			sReturn += "\tSnmpRetries: " + QuaberelParameter.SnmpRetries.ToString() + Environment.NewLine;
			sReturn += "\tCardName: " + QuaberelParameter.CardName + Environment.NewLine;
			sReturn += "\tRangeConnection: " + QuaberelParameter.RangeConnection.ToString() + Environment.NewLine;
			sReturn += "\tRangeTimeout: " + QuaberelParameter.RangeTimeout.ToString() + Environment.NewLine;

			// Get Ranges
			GetRanges();
			sReturn += "Range" + Environment.NewLine;
			// Each range becomes one tab-indented line; an empty list leaves the Range header with
			// nothing under it.
			foreach (string oneRange in QuaberelRanges)
			{
				sReturn += "\t" + oneRange + Environment.NewLine;
			}

			// Get Hosts
			GetHosts();
			sReturn += "Host" + Environment.NewLine;
			foreach (string oneHost in QuaberelHosts)
			{
				sReturn += "\t" + oneHost + Environment.NewLine;
			}

			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "GetConfigurationAsText End");
			return sReturn;
		}

		/// <summary>
		/// Set Communication in database
		/// </summary>
		public void SetCommunication()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetCommunication");

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			try
			{
				sqlcon.Open();

				// Counting first decides between update and insert: the first save adds a row, and
				// later saves rewrite it in place.
				cmdStr = "select count(*) from Communication";
				IDbCommand sqlcmdGet = sqlcon.CreateCommand();
				sqlcmdGet.CommandText = cmdStr;
				cmdStr = string.Empty;
				// An empty table gives a count of 0, which selects the insert branch.
				int iCount = Convert.ToInt32(sqlcmdGet.ExecuteScalar());
				if (iCount > 0)
				{
					// The update has no where clause, so every existing row receives the same
					// Protocol and Value.
					cmdStr = string.Format("update Communication set Protocol = '{0}', Value = {1}",
						EscapeSql(ElmeFen.Protocol), ElmeFen.Value.ToString());
				}
				else
				{
					cmdStr = string.Format("insert into Communication (Protocol, Value) values ('{0}', {1})",
						EscapeSql(ElmeFen.Protocol), ElmeFen.Value.ToString());
				}

				// The full SQL text is traced before it runs, so the log shows the statement even
				// when execution then fails.
				if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetCommunication: " + cmdStr);
				sqlcmdGet.CommandText = cmdStr;
				sqlcmdGet.ExecuteNonQuery();
				sqlcmdGet.Dispose();
			}
			catch (Exception ex)
			{
				// Failures are only traced. The caller gets no signal that the file was not
				// written, and ElmeFen keeps the values it was given.
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "SetCommunication error: " + ex.Message);
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}
		}

		/// <summary>
		/// Set Protocol in database
		/// </summary>
		public void SetProtocol(string newProtocol)
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetProtocol");

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			try
			{
				sqlcon.Open();

				cmdStr = "select count(*) from Communication";
				IDbCommand sqlcmdGet = sqlcon.CreateCommand();
				sqlcmdGet.CommandText = cmdStr;
				cmdStr = string.Empty;
				int iCount = Convert.ToInt32(sqlcmdGet.ExecuteScalar());
				if (iCount > 0)
				{
					// An update changes only Protocol and leaves the stored Value as it is. The
					// insert path writes Value 15 alongside it, matching the in-memory default.
					cmdStr = string.Format("update Communication set Protocol = '{0}'", EscapeSql(newProtocol));
				}
				else
				{
					cmdStr = string.Format("insert into Communication (Protocol, Value) values ('{0}', {1})",
						EscapeSql(newProtocol), 15);
				}

				if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetProtocol: " + cmdStr);
				// ElmeFen.Protocol is set before the statement runs, so after a failed write the
				// field holds the new protocol while the file keeps the old one.
				ElmeFen.Protocol = newProtocol;
				sqlcmdGet.CommandText = cmdStr;
				sqlcmdGet.ExecuteNonQuery();
				sqlcmdGet.Dispose();
			}
			catch (Exception ex)
			{
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "SetProtocol error: " + ex.Message);
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}
		}

		/// <summary>
		/// Set Method
		/// </summary>
		public void SetMethod()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetMethod");

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			try
			{
				sqlcon.Open();

				cmdStr = "select count(*) from Parameter";
				IDbCommand sqlcmdGet = sqlcon.CreateCommand();
				sqlcmdGet.CommandText = cmdStr;
				cmdStr = string.Empty;
				int iCount = Convert.ToInt32(sqlcmdGet.ExecuteScalar());
				// An update writes only QuaberelParameter.Method. Unlike SetProtocol and
				// SetLanguage, this method takes no argument, so the caller sets the property
				// first.
				if (iCount > 0)
				{
					cmdStr = string.Format("update Parameter set Method = '{0}'", EscapeSql(QuaberelParameter.Method));
				}
				else
				{
					// The first-row insert writes RangeTimeout as 250, the value used by the class
					// defaults.
					cmdStr = string.Format("insert into Parameter (Method, Community, Timeout, Retries, RangeConnection, RangeTimeout, CardName, Language) values ('{0}', '{1}', {2}, {3}, {4}, {5}, '{6}', '{7}')",
						EscapeSql(QuaberelParameter.Method), "public", 5000, 2, 5, 250, "", "lngFR");
				}

				if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetMethod: " + cmdStr);
				sqlcmdGet.CommandText = cmdStr;
				sqlcmdGet.ExecuteNonQuery();
				sqlcmdGet.Dispose();
			}
			catch (Exception ex)
			{
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "SetMethod error: " + ex.Message);
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}
		}

		/// <summary>
		/// Set Language in database
		/// </summary>
		public void SetLanguage(string newLanguage)
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetLanguage");

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			try
			{
				sqlcon.Open();

				cmdStr = "select count(*) from Parameter";
				IDbCommand sqlcmdGet = sqlcon.CreateCommand();
				sqlcmdGet.CommandText = cmdStr;
				cmdStr = string.Empty;
				int iCount = Convert.ToInt32(sqlcmdGet.ExecuteScalar());
				if (iCount > 0)
				{
					// Only Language changes when a row exists. On a first save, the other seven
					// columns get the fixed values networkRange, public, 5000, 2, 5, 250 and an
					// empty card name.
					cmdStr = string.Format("update Parameter set Language = '{0}'", EscapeSql(newLanguage));
				}
				else
				{
					// This first-row insert writes RangeTimeout as 250 as well, matching the
					// defaults used elsewhere.
					cmdStr = string.Format("insert into Parameter (Method, Community, Timeout, Retries, RangeConnection, RangeTimeout, CardName, Language) values ('{0}', '{1}', {2}, {3}, {4}, {5}, '{6}', '{7}')",
						"networkRange", "public", 5000, 2, 5, 250, "", EscapeSql(newLanguage));
				}

				if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetLanguage: " + cmdStr);
				// As in SetProtocol, the in-memory Language is updated before the write runs.
				QuaberelParameter.Language = newLanguage;
				sqlcmdGet.CommandText = cmdStr;
				sqlcmdGet.ExecuteNonQuery();
				sqlcmdGet.Dispose();
			}
			catch (Exception ex)
			{
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "SetLanguage error: " + ex.Message);
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}
		}

		/// <summary>
		/// Set Parameter in database
		/// </summary>
		public void SetParameter()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetParameter");

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			try
			{
				sqlcon.Open();

				// Si méthode broadcast, supprimer les ranges et hosts
				IDbCommand sqlcmdDelete = sqlcon.CreateCommand();
				// Exact, case-sensitive comparison: only the string networkBroadcast clears both
				// tables. These deletes run outside any transaction and before the parameter row
				// is written, so they stay in effect even if that write fails. The in-memory
				// QuaberelRanges and QuaberelHosts are not cleared.
				if (QuaberelParameter.Method == "networkBroadcast")
				{
					if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetParameter: delete from Ranges");
					sqlcmdDelete.CommandText = "delete from Ranges";
					sqlcmdDelete.ExecuteNonQuery();
					if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetParameter: delete from Hosts");
					sqlcmdDelete.CommandText = "delete from Hosts";
					sqlcmdDelete.ExecuteNonQuery();
				}

				// Update or Insert Parameter
				cmdStr = "select count(*) from Parameter";
				// The command created for the deletes is reused for the count and for the final
				// write.
				sqlcmdDelete.CommandText = cmdStr;
				cmdStr = string.Empty;
				int iCount = Convert.ToInt32(sqlcmdDelete.ExecuteScalar());
				if (iCount > 0)
				{
					// The update leaves Language untouched; SetLanguage is the method that changes
					// it. Community and CardName are escaped inline with the same quote doubling
					// as EscapeSql, and the numeric fields are written without quotes.
					cmdStr = string.Format("update Parameter set Method = '{0}', Community = '{1}', Timeout = {2}, Retries = {3}, RangeConnection = {4}, RangeTimeout = {5}, CardName = '{6}'",
						EscapeSql(QuaberelParameter.Method),
						QuaberelParameter.Community.Replace("'", "''"),
						QuaberelParameter.SnmpTimeout,
						QuaberelParameter.SnmpRetries,
						QuaberelParameter.RangeConnection,
						QuaberelParameter.RangeTimeout,
						QuaberelParameter.CardName.Replace("'", "''"));
				}
				else
				{
					// When no Parameter row exists yet, the insert stores every field, Method and
					// Language included, from QuaberelParameter.
					cmdStr = string.Format("insert into Parameter (Method, Community, Timeout, Retries, RangeConnection, RangeTimeout, CardName, Language) values ('{0}', '{1}', {2}, {3}, {4}, {5}, '{6}', '{7}')",
						EscapeSql(QuaberelParameter.Method),
						QuaberelParameter.Community.Replace("'", "''"),
						QuaberelParameter.SnmpTimeout,
						QuaberelParameter.SnmpRetries,
						QuaberelParameter.RangeConnection,
						QuaberelParameter.RangeTimeout,
						QuaberelParameter.CardName.Replace("'", "''"),
						EscapeSql(QuaberelParameter.Language));
				}

				if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetParameter: " + cmdStr);
				sqlcmdDelete.CommandText = cmdStr;
				sqlcmdDelete.ExecuteNonQuery();
				sqlcmdDelete.Dispose();
			}
			catch (Exception ex)
			{
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "SetParameter error: " + ex.Message);
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}
		}

		/// <summary>
		/// Set Ranges in database
		/// </summary>
		public void SetRanges()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetRanges");

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			IDbTransaction sqltran = null;
			try
			{
				sqlcon.Open();
				sqltran = sqlcon.BeginTransaction();

				// Delete all ranges
				IDbCommand sqlcmdDelete = sqlcon.CreateCommand();
				sqlcmdDelete.Transaction = sqltran;
				cmdStr = string.Empty;
				// Every save starts from an empty table, so entries removed from QuaberelRanges
				// also disappear from the file.
				cmdStr = "delete from Ranges";
				sqlcmdDelete.CommandText = cmdStr;
				sqlcmdDelete.ExecuteNonQuery();

				// Insert ranges
				int countRange = 0;
				foreach (string oneRange in QuaberelRanges)
				{
					cmdStr = string.Empty;
					// Ids are rewritten as 0, 1, 2… in list order on every save, and GetRanges
					// reads them back ordered by Id, so the list order survives a round trip. The
					// delete and the inserts run in one transaction, so a failure partway keeps
					// the previously stored ranges.
					cmdStr = string.Format("insert into Ranges (Id, RangeName) values ({0}, '{1}')", countRange, EscapeSql(oneRange));
					sqlcmdDelete.CommandText = cmdStr;
					sqlcmdDelete.ExecuteNonQuery();
					countRange++;
				}
				// Commit is reached only after every insert has succeeded. An empty list commits
				// just the delete and leaves the table empty.
				sqltran.Commit();
				sqlcmdDelete.Dispose();
			}
			catch (Exception ex)
			{
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "SetRanges error: " + ex.Message);
				// Rollback has its own try, so a failed rollback is swallowed and finally still
				// closes the connection.
				try { if (sqltran != null) sqltran.Rollback(); } catch (Exception) { }
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}
		}

		/// <summary>
		/// Set Hosts in database
		/// </summary>
		public void SetHosts()
		{
			if (appTrace != null) appTrace.Write(TypeTrace.Debug, "SetHosts");

			SqliteConnection sqlcon = new SqliteConnection();
			sqlcon.ConnectionString = sConnexion;
			string cmdStr = string.Empty;

			IDbTransaction sqltran = null;
			try
			{
				sqlcon.Open();
				sqltran = sqlcon.BeginTransaction();

				// Delete all hosts
				IDbCommand sqlcmdDelete = sqlcon.CreateCommand();
				sqlcmdDelete.Transaction = sqltran;
				cmdStr = string.Empty;
				// Clearing the table first means that, after a successful commit, the stored hosts
				// match QuaberelHosts entry for entry.
				cmdStr = "delete from Hosts";
				sqlcmdDelete.CommandText = cmdStr;
				sqlcmdDelete.ExecuteNonQuery();

				// Insert hosts
				int countHost = 0;
				foreach (string oneHost in QuaberelHosts)
				{
					cmdStr = string.Empty;
					// Ids follow list order from 0, matching GetHosts' order by Id. The delete and
					// the inserts run in one transaction, so a mid-loop failure keeps the
					// previously stored host list.
					cmdStr = string.Format("insert into Hosts (Id, HostName) values ({0}, '{1}')", countHost, EscapeSql(oneHost));
					sqlcmdDelete.CommandText = cmdStr;
					sqlcmdDelete.ExecuteNonQuery();
					countHost++;
				}
				// An empty QuaberelHosts list commits just the delete and leaves the Hosts table
				// empty.
				sqltran.Commit();
				sqlcmdDelete.Dispose();
			}
			catch (Exception ex)
			{
				if (appTrace != null) appTrace.Write(TypeTrace.Error, "SetHosts error: " + ex.Message);
				// Same rollback guard as in SetRanges.
				try { if (sqltran != null) sqltran.Rollback(); } catch (Exception) { }
			}
			finally
			{
				if (sqlcon.State == ConnectionState.Open) sqlcon.Close();
			}
		}
	}

	/// <summary>
	/// Holds the Communication row in memory. It is constructed with protocolHTTP and 15, the same
	/// pair GetCommunication falls back to.
	/// </summary>
	public class QUABERELConfCommunication
	{
		public string Protocol { get; set; }
		public int    Value    { get; set; }

		public QUABERELConfCommunication()
		{
			Protocol = "protocolHTTP";
			Value    = 15;
		}
	}

	public class QUABERELConfParameter
	{
		/// <summary>
		/// The values used in this code are networkRange and networkBroadcast; SetParameter deletes
		/// the stored ranges and hosts when it is networkBroadcast.
		/// </summary>
		public string Method          { get; set; }
		public string Community       { get; set; }
		/// <summary>
		/// Stored in and read from the Timeout column, not a column named SnmpTimeout.
		/// </summary>
		public int    SnmpTimeout     { get; set; }
		/// <summary>
		/// Stored in the Retries column. Unlike the other numeric settings, a loaded 0 is kept.
		/// </summary>
		public int    SnmpRetries     { get; set; }
		public int    RangeConnection { get; set; }
		public int    RangeTimeout    { get; set; }
		public string CardName        { get; set; }
		public string Language        { get; set; }

		/// <summary>
		/// These defaults match GetParameter's fallbacks and the RangeTimeout the first-row inserts
		/// store.
		/// </summary>
		public QUABERELConfParameter()
		{
			Method          = "networkRange";
			Community       = "public";
			SnmpTimeout     = 5000;
			SnmpRetries     = 2;
			RangeConnection = 5;
			RangeTimeout    = 250;
			CardName        = string.Empty;
			Language        = "lngFR";
		}
	}
}
