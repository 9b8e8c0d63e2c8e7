/*
 * Reads every row of the Operation table from the local SQLite file into QuaberelOperations, one
 * QUABERELConfOperation per row, each sharing this object's AppTrace.
 * GetOperationConfigurationAsText first calls GetOperations to reload the list, then renders it as
 * indented text, so the text always reflects the table at the time of the call. DeleteOperations
 * empties the table but leaves the in-memory list as it is. Database errors are traced, not
 * rethrown, and a failed read leaves the list empty.
 */
using System;
using System.IO;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using Quaberel.DataCollectionIntelligence.Functions;
using CalviLor.Client;

namespace QUABEREL.Config
{
	public class QUABERELConfOperations
	{
		#region declarations

		/// <summary>
		/// Replaced in full by every GetOperations call; it is empty after a failed read, which
		/// looks the same as an empty table.
		/// </summary>
		public List<QUABERELConfOperation> QuaberelOperations = new List<QUABERELConfOperation>();

		private string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
		private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
		private string sLogFileName = string.Empty;
		private string sConnexion = string.Empty;
		private AppTrace appTrace = null;

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public QUABERELConfOperations(AppTrace _appTrace)
		{
			// Init variables
			appTrace = _appTrace;
			// Opens the same QUABERELSchedulers.dtb file beside the assembly that the writer class
			// uses.
			sConnexion = @"Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSchedulers.dtb";
		}

		/// <summary>
		/// Read the operations from the local database
		/// </summary>
		public void GetOperations()
		{
			appTrace.Write(TypeTrace.INFO, "Read operations from local config");

			// Cleared first, so that repeated reads do not pile up copies of the same rows.
			QuaberelOperations.Clear();

			SqliteConnection sqliteConnexion = new SqliteConnection();
			sqliteConnexion.ConnectionString = sConnexion;

			string SQL = string.Empty;

			try
			{
				sqliteConnexion.Open();

				// The query has no ORDER BY, so it does not fix the order of the list.
				SQL = "select * from Operation";
				var sqliteCommand = sqliteConnexion.CreateCommand();
				sqliteCommand.CommandText = SQL;

				var sqliteDataReader = sqliteCommand.ExecuteReader();
				while (sqliteDataReader.Read())
				{
					// Columns are found by name through GetOrdinal, so their position in the table
					// does not matter; any read error on any row falls through to the catch.
					int iTypeOperation = sqliteDataReader.GetInt32(sqliteDataReader.GetOrdinal("TypeOperation"));
					string sRequest = sqliteDataReader.GetString(sqliteDataReader.GetOrdinal("Request"));
					string sIdOperation = sqliteDataReader.GetString(sqliteDataReader.GetOrdinal("IdOperation"));
					string sParameter1 = sqliteDataReader.GetString(sqliteDataReader.GetOrdinal("Parameter1"));
					string sParameter2 = sqliteDataReader.GetString(sqliteDataReader.GetOrdinal("Parameter2"));
					string sParameter3 = sqliteDataReader.GetString(sqliteDataReader.GetOrdinal("Parameter3"));
					string sParameter4 = sqliteDataReader.GetString(sqliteDataReader.GetOrdinal("Parameter4"));
					string sParameter5 = sqliteDataReader.GetString(sqliteDataReader.GetOrdinal("Parameter5"));

					// The constructor defaults, such as Request "Client", are overwritten at once
					// by the values read from the row.
					QuaberelOperations.Add(new QUABERELConfOperation(appTrace)
					{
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

				sqliteDataReader.Close();
				sqliteDataReader.Dispose();

				sqliteCommand.Dispose();
			}
			catch (Exception exc)
			{
				appTrace.Write(TypeTrace.ERROR, "GetOperations local error: " + exc.Message);
				// Drops any rows added before the error, so callers never receive a partly read
				// list.
				QuaberelOperations.Clear();
			}
			finally
			{
				if (sqliteConnexion.State == System.Data.ConnectionState.Open)
					sqliteConnexion.Close();
			}

			appTrace.Write(TypeTrace.INFO, string.Format("Number of operations from local config {0}", QuaberelOperations.Count));
		}

		/// <summary>
		/// Get the operations as text
		/// </summary>
		public string GetOperationConfigurationAsText()
		{
			appTrace.Write(TypeTrace.INFO, "GetConfigurationAsText local start");

			// Variables
			string text = string.Empty;

			// Reloads from the database; if the read fails, the text holds only the "Operations"
			// header line.
			this.GetOperations();			

			// Write text configuration
			text += "Operations" + Environment.NewLine;
			// Each operation yields nine lines. For one row of type 3, the output starts
			// "Operations", then "\tOperation", then "\t\tTypeOperation: 3", and so on through
			// Parameter5.
			foreach (QUABERELConfOperation op in QuaberelOperations)
			{
				text += "\tOperation" + Environment.NewLine;
				text += "\t\tTypeOperation: " + op.TypeOperation + Environment.NewLine;
				text += "\t\tRequest: " + op.Request + Environment.NewLine;
				text += "\t\tIdOperation: " + op.IdOperation + Environment.NewLine;
				text += "\t\tParameter1: " + op.Parameter1 + Environment.NewLine;
				text += "\t\tParameter2: " + op.Parameter2 + Environment.NewLine;
				text += "\t\tParameter3: " + op.Parameter3 + Environment.NewLine;
				text += "\t\tParameter4: " + op.Parameter4 + Environment.NewLine;
				text += "\t\tParameter5: " + op.Parameter5 + Environment.NewLine;
			}

			appTrace.Write(TypeTrace.INFO, "GetConfigurationAsText local end");

			return text;
		}

		/// <summary>
		/// Delete operations
		/// </summary>
		public void DeleteOperations()
		{
			appTrace.Write(TypeTrace.INFO, "DeleteOperations local start");

			SqliteConnection sqliteConnexion = new SqliteConnection();
			sqliteConnexion.ConnectionString = sConnexion;

			string SQL = string.Empty;

			try
			{
				sqliteConnexion.Open();

				SQL = string.Empty;
				// Removes every row, with no condition and no transaction; QuaberelOperations is
				// not touched.
				SQL = "delete from Operation";
				var sqliteCommand = sqliteConnexion.CreateCommand();
				sqliteCommand.CommandText = SQL;
				sqliteCommand.ExecuteNonQuery();
				sqliteCommand.Dispose();
			}
			catch (Exception exc)
			{
				appTrace.Write(TypeTrace.ERROR, "DeleteOperations local error: " + exc.Message);
			}
			finally
			{
				if (sqliteConnexion.State == System.Data.ConnectionState.Open)
					sqliteConnexion.Close();
			}

			appTrace.Write(TypeTrace.INFO, "DeleteOperations local end");
		}
	}
}
