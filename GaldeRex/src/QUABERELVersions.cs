/*
 * Keeps InterfaceVersion and ScanVersion in step with the Versions table of a SQLite settings
 * file. GetVersions copies the Interface and Scan columns of the first row read into the
 * properties. SetVersions writes the properties back, inserting a row when the table is empty and
 * updating otherwise. Callers set the properties and call SetVersions to save, or call GetVersions
 * and then read them.
 */
using System;
using System.Text;
using System.Data;
using System.Reflection;
using System.IO;

using CalviLor.Client;

using Quaberel.DataCollectionIntelligence.Functions;

namespace QUABEREL.Config
{
    /// <summary>
    /// Reads and writes the single row of the Versions table in QUABERELSettings.dtb.
    /// </summary>
    public class QUABERELVersions
    {
        #region Properties
        public string InterfaceVersion { get; set; }
        public string ScanVersion { get; set; }
        // Attributs
        string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        string sLogFileName = string.Empty;
        string sConnexion  = string.Empty;
        AppTrace appTrace = null;
        #endregion

        #region Constructors
        public QUABERELVersions(AppTrace _appTrace)
        {
            appTrace = _appTrace;
            InterfaceVersion = string.Empty;
            ScanVersion = string.Empty;
            // Until GetVersions finds a row, both properties stay empty strings, which is also
            // what SetVersions would write.
            sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + @"\QUABERELSettings.dtb";
        }
        #endregion

        #region Public_Functions
       
        public void GetVersions()
        {
            // Requires a non-null appTrace, unlike QUABERELConfIPs.
            appTrace.Write(TypeTrace.Info, "GetVersions local");
            SqliteConnection connection = new SqliteConnection();
            connection.ConnectionString = sConnexion;
            string sQuery = string.Empty;
            try
            {
                connection.Open();
                // select * reads every column, but only Interface and Scan are used. With several
                // rows only the first one read counts; with none the properties keep their earlier
                // values.
                sQuery = "select * from Versions";
                System.Data.IDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sQuery;
                System.Data.IDataReader dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    InterfaceVersion = dr.GetString(dr.GetOrdinal("Interface"));
                    ScanVersion = dr.GetString(dr.GetOrdinal("Scan"));
                }
                dr.Close();
                dr.Dispose();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                // A failure leaves the properties unchanged unless it came between the two
                // assignments, in which case only InterfaceVersion was updated.
                appTrace.Write(TypeTrace.Error, "GetVersions error: " + ex.Message);
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                    connection.Close();
            }
            appTrace.Write(TypeTrace.Info, String.Format("GetVersions '{0}' - '{1}'", InterfaceVersion, ScanVersion));
        }
        public void SetVersions()
        {
            appTrace.Write(TypeTrace.Info, "SetVersions local");
            SqliteConnection connection = new SqliteConnection();
            connection.ConnectionString = sConnexion;
            string sQuery = string.Empty;
            try
            {
                connection.Open();
                sQuery = "select count(*) from Versions";
                IDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sQuery;
                int iCount = Convert.ToInt32(cmd.ExecuteScalar());

                sQuery = String.Empty;
                // The update has no where clause, so every row in Versions gets the same pair of
                // values.
                if (iCount > 0)
                {
                    sQuery = String.Format("update Versions set Interface = '{0}', Scan = '{1}'", EscapeSqlText(InterfaceVersion), EscapeSqlText(ScanVersion));
                }
                else
                {
                    // Quotes are doubled so that a value such as a'b stays inside its literal and
                    // is stored as a'b.
                    sQuery = String.Format("insert into Versions (Interface, Scan) values ('{0}', '{1}')", EscapeSqlText(InterfaceVersion), EscapeSqlText(ScanVersion));
                }
                cmd.CommandText = sQuery;
                cmd.ExecuteNonQuery();
                
                cmd.Dispose();
            }
            catch (Exception ex) {
                appTrace.Write(TypeTrace.Error, "SetVersions error: " + ex.Message);
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                    connection.Close();
            }
            appTrace.Write(TypeTrace.Info, String.Format("SetVersions '{0}' - '{1}'", InterfaceVersion, ScanVersion));
        }
        #endregion

        #region Private_Functions
        private static string EscapeSqlText(string value)
        {
            // change ' into '' so the value stays inside its sqlite string literal
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

    }
}
