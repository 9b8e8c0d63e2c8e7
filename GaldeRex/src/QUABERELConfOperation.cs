/*
 * Writes rows into the Operation table of a SQLite file, QUABERELSchedulers.dtb, which sits beside
 * the running assembly. There are two paths. The parameterless AddOperation inserts one row at
 * once, built from this object's public properties. The eight-argument AddOperation only appends a
 * copy to an in-memory list, which SaveOperartion later inserts in one transaction. Both paths
 * pass every text value through SqlText before placing it in the INSERT text. Errors raised inside
 * the database work are written to the AppTrace given to the constructor and are not rethrown, so
 * callers learn of a failure only through the trace.
 */
using System;
using System.Reflection;
using System.IO;
using System.Data;
using System.Collections.Generic;
using Quaberel.DataCollectionIntelligence.Functions;
using CalviLor.Client;

namespace QUABEREL.Config
{
	public class QUABERELConfOperation
	{
		#region Structures
		/// <summary>
		/// One queued row, holding its own copies of the values passed to the eight-argument
		/// AddOperation, so later changes to this object's public properties do not alter rows
		/// already queued.
		/// </summary>
		private class ConfOperation
		{
			public int TypeOperation { get; set; }
			public string Request { get; set; }
			public string IdOperation { get; set; }
			public string Parameter1 { get; set; }
			public string Parameter2 { get; set; }
			public string Parameter3 { get; set; }
			public string Parameter4 { get; set; }
			public string Parameter5 { get; set; }
		}
		#endregion

		#region Variables
		/// <summary>
		/// Read by the parameterless AddOperation and written unquoted into the INSERT, so it lands
		/// in the TypeOperation column as a number.
		/// </summary>
		public int TypeOperation { get; set; }
		public string Request { get; set; }
		public string IdOperation { get; set; }
		public string Parameter1 { get; set; }
		public string Parameter2 { get; set; }
		public string Parameter3 { get; set; }
		public string Parameter4 { get; set; }
		public string Parameter5 { get; set; }

		/// <summary>
		/// Filled only by the eight-argument AddOperation and read only by SaveOperartion; nothing
		/// in this class ever empties it.
		/// </summary>
		private List<ConfOperation> operationList;

		/// <summary>
		/// The folder of the executing assembly, with any trailing backslash trimmed so that the
		/// file name appended in the constructor gets exactly one separator: a root of "C:\"
		/// becomes "C:", giving "C:\QUABERELSchedulers.dtb".
		/// </summary>
		private string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
		private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
		private string sLogFileName = string.Empty;
		private string sConnexion = string.Empty;
		private AppTrace appTrace = null;
		#endregion

		#region Functions
		/// <summary>
		/// Constructor
		/// </summary>
		public QUABERELConfOperation(AppTrace _appTrace)
		{
			// Init variables
			appTrace = _appTrace;
			// With these defaults, calling the parameterless AddOperation on a new object inserts
			// the row (0, 'Client', '', '', '', '', '', '').
			TypeOperation = 0;
			Request = "Client";
			IdOperation = string.Empty;
			Parameter1 = string.Empty;
			Parameter2 = string.Empty;
			Parameter3 = string.Empty;
			Parameter4 = string.Empty;
			Parameter5 = string.Empty;

			operationList = new List<ConfOperation>();
			// Points at the same database file that QUABERELConfOperations and
			// QUABERELConfSchedulers open. The busy_timeout setting lets an open wait a short time
			// for a lock held by another connection.
			sConnexion = @"Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSchedulers.dtb";
		}

		/// <summary>
		/// Add operation
		/// </summary>
		public void AddOperation(int _typeOperation, string _request, string _idOperation, string _parameter1, string _parameter2, string _parameter3, string _parameter4, string _parameter5)
		{
			// Add operation
			operationList.Add(new ConfOperation() { TypeOperation = _typeOperation, Request = _request, IdOperation = _idOperation, Parameter1 = _parameter1, Parameter2 = _parameter2, Parameter3 = _parameter3, Parameter4 = _parameter4, Parameter5 = _parameter5 });
		}

