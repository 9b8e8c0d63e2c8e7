/*
 * Reads printer identity values over SNMP through GetOidHexString and turns them into text: an HP
 * model string, an ENTITY-MIB model number and a printer name, the last two tagged with the OID
 * they came from. Each reader converts the returned hex string to bytes, drops a leading two-byte
 * 0x01 0x15 or 0xFD 0xE8 marker, decodes the rest and strips NUL characters, tracing input and
 * result when withTrace is set. Setter helpers write fixed device values with a static origin, or
 * blank a serial number found on a hard-coded list. A nested TimeOutSocket opens a TcpClient with
 * a deadline and passes the connect callback's result back through static state.
 */
using System;

//----------------------------------------------------------------------------------
// Microsoft
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
//----------------------------------------------------------------------------------

// Newtonsoft
using Newtonsoft.Json;
//----------------------------------------------------------------------------------

// System
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
//----------------------------------------------------------------------------------

// Config
//----------------------------------------------------------------------------------

// Functions
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers;
//----------------------------------------------------------------------------------

// Model
using Quaberel.DataCollectionIntelligence.Models;
//----------------------------------------------------------------------------------

// Rules





using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading;
using System.Web;

namespace Quaberel.DataCollectionIntelligence.Snmp
{
    public partial class API : IApi
    {
        #region Get_Specific


        /// <summary>
        /// Returns the HP model text for an OID: NULs are removed, line feeds become spaces, a
        /// fixed two-character sequence is removed, up to two leading "HP" prefixes are cut, and
        /// control characters are stripped. Unlike the other readers, it returns a plain string
        /// with no origin.
        /// </summary>
        public string GetHPModel(string model)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetHPModel", model));
            }
            string returnmodel = string.Empty;
            string pattern = "";
            string test2 = "";
            // When the hex string cannot be converted and the array is null, pattern keeps the raw
            // string from GetOidHexString, and that raw string is what gets cleaned below.
            pattern = GetOidHexString(model);

            if (!string.IsNullOrEmpty(pattern))
            {
                byte[] returnbytearraytest2 = Functions.Functions.HexStringToByteArray(pattern, true);
                if (returnbytearraytest2 != null)
                {
                    if (returnbytearraytest2.Length >= 2)
                    {
                        // For bytes 01 15 4C 4A, only 4C 4A are decoded.
                        if ((returnbytearraytest2[0] == 1 && returnbytearraytest2[1] == 21) || (returnbytearraytest2[0] == 253 && returnbytearraytest2[1] == 232))
                        {
                            byte[] filtre = new byte[returnbytearraytest2.Length - 2];
                            Array.Copy(returnbytearraytest2, 2, filtre, 0, filtre.Length);
                            test2 = Functions.Functions.ByteArrayToString(filtre);
                        }
                    }
                    // If nothing usable was decoded after the marker, the whole array is decoded
                    // instead, marker included.
                    if (string.IsNullOrEmpty(test2))
                    {
                        test2 = Functions.Functions.ByteArrayToString(returnbytearraytest2);
                    }
                    pattern = test2;
                }
            }
            returnmodel = pattern;

            // NULs and line feeds are handled before Trim, so a trailing line feed becomes a space
            // that is then trimmed away.
            returnmodel = returnmodel.Replace("\0", "");
            returnmodel = returnmodel.Replace("\n", " ");
            returnmodel = returnmodel.Replace("ýè", "");
            returnmodel = returnmodel.Trim();

            string manufacturer = "HP";

            // removing manufacturer prefix
            if (manufacturer.ToUpper() != returnmodel.ToUpper() && manufacturer.Length > 0 && returnmodel.ToUpper().StartsWith(manufacturer.ToUpper()))
            {
                // This skips the prefix plus one separator character, so "HP LaserJet 400" becomes
                // "LaserJet 400". A value that is exactly "HP" is kept by the first condition.
                returnmodel = returnmodel.Substring(manufacturer.Length + 1);
            }

            // removing implicit hp/
            if (manufacturer.ToUpper() != returnmodel.ToUpper() && manufacturer.Length > 0 && returnmodel.ToUpper().StartsWith(manufacturer.ToUpper()))
            {
                // The same test runs again, so "HP hp/LaserJet" first becomes "hp/LaserJet" and
                // then "LaserJet".
                returnmodel = returnmodel.Substring(manufacturer.Length + 1);
            }

