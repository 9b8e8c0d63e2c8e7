/*
 * Loads and saves scheduler settings in the Scheduler table of the same local SQLite file.
 * GetSchedulers reads every row and copies it into one of six fixed fields, chosen by its
 * TypeScheduler value from 1 to 6. GetSchedulerConfigurationAsText reloads through GetSchedulers
 * and prints those six fields. SetSchedulers saves from a different source, the QuaberelSchedulers
 * list, replacing the whole table in one transaction. To save, a caller must therefore fill that
 * list, because SetSchedulers does not read the six fields. Errors are written to the trace and
 * not rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Quaberel.DataCollectionIntelligence.Functions;
using CalviLor.Client;

namespace QUABEREL.Config
{
	/// <summary>schedulers parameters</summary>    
	public class QUABERELConfSchedulers
	{
		#region declarations
		/// <summary>
		/// Read only by SetSchedulers; GetSchedulers does not fill it, so it holds whatever the
		/// caller put in.
		/// </summary>
		public List<QUABERELConfScheduler> QuaberelSchedulers = new List<QUABERELConfScheduler>();
		/// <summary>
		/// The six fields are updated in place by GetSchedulers and never reset. A type that has no
		/// row keeps its earlier values, or the constructor defaults.
		/// </summary>
		public QUABERELConfScheduler QuaberelSchedulerDiscovery = new QUABERELConfScheduler();
		public QUABERELConfScheduler QuaberelSchedulerMeter = new QUABERELConfScheduler();
		public QUABERELConfScheduler QuaberelSchedulerSupply = new QUABERELConfScheduler();
		public QUABERELConfScheduler QuaberelSchedulerPart = new QUABERELConfScheduler();
		public QUABERELConfScheduler QuaberelSchedulerAlert = new QUABERELConfScheduler();
		public QUABERELConfScheduler QuaberelSchedulerUpdate = new QUABERELConfScheduler();
			

		/// <summary>
		/// Trimmed of any trailing backslash so that "\\QUABERELSchedulers.dtb" joins with exactly
		/// one separator.
		/// </summary>
		private string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
		private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
		private string sLogFileName = string.Empty;
		private string sConnexion = string.Empty;
		private AppTrace appTrace = null;
		#endregion		

		/// <summary>
		/// Constructor
		/// </summary>
		public QUABERELConfSchedulers(AppTrace _appTrace)
		{
			// Init variables
			appTrace = _appTrace;
			sConnexion = @"Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSchedulers.dtb";			
		}

		/// <summary>
		/// Get the schedulers parameters
		/// </summary>
		public void GetSchedulers()
		{
			appTrace.Write(TypeTrace.INFO, "GetSchedulers local start");

			SqliteConnection sqliteConnexion = new SqliteConnection();
			sqliteConnexion.ConnectionString = sConnexion;

			string SQL = string.Empty;

			try
			{
				sqliteConnexion.Open();				

				// Rows come in ascending type order; if two rows share a type, the one read last
				// overwrites the field.
				SQL = "select * from Scheduler order by TypeScheduler asc";
				var sqliteCommand = sqliteConnexion.CreateCommand();
				sqliteCommand.CommandText = SQL;

				var sqliteDataReader = sqliteCommand.ExecuteReader();
				while (sqliteDataReader.Read())
				{
					int iTypeScheduler = sqliteDataReader.GetInt32(sqliteDataReader.GetOrdinal("TypeScheduler"));					
					// Read as a boolean, matching the 1 or 0 that SetSchedulers writes.
					bool bActivated = sqliteDataReader.GetBoolean(sqliteDataReader.GetOrdinal("Activated"));
					string sInterval = sqliteDataReader.GetString(sqliteDataReader.GetOrdinal("Interval"));
					int iValue = sqliteDataReader.GetInt32(sqliteDataReader.GetOrdinal("Value"));
					// Read as a 64-bit integer, to match the long SchedulerStartTime property.
					long lStartTime = sqliteDataReader.GetInt64(sqliteDataReader.GetOrdinal("StartTime"));
					string sWeek = sqliteDataReader.GetString(sqliteDataReader.GetOrdinal("Week"));

					// Types 1 to 6 map to Discovery, Meter, Supply, Part, Alert and Update, in
					// that order; a row with any other type is read and then dropped.
					if (iTypeScheduler == 1)
					{
						QuaberelSchedulerDiscovery.SchedulerType = 1;
						QuaberelSchedulerDiscovery.SchedulerActivated = bActivated;
						QuaberelSchedulerDiscovery.SchedulerInterval = sInterval;
						QuaberelSchedulerDiscovery.SchedulerValue = iValue;
						QuaberelSchedulerDiscovery.SchedulerStartTime = lStartTime;
						QuaberelSchedulerDiscovery.SchedulerWeek = sWeek;						
					}
					else if (iTypeScheduler == 2)
					{
						QuaberelSchedulerMeter.SchedulerType = 2;
						QuaberelSchedulerMeter.SchedulerActivated = bActivated;
						QuaberelSchedulerMeter.SchedulerInterval = sInterval;
						QuaberelSchedulerMeter.SchedulerValue = iValue;
						QuaberelSchedulerMeter.SchedulerStartTime = lStartTime;
						QuaberelSchedulerMeter.SchedulerWeek = sWeek;
					}
					else if (iTypeScheduler == 3)
					{
						QuaberelSchedulerSupply.SchedulerType = 3;
						QuaberelSchedulerSupply.SchedulerActivated = bActivated;
						QuaberelSchedulerSupply.SchedulerInterval = sInterval;
						QuaberelSchedulerSupply.SchedulerValue = iValue;
						QuaberelSchedulerSupply.SchedulerStartTime = lStartTime;
						QuaberelSchedulerSupply.SchedulerWeek = sWeek;
					}
					else if (iTypeScheduler == 4)
					{
						QuaberelSchedulerPart.SchedulerType = 4;
						QuaberelSchedulerPart.SchedulerActivated = bActivated;
						QuaberelSchedulerPart.SchedulerInterval = sInterval;
						QuaberelSchedulerPart.SchedulerValue = iValue;
						QuaberelSchedulerPart.SchedulerStartTime = lStartTime;
						QuaberelSchedulerPart.SchedulerWeek = sWeek;
					}
					else if (iTypeScheduler == 5)
					{
						QuaberelSchedulerAlert.SchedulerType = 5;
						QuaberelSchedulerAlert.SchedulerActivated = bActivated;
						QuaberelSchedulerAlert.SchedulerInterval = sInterval;
						QuaberelSchedulerAlert.SchedulerValue = iValue;
						QuaberelSchedulerAlert.SchedulerStartTime = lStartTime;
						QuaberelSchedulerAlert.SchedulerWeek = sWeek;
					}
					else if (iTypeScheduler == 6)
					{
						QuaberelSchedulerUpdate.SchedulerType = 6;
						QuaberelSchedulerUpdate.SchedulerActivated = bActivated;
						QuaberelSchedulerUpdate.SchedulerInterval = sInterval;
						QuaberelSchedulerUpdate.SchedulerValue = iValue;
						QuaberelSchedulerUpdate.SchedulerStartTime = lStartTime;
						QuaberelSchedulerUpdate.SchedulerWeek = sWeek;
					}
				}

				sqliteDataReader.Close();
				sqliteDataReader.Dispose();
				
				sqliteCommand.Dispose();
			}
			catch (Exception exc)
			{
				// The fields are not reset here, so after a mid-read error those assigned before
				// the failure hold new values and the rest keep old ones.
				appTrace.Write(TypeTrace.ERROR, "GetSchedulers local error: " + exc.Message);
			}
			finally
			{
				if (sqliteConnexion.State == System.Data.ConnectionState.Open)
					sqliteConnexion.Close();
			}

			appTrace.Write(TypeTrace.INFO, "GetSchedulers local end");
		}

		/// <summary>
		/// Get the schedulers as text
		/// </summary>
		public string GetSchedulerConfigurationAsText()
		{
			appTrace.Write(TypeTrace.INFO, "GetConfigurationAsText local start");

			string text = string.Empty;

			// Reloads the six fields from the table before printing them.
			this.GetSchedulers();

			// Write text configuration
			text += "Schedulers" + Environment.NewLine;
			// The six blocks always appear in this fixed order. A type missing from the table
			// prints its defaults: "Activated: False", an empty Interval, "Value: 0", "StartTime:
			// 0" and an empty Week.
			text += "\tDiscovery" + Environment.NewLine;
			text += "\t\tActivated: " + QuaberelSchedulerDiscovery.SchedulerActivated + Environment.NewLine;
			text += "\t\tInterval: " + QuaberelSchedulerDiscovery.SchedulerInterval + Environment.NewLine;
			text += "\t\tValue: " + QuaberelSchedulerDiscovery.SchedulerValue + Environment.NewLine;
			text += "\t\tStartTime: " + QuaberelSchedulerDiscovery.SchedulerStartTime + Environment.NewLine;
			text += "\t\tWeek: " + QuaberelSchedulerDiscovery.SchedulerWeek + Environment.NewLine;
			text += "\tMeter" + Environment.NewLine;
			text += "\t\tActivated: " + QuaberelSchedulerMeter.SchedulerActivated + Environment.NewLine;
			text += "\t\tInterval: " + QuaberelSchedulerMeter.SchedulerInterval + Environment.NewLine;
			text += "\t\tValue: " + QuaberelSchedulerMeter.SchedulerValue + Environment.NewLine;
			text += "\t\tStartTime: " + QuaberelSchedulerMeter.SchedulerStartTime + Environment.NewLine;
			text += "\t\tWeek: " + QuaberelSchedulerMeter.SchedulerWeek + Environment.NewLine;
			text += "\tSupply" + Environment.NewLine;
			text += "\t\tActivated: " + QuaberelSchedulerSupply.SchedulerActivated + Environment.NewLine;
			text += "\t\tInterval: " + QuaberelSchedulerSupply.SchedulerInterval + Environment.NewLine;
			text += "\t\tValue: " + QuaberelSchedulerSupply.SchedulerValue + Environment.NewLine;
			text += "\t\tStartTime: " + QuaberelSchedulerSupply.SchedulerStartTime + Environment.NewLine;
			text += "\t\tWeek: " + QuaberelSchedulerSupply.SchedulerWeek + Environment.NewLine;
			text += "\tPart" + Environment.NewLine;
			text += "\t\tActivated: " + QuaberelSchedulerPart.SchedulerActivated + Environment.NewLine;
			text += "\t\tInterval: " + QuaberelSchedulerPart.SchedulerInterval + Environment.NewLine;
			text += "\t\tValue: " + QuaberelSchedulerPart.SchedulerValue + Environment.NewLine;
			text += "\t\tStartTime: " + QuaberelSchedulerPart.SchedulerStartTime + Environment.NewLine;
			text += "\t\tWeek: " + QuaberelSchedulerPart.SchedulerWeek + Environment.NewLine;
			text += "\tAlert" + Environment.NewLine;
			text += "\t\tActivated: " + QuaberelSchedulerAlert.SchedulerActivated + Environment.NewLine;
			text += "\t\tInterval: " + QuaberelSchedulerAlert.SchedulerInterval + Environment.NewLine;
			text += "\t\tValue: " + QuaberelSchedulerAlert.SchedulerValue + Environment.NewLine;
			text += "\t\tStartTime: " + QuaberelSchedulerAlert.SchedulerStartTime + Environment.NewLine;
			text += "\t\tWeek: " + QuaberelSchedulerAlert.SchedulerWeek + Environment.NewLine;		
			text += "\tUpdate" + Environment.NewLine;
			text += "\t\tActivated: " + QuaberelSchedulerUpdate.SchedulerActivated + Environment.NewLine;
			text += "\t\tInterval: " + QuaberelSchedulerUpdate.SchedulerInterval + Environment.NewLine;
			text += "\t\tValue: " + QuaberelSchedulerUpdate.SchedulerValue + Environment.NewLine;
			text += "\t\tStartTime: " + QuaberelSchedulerUpdate.SchedulerStartTime + Environment.NewLine;
			text += "\t\tWeek: " + QuaberelSchedulerUpdate.SchedulerWeek + Environment.NewLine;

			appTrace.Write(TypeTrace.INFO, "GetConfigurationAsText end");

			return text;
		}

		/// <summary>
		/// Save the schedulers parameters
		/// </summary>
		public void SetSchedulers()
		{
			appTrace.Write(TypeTrace.INFO, "SetSchedulers start");

			SqliteConnection sqliteConnexion = new SqliteConnection();
			sqliteConnexion.ConnectionString = sConnexion;

			string SQL = string.Empty;

			// Declared outside the try so that the catch can roll it back.
			System.Data.IDbTransaction sqliteTransaction = null;
			try
			{
				sqliteConnexion.Open();
				sqliteTransaction = sqliteConnexion.BeginTransaction();

				SQL = string.Empty;
				// Every row is deleted before the list is inserted, in one transaction with the
				// inserts. If an insert fails, the table keeps the rows it held before.
				SQL = "delete from Scheduler";
				var sqliteCommand = sqliteConnexion.CreateCommand();
				// Binds the command to the transaction; the inserts below reuse this same command,
				// so they run inside it too.
				sqliteCommand.Transaction = sqliteTransaction;
				sqliteCommand.CommandText = SQL;
				sqliteCommand.ExecuteNonQuery();

				// An empty list leaves the table empty once the transaction commits.
				foreach (QUABERELConfScheduler cfgScheduler in QuaberelSchedulers)
				{
					SQL = string.Empty;
					// Activated becomes 1 or 0, numbers go in unquoted, and text passes through
					// SqlText. Type 2, active, Interval "Day", Value 1, StartTime 0 and an empty
					// Week give "values (2, 1, 'Day', 1, 0, '')".
					SQL = string.Format("insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values ({0}, {1}, '{2}', {3}, {4}, '{5}')", cfgScheduler.SchedulerType, cfgScheduler.SchedulerActivated ? "1" : "0", SqlText(cfgScheduler.SchedulerInterval), cfgScheduler.SchedulerValue, cfgScheduler.SchedulerStartTime, SqlText(cfgScheduler.SchedulerWeek));
					appTrace.Write(TypeTrace.INFO, "SetSchedulers local: " + SQL);
					sqliteCommand.CommandText = SQL;
					sqliteCommand.ExecuteNonQuery();
				}

				// Makes the delete and every insert visible together, and only after all of them
				// have succeeded.
				sqliteTransaction.Commit();
				sqliteCommand.Dispose();
			}
			catch (Exception exc)
			{
				appTrace.Write(TypeTrace.ERROR, "SetSchedulers local error: " + exc.Message);
				// Wrapped in its own try so that a failing rollback cannot throw out of the catch
				// block.
				try { if (sqliteTransaction != null) sqliteTransaction.Rollback(); } catch (Exception) { }
			}
			finally
			{
				// The connection is closed here on both success and failure, and only if Open
				// succeeded.
				if (sqliteConnexion.State == System.Data.ConnectionState.Open)
					sqliteConnexion.Close();
			}

			appTrace.Write(TypeTrace.INFO, "SetSchedulers local end");
		}

		/// <summary>
		/// Escape a text value for a quoted SQL literal
		/// </summary>
		private static string SqlText(string value)
		{
			// A null becomes an empty literal, and single quotes are doubled: a Week of "Mon'Tue"
			// is written as 'Mon''Tue'.
			return (value ?? string.Empty).Replace("'", "''");
		}
	}
}