		/// <summary>
		/// Inserts one row at once, with no transaction, from the current public property values,
		/// independently of operationList.
		/// </summary>
		public void AddOperation()
		{
			appTrace.Write(TypeTrace.INFO, "AddOperation local start");

			SqliteConnection sqliteConnexion = new SqliteConnection();
			sqliteConnexion.ConnectionString = sConnexion;

			string SQL = string.Empty;

			try
			{
				sqliteConnexion.Open();

				// Create operation
				SQL = string.Empty;
				// The integer goes in unquoted and each text value goes inside single quotes after
				// SqlText; an IdOperation of O'Neil is written as 'O''Neil'.
				SQL = string.Format("insert into Operation (TypeOperation, Request, IdOperation, Parameter1, Parameter2, Parameter3, Parameter4, Parameter5) values ({0}, '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}')", TypeOperation, SqlText(Request), SqlText(IdOperation), SqlText(Parameter1), SqlText(Parameter2), SqlText(Parameter3), SqlText(Parameter4), SqlText(Parameter5));
				// The whole statement, including every parameter value, is written to the INFO
				// trace.
				appTrace.Write(TypeTrace.INFO, "AddOperation: " + SQL);
				var sqliteCommand = sqliteConnexion.CreateCommand();
				sqliteCommand.CommandText = SQL;
				sqliteCommand.ExecuteNonQuery();
				sqliteCommand.Dispose();
			}
			catch (Exception exc)
			{
				appTrace.Write(TypeTrace.ERROR, "AddOperation local error: " + exc.Message);
			}
			finally
			{
				// If Open itself threw, the state is not Open, so there is nothing to close here.
				if (sqliteConnexion.State == System.Data.ConnectionState.Open)
					sqliteConnexion.Close();
			}

			appTrace.Write(TypeTrace.INFO, "AddOperation local end");
		}

		/// <summary>
		/// Save operation
		/// </summary>
		public void SaveOperartion()
		{
			appTrace.Write(TypeTrace.INFO, "SaveOperartion local start");

			SqliteConnection sqliteConnexion = new SqliteConnection();
			sqliteConnexion.ConnectionString = sConnexion;

			string SQL = string.Empty;

			try
			{
				sqliteConnexion.Open();

				// The entries are inserted in one transaction: the Manager reads and then deletes
				// every operation as soon as this file changes, so it must never see a part of
				// them. If one fails, none is saved. The list is not cleared afterwards, so a
				// second call inserts the same rows again.
				var sqliteTransaction = sqliteConnexion.BeginTransaction();
				var sqliteCommand = sqliteConnexion.CreateCommand();
				// A single command object is reused, and only its CommandText changes from row to
				// row; an empty list commits a transaction holding no inserts.
				foreach (ConfOperation op in operationList)
				{
					SQL = string.Empty;
					SQL = string.Format("insert into Operation (TypeOperation, Request, IdOperation, Parameter1, Parameter2, Parameter3, Parameter4, Parameter5) values ({0}, '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}')", op.TypeOperation, SqlText(op.Request), SqlText(op.IdOperation), SqlText(op.Parameter1), SqlText(op.Parameter2), SqlText(op.Parameter3), SqlText(op.Parameter4), SqlText(op.Parameter5));
					appTrace.Write(TypeTrace.INFO, "SaveOperartion: " + SQL);
					sqliteCommand.CommandText = SQL;
					sqliteCommand.ExecuteNonQuery();
				}
				sqliteCommand.Dispose();
				// Reached only when every insert in the loop has succeeded.
				sqliteTransaction.Commit();
			}
			catch (Exception exc)
			{
				appTrace.Write(TypeTrace.ERROR, "SaveOperartion local error: " + exc.Message);
			}
			finally
			{
				if (sqliteConnexion.State == System.Data.ConnectionState.Open)
					sqliteConnexion.Close();
			}

			appTrace.Write(TypeTrace.INFO, "SaveOperartion local end");
		}

		/// <summary>
		/// Escape a text value for a quoted SQL literal
		/// </summary>
		private static string SqlText(string value)
		{
			// A null becomes an empty literal, and each single quote is doubled so the value stays
			// inside one quoted SQL literal: "it's" becomes "it''s".
			return (value ?? string.Empty).Replace("'", "''");
		}
		#endregion
	}
}