            returnmodel = RemoveControlCharacters(returnmodel);

            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetHPModel", returnmodel));
            }

            return returnmodel;
        }

        /// <summary>
        /// Recupere le ModelNumber d'une imprimante
        /// Gere les imprimantes hp
        /// (specifique EntityMIB)
        /// </summary>
        /// <param name="modelnumber">OID du ModelNumber</param>
        /// <returns></returns>
        public Info_String GetPrinterModelNumber(string modelnumber)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterModelNumber", modelnumber));
            }
            Info_String info_result = new Info_String();
            string pattern = "";

            // An empty OID returns an empty value without querying the device, and origin keeps
            // whatever the new Info_String starts with.
            if (modelnumber.Length == 0)
            {
                if (withTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterModelNumber", modelnumber));
                }
                info_result.value = "";
                return info_result;
            }

            //------------------------------------------------------------------
            // Préférence Hex string
            //------------------------------------------------------------------
            pattern = GetOidHexString(modelnumber);


            // If conversion returns null, pattern stays the raw string from GetOidHexString, and
            // only its NULs are removed below.
            byte[] returnbytearraytest2 = Functions.Functions.HexStringToByteArray(pattern, true);
            if (returnbytearraytest2 != null)
            {

                //test s'il a 2byte de plus (ENTITY-MIB) et que ce sois 0x1 0x15 ou 0xFD 0xE8
                if (returnbytearraytest2.Length >= 2)
                {
                    // Only the bytes after the marker are decoded. Arrays without the marker, or
                    // shorter than two bytes, are decoded whole.
                    if ((returnbytearraytest2[0] == 1 && returnbytearraytest2[1] == 21) || (returnbytearraytest2[0] == 253 && returnbytearraytest2[1] == 232))
                    {
                        byte[] filtre = new byte[returnbytearraytest2.Length - 2];
                        Array.Copy(returnbytearraytest2, 2, filtre, 0, filtre.Length);
                        pattern = Functions.Functions.ByteArrayToString(filtre);
                    }
                    else
                    {
                        pattern = Functions.Functions.ByteArrayToString(returnbytearraytest2);
                    }
                }
                else
                {
                    pattern = Functions.Functions.ByteArrayToString(returnbytearraytest2);
                }
            }


            pattern = pattern.Replace("\0", "");
            info_result.value = pattern;
            // The origin records the queried OID, so the value can be traced back to its source.
            info_result.origin = Origin.SetSnmpOrigin(new string[] { modelnumber });
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterModelNumber", info_result.value));
            }
            return info_result;
        }

        /// <summary>
        /// Recupere le nom (pas modèle) 
        /// du printer
        /// </summary>
        /// <param name="hostname1">oid du Nom du printer</param>
        /// <param name="hostname2">oid de secours du Nom du printer</param>
        /// <param name="manufacturer">constructeur</param>
        /// <param name="model">modèle</param>
        /// <returns>Info_String contenant le nom et la provenance de info</returns>
        public Info_String GetPrinterName(string hostname1, string hostname2, string manufacturer = "", string model = "")
        {
            // Reads the printer name from the first OID, using the second only when the first is
            // empty; for Jalrovik both are read and joined as "first/second" when they differ.
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, "GetPrinterName", hostname1, hostname2));
            }


            Info_String info_result = new Info_String();
            string pattern = "";
            string test = "";

            // hostname is the OID reported as origin. It switches to hostname2 whenever the second
            // OID is read, including the Jalrovik case where the main value still comes from
            // hostname1.
            string hostname = hostname1;
            pattern = GetOidHexString(hostname1);
            if (pattern.Length == 0)
            {
                hostname = hostname2;
                pattern = GetOidHexString(hostname2);
            }
            else if (manufacturer == "Jalrovik")
            {
                 // For Jalrovik the second OID is read into test, not pattern, so both values are
                 // kept for the join below.
                 hostname = hostname2;
                 test = GetOidHexString(hostname2);
            }

            // This decodes the same way as GetPrinterModelNumber: a null array leaves pattern as
            // the raw string, and a 01 15 or FD E8 marker is dropped.
            byte[] returnbytearraytest2 = Functions.Functions.HexStringToByteArray(pattern, true);
            if (returnbytearraytest2 != null)
            {

                //test s'il a 2byte de plus (ENTITY-MIB) et que ce sois 0x1 0x15 ou 0xFD 0xE8
                if (returnbytearraytest2.Length >= 2)
                {
                    if ((returnbytearraytest2[0] == 1 && returnbytearraytest2[1] == 21) || (returnbytearraytest2[0] == 253 && returnbytearraytest2[1] == 232))
                    {
                        byte[] filtre = new byte[returnbytearraytest2.Length - 2];
                        Array.Copy(returnbytearraytest2, 2, filtre, 0, filtre.Length);
                        pattern = Functions.Functions.ByteArrayToString(filtre);
                    }
                    else
                    {
                        pattern = Functions.Functions.ByteArrayToString(returnbytearraytest2);
                    }
                }
                else
                {
                    pattern = Functions.Functions.ByteArrayToString(returnbytearraytest2);
                }
            }

            if (manufacturer == "Jalrovik")
            {
                // test is decoded the same way. When the first OID was empty, test was never read
                // and stays empty, so no join happens.
                byte[] returnbytearraytest3 = Functions.Functions.HexStringToByteArray(test, true);
                if (returnbytearraytest3 != null)
                {

                    //test s'il a 2byte de plus (ENTITY-MIB) et que ce sois 0x1 0x15 ou 0xFD 0xE8
                    if (returnbytearraytest3.Length >= 2)
                    {
                        if ((returnbytearraytest3[0] == 1 && returnbytearraytest3[1] == 21) || (returnbytearraytest3[0] == 253 && returnbytearraytest3[1] == 232))
                        {
                            byte[] filtre = new byte[returnbytearraytest3.Length - 2];
                            Array.Copy(returnbytearraytest3, 2, filtre, 0, filtre.Length);
                            test = Functions.Functions.ByteArrayToString(filtre);
                        }
                        else
                        {
                            test = Functions.Functions.ByteArrayToString(returnbytearraytest3);
                        }
                    }
                    else
                    {
                        test = Functions.Functions.ByteArrayToString(returnbytearraytest3);
                    }
                }
                

                // The values are joined only when both are non-empty and differ after NUL removal.
                // For example, "PRN1" and "LOBBY" give "PRN1/LOBBY", while two equal values keep
                // just one.
                if (!String.IsNullOrEmpty(pattern) && !String.IsNullOrEmpty(test))
                {

                    pattern = pattern.Replace("\0", "");
                    test = test.Replace("\0", "");

                    if (pattern != test)
                    {
                        pattern = pattern + "/" + test;
                    }
                }
            }


            // NULs are removed again here because the non-Jalrovik path and the single-value
            // Jalrovik path skip the cleanup above.
            pattern = pattern.Replace("\0", "");
            info_result.value = pattern;
            info_result.origin = Origin.SetSnmpOrigin(new string[] { hostname });
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterName", info_result.value));
            }
            return info_result;
        }

        #endregion

        #region Set_Specifique

        /// <summary>
        /// Initialise les valeurs d'une imprimante
        /// FIXE (certain constructeur sont soit noir et blanc, soit A4)
        /// </summary>
        /// <param name="printerinfo"></param>
        /// <param name="DeviceType"></param>
        /// <param name="A4OrA3"></param>
        /// <param name="MonoOrColor"></param>
        public void DefinePrinter(AuditInfo printerinfo, string DeviceType = null, string A4OrA3 = null, string MonoOrColor = null)
        {
            // Each argument is applied only when non-empty, so null or "" leaves the existing
            // value and origin untouched. Applied values get a static origin instead of an SNMP
            // one.
            if (!string.IsNullOrEmpty(DeviceType))
            {
                printerinfo.DeviceType.value = DeviceType;
                printerinfo.DeviceType.origin = Origin.SetStaticOrigin();
            }
            if (!string.IsNullOrEmpty(A4OrA3))
            {
                printerinfo.LargeSupport.value = A4OrA3;
                printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
            }
            if (!string.IsNullOrEmpty(MonoOrColor))
            {
                printerinfo.ColorSupport.value = MonoOrColor;
                printerinfo.ColorSupport.origin = Origin.SetStaticOrigin();
            }
        }

        /// <summary>
        /// Initialise les valeurs d'une imprimante
        /// FIXE (certain constructeur sont soit noir et blanc, soit A4 soit laser)
        /// </summary>
        /// <param name="printerinfo"></param>
        /// <param name="DeviceType"></param>
        /// <param name="A4OrA3"></param>
        /// <param name="MonoOrColor"></param>
        /// <param name="LaserOrOther"></param>
        public void DefinePrinter(AuditInfo printerinfo, string DeviceType = null, string A4OrA3 = null, string MonoOrColor = null, string LaserOrOther = null)
        {
            // This follows the same rule as the overload above, with LaserSupport added.
            if (!string.IsNullOrEmpty(DeviceType))
            {
                printerinfo.DeviceType.value = DeviceType;
                printerinfo.DeviceType.origin = Origin.SetStaticOrigin();
            }
            if (!string.IsNullOrEmpty(A4OrA3))
            {
                printerinfo.LargeSupport.value = A4OrA3;
                printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
            }
            if (!string.IsNullOrEmpty(MonoOrColor))
            {
                printerinfo.ColorSupport.value = MonoOrColor;
                printerinfo.ColorSupport.origin = Origin.SetStaticOrigin();
            }
            if (!string.IsNullOrEmpty(LaserOrOther))
            {
                printerinfo.LaserSupport.value = LaserOrOther;
                printerinfo.LaserSupport.origin = Origin.SetStaticOrigin();
            }

        }

        /// <summary>
        /// On exclu de la liste des SerialNumber ceux qui figure dans la liste en Dur
        /// </summary>
        /// <param name="printerinfo"></param>
        public void excludeUnwantedSerialNumbers(AuditInfo printerinfo)
        {
            // Matching ignores case by upper-casing both sides. A match clears the value and
            // resets its origin, and break stops at the first hit.
            string[] excludedlist = new string[] { "XXXXXXXXXX" };
            foreach (string excludedsn in excludedlist)
            {
                if (printerinfo.PrinterSerialNumber.value.ToUpper().Equals(excludedsn.ToUpper()))
                {
                    printerinfo.PrinterSerialNumber.value = "";
                    printerinfo.PrinterSerialNumber.origin = Origin.ResetOrigine();
                    break;
                }
            }
        }

        #endregion

        #region Sub Class
        /// <summary>
        /// Connect state lives in static fields shared by every call. TimeoutObject signals
        /// completion, IsConnectionSuccessful and socketexception carry the outcome, and
        /// currentClient marks which attempt the callback may report on.
        /// </summary>
        private class TimeOutSocket
        {
            private static bool IsConnectionSuccessful = false;
            private static Exception socketexception;
            private static ManualResetEvent TimeoutObject = new ManualResetEvent(false);
            private static TcpClient currentClient;

            public static TcpClient Connect(IPEndPoint remoteEndPoint, int timeoutMSec)
            {
                // The event is reset first so that a Set left over from an earlier attempt does
                // not end this wait at once.
                TimeoutObject.Reset();
                socketexception = null;

                string serverip = Convert.ToString(remoteEndPoint.Address);
                int serverport = remoteEndPoint.Port;
                TcpClient tcpclient = new TcpClient();
                // The client is recorded before BeginConnect, because the callback may run
                // immediately and must recognise this client as current.
                currentClient = tcpclient;

                tcpclient.BeginConnect(serverip, serverport, CallBackMethod, tcpclient);

                // WaitOne returns true once the callback has set the event, and false when
                // timeoutMSec elapses first.
                if (TimeoutObject.WaitOne(timeoutMSec, false))
                {
                    if (IsConnectionSuccessful)
                    {
                        return tcpclient;
                    }
                    else
                    {
                        // This rethrows the exception the callback caught from EndConnect.
                        throw socketexception;
                    }
                }
                else
                {
                    // Closing the client on timeout ends the pending connect; its callback then
                    // still runs but leaves the event of a later attempt alone.
                    tcpclient.Close();
                    throw new TimeoutException("TimeOut Exception");
                }
            }
            private static void CallBackMethod(IAsyncResult asyncresult)
            {
                // Callbacks for an older client are ignored, so they cannot overwrite the outcome
                // or signal the wait of a newer attempt.
                if (!ReferenceEquals(asyncresult.AsyncState, currentClient))
                {
                    return;
                }
                try
                {
                    IsConnectionSuccessful = false;
                    TcpClient tcpclient = asyncresult.AsyncState as TcpClient;

                    // EndConnect is called only while the client still has its socket. Otherwise
                    // IsConnectionSuccessful stays false.
                    if (tcpclient.Client != null)
                    {
                        tcpclient.EndConnect(asyncresult);
                        IsConnectionSuccessful = true;
                    }
                }
                catch (Exception ex)
                {
                    IsConnectionSuccessful = false;
                    socketexception = ex;
                }
                finally
                {
                    // The event is set in finally, so Connect wakes whether EndConnect succeeded
                    // or threw.
                    TimeoutObject.Set();
                }
            }
        }
        #endregion

    }
}
