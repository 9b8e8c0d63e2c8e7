/*
 * Runs a MIB walk against one device on a background worker and writes each SNMP reply to a text
 * file the user picks, then adds HP device XML pages when the device looks like an HP printer.
 * StartMibwalk is the worker's work method. It reads the SNMP version and credentials from the
 * tools tab, walks the tree request by request, reports progress through bwMibWalk and shows the
 * current OID in tsDevices. CompletedMibwalk then restores the buttons and reports end or cancel
 * from the static mibIsCancel flag, which, like mibWalkIP, is set outside this code. The same
 * partial class checks for and launches a new agent version, downloads a tools archive through the
 * proxy settings stored by SaveProxyData, and shows or hides the proxy group boxes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using System.Timers;
using QUABEREL.Config;
using System.Security.Principal;
using System.Diagnostics;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Manufacturers;
using QUABEREL.Communication;
using QUABEREL.Update;
using System.Net;
using System.Xml;

namespace QUABEREL.Agent
{
    /// <summary>
    /// Fenêtre principale
    /// </summary>
    public partial class FormAgent : Form
    {

        #region private members

        /// <summary>
        /// Variable MIB WALK Community
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextMibCommunity;
        /// <summary>
        /// Variable MIB WALK Progression
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel tsDevices;
        /// <summary>
        /// Variable MIB WALK Task
        /// </summary>
        private System.ComponentModel.BackgroundWorker bwMibWalk;
        /// <summary>
        /// Variable MIB WALK File Dialog
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;

        /// <summary>
        /// Read by SaveProxyData and, through CheckChanged_ProxyServer, shows or hides
        /// GroupBoxProxy.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CheckProxyUsed;
        private Infragistics.Win.Misc.UltraGroupBox GroupBoxProxy;
        /// <summary>
        /// Read by SaveProxyData to decide whether the domain, login and password are kept;
        /// CheckedChanged_ProxyAuthentication ties GroupBoxProxyAuth's visibility to it.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CheckProxyAuthentication;
        private Infragistics.Win.Misc.UltraGroupBox GroupBoxProxyAuth;
        private Infragistics.Win.Misc.UltraButton ButtonCancelMibwalk;
        private Infragistics.Win.Misc.UltraButton ButtonRunMibwalk;
        /// <summary>
        /// StartMibwalk uses this text as the SNMP timeout only when it parses to a positive
        /// integer, and falls back to 6000 otherwise.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor TextMibTimeout;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor TextMibRetries;
        /// <summary>
        /// Index 0 selects SNMP v1, index 2 selects v3, and any other index, including -1 with
        /// nothing selected, selects v2.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboSnmpVersion;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextContextName;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextPrivacyPassword;
        /// <summary>
        /// Index 1 to 5 maps to AES128, AES192, AES256, DES and TripleDES; any other index means no
        /// privacy.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboboxPrivacy;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextAuthenticationPassword;
        /// <summary>
        /// Index 1 to 4 maps to MD5, SHA1, SHA256 and SHA512; any other index means no
        /// authentication.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboboxAuthentication;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextUserName;
        /// <summary>
        /// Save dialog used by DownloadQUABERELTools to pick where the archive is written.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog SaveDialogQUABERELTools;



                
        #endregion

        #region Public members
        /// <summary>
        /// Emplacement de l'application
        /// </summary>
        public static string pathAbsolute;
        /// <summary>
        /// Adresse IP de l'imprimante pour le MIB WALK
        /// </summary>
        public static string mibWalkIP;
        /// <summary>
        /// Indication d'annulation MIBWALK
        /// </summary>
        public static bool mibIsCancel;        
        /// <summary>
        /// Dossier par défaut pour les FileDialog
        /// </summary>
        public static string defaultInitialDirectoryForFileDialogs;
        #endregion        


        #region Tache de fond MIB WALK

        /// <summary>
        /// Lance la tache de fond
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartMibwalk(object sender, DoWorkEventArgs e)
        {
            // on passe les CheckForIllegalCrossThreadCalls
            CheckForIllegalCrossThreadCalls = false;

            // Stays null until the output file is opened, so the catch and both finally blocks
            // test it before writing or closing.
            TextWriter tw = null;
            // An empty or all-zero address ends the worker at once, before any dialog is shown and
            // without creating a file.
            if (mibWalkIP == "")
                return;
            if (mibWalkIP == "0.0.0.0")
                return;
            saveFileDialog1.Filter = Properties.Resources.TextFilter;
            // The suggested file name is the target address followed by .txt, in the folder held
            // by defaultInitialDirectoryForFileDialogs.
            saveFileDialog1.FileName = mibWalkIP + ".txt";
            saveFileDialog1.InitialDirectory = defaultInitialDirectoryForFileDialogs;
            // The dialog is shown on the window's thread; a common dialog needs an STA thread.
            DialogResult dialogResult = (DialogResult)Invoke(new Func<DialogResult>(() => saveFileDialog1.ShowDialog(this)));

            // Cancelling the save dialog ends the worker without sending any request to the
            // device.
            if (dialogResult != DialogResult.OK)
                return;

            SnmpParameters param = new SnmpParameters();

            // The v3 branch fills the user-based fields and leaves the community empty; the else
            // branch does the reverse for v1 and v2.
            if (this.ComboSnmpVersion.SelectedIndex == 2)
            {
                param.snmpVersion = CSnmp.SnmpVersion.Ver3;
                param.community = String.Empty;
                param.username = TextUserName.Text;
                // Unlisted indexes, including 0 and -1, fall to the default case, so a bad
                // selection means no authentication rather than an exception.
                switch (ComboboxAuthentication.SelectedIndex)
                {
                    case 4:
                        param.authentication = CSnmp.AuthenticationDigests.SHA512;
                        break;
                    case 3:
                        param.authentication = CSnmp.AuthenticationDigests.SHA256;
                        break;
                    case 2:
                        param.authentication = CSnmp.AuthenticationDigests.SHA1;
                        break;
                    case 1:
                        param.authentication = CSnmp.AuthenticationDigests.MD5;
                        break;
                    default:
                        param.authentication = CSnmp.AuthenticationDigests.None;
                        break;
                }
                param.password1 = String.Empty;
                // The authentication password is passed only when a digest is chosen; with None it
                // stays empty even if the text box holds a value.
                if (param.authentication != CSnmp.AuthenticationDigests.None)
                {
                    param.password1 = TextAuthenticationPassword.Text;
                }
                // Same pattern as authentication: any index outside 1 to 5 gives None, and the
                // privacy password is then left empty.
                switch (ComboboxPrivacy.SelectedIndex)
                {
                    case 5:
                        param.protocol = CSnmp.PrivacyProtocols.TripleDES;
                        break;
                    case 4:
                        param.protocol = CSnmp.PrivacyProtocols.DES;
                        break;
                    case 3:
                        param.protocol = CSnmp.PrivacyProtocols.AES256;
                        break;
                    case 2:
                        param.protocol = CSnmp.PrivacyProtocols.AES192;
                        break;
                    case 1:
                        param.protocol = CSnmp.PrivacyProtocols.AES128;
                        break;
                    default:
                        param.protocol = CSnmp.PrivacyProtocols.None;
                        break;
                }
                param.password2 = String.Empty;
                if (param.protocol != CSnmp.PrivacyProtocols.None)
                {
                    param.password2 = TextPrivacyPassword.Text;
                }
                param.contextname = TextContextName.Text;
            }
            else
            {
                if (ComboSnmpVersion.SelectedIndex == 0)
                {
                    param.snmpVersion = CSnmp.SnmpVersion.Ver1;
                }
                else
                {
                    param.snmpVersion = CSnmp.SnmpVersion.Ver2;
                }
                // For v1 and v2 every v3 field is set to empty or None, so values typed in the v3
                // boxes never reach ApplyParameters.
                param.community = TextMibCommunity.Text;
                param.username = String.Empty;
                param.authentication = CSnmp.AuthenticationDigests.None;
                param.password1 = String.Empty;
                param.protocol = CSnmp.PrivacyProtocols.None;
                param.password2 = String.Empty;
                param.contextname = String.Empty;
            }

            // les paramètres
            param.timeout = 6000;
            // The timeout starts at 6000 and is replaced only by a positive integer: blank, "0",
            // "-5" or "abc" all leave 6000, while "3000" gives 3000.
            if (TextMibTimeout.Text != "")
            {
                try
                {
                    if (int.Parse(TextMibTimeout.Text) > 0)
                    {
                        param.timeout = int.Parse(TextMibTimeout.Text);
                    }
                }
                catch
                {
                    param.timeout = 6000;
                }
            }
                        
            // Retries follow the same rule with a default of 1: "3" gives 3, while "0", blank or
            // non-numeric text keeps 1.
            param.retries = 1;
            if (TextMibRetries.Text != "")
            {
                try
                {
                    if (int.Parse(TextMibRetries.Text) > 0)
                    {
                        param.retries = int.Parse(TextMibRetries.Text);
                    }
                }
                catch
                {
                    param.retries = 1;
                }
            }

            // Declared outside the try so the finally block can close the UDP target whether the
            // walk ends normally, breaks or throws.
            CSnmp.UdpTarget target = null;

            try
            {
                tsDevices.Text = "";
                int cpt = 1;
                // The second argument false makes the chosen file be overwritten rather than
                // appended to.
                tw = new StreamWriter(saveFileDialog1.FileName, false);
                this.Cursor = Cursors.WaitCursor;
                // The shared api object is set for this address and task first, because the
                // timeout and retries handed to UdpTarget are read back from it after
                // ApplyParameters.
                api.printerip = mibWalkIP;
                api.task = Quaberel.DataCollectionIntelligence.Functions.Task.Mibwalk;
                api.G_bAccountPartsAnalyse = true;
                api.ApplyParameters(param);
                CSnmp.IpAddress ip = new CSnmp.IpAddress(mibWalkIP);

                // Port 161 is the standard SNMP agent port.
                target = new CSnmp.UdpTarget((IPAddress)ip, 161, api.GetSnmpTimeout(), api.GetSnmpRetries());

                // root never changes and is used to test that replies are still inside the walked
                // tree, while oidTmp moves forward with each reply.
                CSnmp.Oid root = new CSnmp.Oid("1.3.6.1");
                CSnmp.Oid oidTmp = (CSnmp.Oid)root.Clone();
                CSnmp.Pdu pdu = null;

                // v1 sends GetNext, one binding per request; v2 and v3 send GetBulk asking for up
                // to five following bindings per request.
                if (param.snmpVersion == CSnmp.SnmpVersion.Ver1)
                {
                    pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);
                }
                if (param.snmpVersion == CSnmp.SnmpVersion.Ver2)
                {
                    pdu = new CSnmp.Pdu(CSnmp.PduType.GetBulk);
                    pdu.NonRepeaters = 0;
                    pdu.MaxRepetitions = 5;
                }
                if (param.snmpVersion == CSnmp.SnmpVersion.Ver3)
                {
                    pdu = new CSnmp.Pdu(CSnmp.PduType.Get);
                    pdu.VbList.Clear();
                    pdu.VbList.Add("1.3.6.1.2.1.1.1.0");

                    pdu = new CSnmp.Pdu(CSnmp.PduType.GetBulk);
                    pdu.NonRepeaters = 0;
                    pdu.MaxRepetitions = 5;
                }

                // progress runs 0 to 99 and wraps, since the loop has no total to measure against;
                // 100 is reported only when the walk or the worker finishes.
                int progress = 0;

                while (oidTmp != null)
                {
                    bwMibWalk.ReportProgress(progress);
                    progress++;
                    if (progress == 100)
                        progress = 0;

                    // A zero RequestId is left as it is; a non-zero one is increased by one before
                    // each new request.
                    if (pdu.RequestId != 0)
                    {
                        pdu.RequestId += 1;
                    }

                    // Each request carries only the last OID received; a bulk reply may return
                    // several bindings after it.
                    pdu.VbList.Clear();
                    pdu.VbList.Add(oidTmp);

                    CSnmp.SnmpPacket result = api.Request(target, pdu);

                    // A missing reply at this one OID moves the walk to a fixed OID and retries at
                    // once, instead of taking the generic skip at the bottom of the loop.
                    if (result == null)
                    {
                        if (oidTmp.ToString() == "1.3.6.1.2.1.2.2.1.21.2")
                        {
                            oidTmp = new CSnmp.Oid("1.3.6.1.2.1.2.4.1.0");
                            continue;
                        }

                    }
                    if (result != null)
                    {
                        // A non-zero ErrorStatus writes "End" and leaves the while loop; the HP
                        // section after the walk still runs.
                        if (result.Pdu.ErrorStatus != 0) // pdu.ErrorStatus = 0 --> réponse SNMP correcte
                        {
                            // snmp agent returned a snmp error to request
                            // an SNMP agent returns error as values in the variable bindings.

                            oidTmp = null;
                            bwMibWalk.ReportProgress(100);
                            tw.WriteLine("End");
                            break;
                        }
                        // Every binding in the reply is written, counted and used to move oidTmp,
                        // so with GetBulk one request can add up to five entries.
                        foreach (CSnmp.Vb v in result.Pdu.VbList)
                        {
                            // Make sure we received a valid snmp response
                            // check that response oid is part of the mib tree we are walking.
                            if (root.IsRootOf(v.Oid))
                            {
                                // check that we did not get an snmpv2 agent exception
                                // exceptions are: 0x80,0x81,0x82,
                                if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance)
                                    || result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject)
                                    || result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                                {
                                    // snmp agent returned a snmp exception. 
                                    // an SNMP agent returns exception as values in a variable bindings.

                                    bwMibWalk.ReportProgress(100);
                                    oidTmp = null;
                                    tw.WriteLine("End");
                                    break;
                                }
                                // OCTETSTRING and APPLICATION values are written with their raw
                                // hex from ToHexStringNoSep as well as their text; other types get
                                // OID, type name and value only.
                                if (v.Value != null)
                                {
                                    if (v.Value.Type == CSnmp.AsnType.OCTETSTRING)
                                    {
                                        string toto = v.Value.ToString();
                                        // Exactly 11 characters with spaces at indexes 2, 5 and 8,
                                        // that is four two-character groups such as "AA BB CC DD",
                                        // gets an extra column from ConvertHexaToDecimalForHp.
                                        if (toto.Length == 11 && toto[2] == ' ' && toto[5] == ' ' && toto[8] == ' ')
                                        {
                                            // le format Hp de l'horosge sur IPv4 et IPv6
                                            //     Hex-STRING (ensuite en HEXA): 07 E7 0C 08 0F 17 2D 00 3A 02 00
                                            //     Hex-STRING (converti)       :  . . . . . . - . : . .
                                            //     Decimal                     :  2023 au 8 décembre à 15:23:45:000357200 (format heure locale)
                                            tw.WriteLine(cpt.ToString() + ": {0}|{1}|{2} ({3}): {4} : ({5})", v.Oid.ToString(), v.Value.Type, ((CSnmp.OctetString)v.Value).ToHexStringNoSep(), CSnmp.SnmpConstants.GetTypeName(v.Value.Type), toto, ConvertHexaToDecimalForHp(toto));
                                        }
                                        else
                                        {
                                            // Any other string is passed through
                                            // TryToConvertHexToString before it is written.
                                            string toto2 = TryToConvertHexToString(toto);
                                            tw.WriteLine(cpt.ToString() + ": {0}|{1}|{2} ({3}): {4}", v.Oid.ToString(), v.Value.Type, ((CSnmp.OctetString)v.Value).ToHexStringNoSep(), CSnmp.SnmpConstants.GetTypeName(v.Value.Type), toto2);
                                        }
                                    }
                                    else if (v.Value.Type == CSnmp.AsnType.APPLICATION)
                                    {                                       
                                        tw.WriteLine(cpt.ToString() + ": {0}|{1}|{2} ({3}): {4}", v.Oid.ToString(), v.Value.Type, ((CSnmp.OctetString)v.Value).ToHexStringNoSep(), CSnmp.SnmpConstants.GetTypeName(v.Value.Type), v.Value.ToString());
                                    }
                                    else
                                    {
                                        tw.WriteLine(cpt.ToString() + ": {0} ({1}): {2}", v.Oid.ToString(), CSnmp.SnmpConstants.GetTypeName(v.Value.Type), v.Value.ToString());
                                    }
                                }
                                else
                                {
                                    tw.WriteLine(cpt.ToString() + ": {0} ({1}): null", v.Oid.ToString(), CSnmp.SnmpConstants.GetTypeName(v.Value.Type));
                                }
                                // increment of the number of lines
                                cpt++;
                                // display of the OID in the progress message
                                this.tsDevices.Text = v.Oid.ToString();
                                // Refresh repaints the label at once with the OID just written.
                                this.tsDevices.Refresh();
                                // set up oidTemp to the oid of the line just displayed
                                oidTmp = v.Oid;
                                // After each of these fixed OIDs the next request starts from
                                // another fixed OID, skipping part of a branch. The new value is
                                // also written into v.Oid, so the checks that follow in this same
                                // binding compare against the replaced OID.
                                if (v.Oid.ToString() == "1.3.6.1.4.1.1347.40.10.2.1.0" || v.Oid.ToString() == "1.3.6.1.4.1.1347.40.34.1.1.1.1")
                                {
                                    v.Oid = new CSnmp.Oid("1.3.6.1.4.1.1347.42.2.1");
                                    oidTmp = v.Oid;
                                }
                                if (v.Oid.ToString() == "1.3.6.1.4.1.1347.42.23.1.3.0")
                                {
                                    v.Oid = new CSnmp.Oid("1.3.6.1.4.1.1347.43.5.1.1.1.1");
                                    oidTmp = v.Oid;
                                }
                                if (v.Oid.ToString() == "1.3.6.1.4.1.1347.43.20.1.1.4.1.2")
                                {
                                    // CPC3230
                                    v.Oid = new CSnmp.Oid("1.3.6.1.4.1.1347.43.20.1.1.4.1.3");
                                    oidTmp = v.Oid;
                                }
                                if (v.Oid.ToString() == "1.3.6.1.4.1.1347.43.20.1.1.5.1.2")
                                {
                                    // CPC3230
                                    v.Oid = new CSnmp.Oid("1.3.6.1.4.1.1347.43.20.1.1.5.1.3");
                                    oidTmp = v.Oid;
                                }
                                if (v.Oid.ToString() == "1.3.6.1.4.1.1347.47.1.1.1.4.1")
                                {
                                    // CPC6030
                                    v.Oid = new CSnmp.Oid("1.3.6.1.4.1.1347.47.1.1.1.6.1");
                                    oidTmp = v.Oid;
                                }

                                if (v.Oid.ToString() == "1.3.6.1.4.1.236.11.5.1.1.6.14.0")
                                {
                                    // M426 --> saut de branche pour que le temps d'exécution soit moins long
                                    v.Oid = new CSnmp.Oid("1.3.6.1.4.1.236.11.5.1.2");
                                    oidTmp = v.Oid;
                                }

                                if (v.Oid.ToString() == "1.3.6.1.4.1.1129.2.3.50.1.3.21.3.1.2.1.1")
                                {
                                    // E87640
                                    v.Oid = new CSnmp.Oid("1.3.6.1.4.1.1129.2.3.50.1.3.21.5");
                                    oidTmp = v.Oid;
                                }



                            }
                            else
                            {
                                // A reply outside root sets oidTmp to null; unless a later binding
                                // in the same reply is back inside root, the while test then stops
                                // the walk without writing "End".
                                oidTmp = null;
                            }

                            // Flushing after every binding keeps the file up to date with what has
                            // been walked if the worker stops or throws.
                            tw.Flush();
                        }
                        // Cancellation is only checked after a reply has been handled. It writes
                        // "Cancelled" and leaves the loop, but the HP XML section below still runs
                        // before the file is closed.
                        if (bwMibWalk.CancellationPending)
                        {
                            this.Cursor = Cursors.Default;
                            tw.WriteLine("Cancelled");
                            break;
                        }
                    }
                    else
                    {
                        // With no reply, the walk moves to the next sibling of the parent and ends
                        // the OID with .0. Example: 1.3.6.1.9.4.2 is cut to 1.3.6.1.9.4, its last
                        // arc 4 becomes 5, and the next request uses 1.3.6.1.9.5 followed by .0.
                        int lastIndice = oidTmp.ToString().LastIndexOf('.');
                        oidTmp = new CSnmp.Oid(oidTmp.ToString().Substring(0, lastIndice));
                        lastIndice = oidTmp.ToString().LastIndexOf('.');
                        int indice = Convert.ToInt32(oidTmp.ToString().Substring(lastIndice + 1)) + 1;
                        oidTmp = new CSnmp.Oid(oidTmp.ToString().Substring(0, lastIndice + 1) + indice.ToString()) + ".0";
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure in the walk writes the exception message into the file when it is
                // open, then control goes on to the HP section.
                this.bwMibWalk.ReportProgress(100);
                if (tw != null)
                {
                    tw.WriteLine(ex.Message);
                    tw.Flush();
                }
            }
            finally
            {
                // The target is closed here, before the HP section, which makes its own requests
                // through myApi.
                if (target != null)
                    target.Close();
            }

            try
            {
                string manufacturer = string.Empty;
                string sysObjectId = string.Empty;
                string oidSysDescr = "1.3.6.1.2.1.1.1.0";
                string oidSysObjectId = "1.3.6.1.2.1.1.2.0";
                string oidPrinterGeneralPrinterName = "1.3.6.1.2.1.43.5";
                
                // myApi refers to the same object as api. It is set again for the address and
                // task, and the same parameters are applied before the identification reads.
                IApi myApi = api;
                myApi.printerip = mibWalkIP;
                myApi.task = Quaberel.DataCollectionIntelligence.Functions.Task.Mibwalk;
                myApi.G_bAccountPartsAnalyse = true;
                api.ApplyParameters(param);

                // A fixed OID is read as hex, turned into bytes and then text, with newlines
                // replaced by spaces. Text containing MFG:HP; or MFG:HEWLETT-PACKARD; in any case
                // becomes just "HP"; otherwise the value read through oidSysDescr is used instead.
                manufacturer = Quaberel.DataCollectionIntelligence.Functions.Functions.ByteArrayToString(Quaberel.DataCollectionIntelligence.Functions.Functions.HexStringToByteArray(myApi.GetOidHexString("1.3.6.1.4.1.11.2.3.9.1.1.7.0"), true)).Replace("\n", " ");
                if (manufacturer.ToUpper().Contains("MFG:HP;") || manufacturer.ToUpper().Contains("MFG:HEWLETT-PACKARD;"))
                {
                    manufacturer = "HP";
                }
                else
                {
                    manufacturer = myApi.GetOid(oidSysDescr).Replace("\n", " ");
                }

                // These descriptions and an empty result are cleared, so such devices reach the
                // XML pages only through the sysObjectId test below.
                if (manufacturer.Contains("HP-UX") || manufacturer.Contains("Dell Out-of-band SNMP Agent") || manufacturer == "" || manufacturer.StartsWith("Hardware:") || manufacturer.StartsWith("IBM PowerPC"))
                {
                    manufacturer = "";
                }

                sysObjectId = myApi.GetOid(oidSysObjectId);

                // Sharp and Lexmark descriptions are kept as read. Any other manufacturer is kept
                // only when oidPrinterGeneralPrinterName exists or its text contains HP ETHERNET
                // MULTI-ENVIRONMENT.
                if (manufacturer.ToUpper().StartsWith("SHARP") || manufacturer.ToUpper().StartsWith("LEXMARK"))
                {
                }
                else
                {
                    if (!myApi.ExistOid(oidPrinterGeneralPrinterName))
                    {
                        if (!manufacturer.ToUpper().Contains("HP ETHERNET MULTI-ENVIRONMENT"))
                        {
                            manufacturer = "";
                        }
                    }
                }

                // The XML pages are fetched when the manufacturer text starts with HP or the
                // sysObjectId begins with a fixed prefix; either one is enough.
                if (manufacturer.ToUpper().StartsWith("HP") || sysObjectId.StartsWith("1.3.6.1.4.1.11.2.3.9.1"))
                {
        
                    HP hp = new HP();
                    // Only devices that report XML support are queried. Each of the eight pages is
                    // written between separator rows when ReadXmlFile returns a document, and a
                    // page that returns null is skipped without any entry in the file.
                    bool xmlSupport = hp.XMLSupport(myApi);
                    if (xmlSupport)
                    {
                        //http://IP/DevMgmt/DiscoveryTree.xml
                        this.tsDevices.Text = "DiscoveryTree.xml";
                        XmlDocument xdoc = hp.ReadXmlFile(myApi, "/DevMgmt/DiscoveryTree.xml");
                        if (xdoc != null)
                        {
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine("--- Xml File : DevMgmt/DiscoveryTree.xml                                            ---");
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine(hp.ConvertXmlToString(xdoc));
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                        }
                        //http://IP/DevMgmt/ProductConfigDyn.xml
                        this.tsDevices.Text = "ProductConfigDyn.xml";
                        XmlDocument xdoc1 = hp.ReadXmlFile(myApi, "/DevMgmt/ProductConfigDyn.xml");
                        if (xdoc1 != null)
                        {
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine("--- Xml File : DevMgmt/ProductConfigDyn.xml                                         ---");
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine(hp.ConvertXmlToString(xdoc1));
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                        }
                        //http://IP/DevMgmt/ProductConfigCap.xml
                        this.tsDevices.Text = "ProductConfigCap.xml";
                        XmlDocument xdoc2 = hp.ReadXmlFile(myApi, "/DevMgmt/ProductConfigCap.xml");
                        if (xdoc2 != null)
                        {
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine("--- Xml File : DevMgmt/ProductConfigCap.xml                                         ---");
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine(hp.ConvertXmlToString(xdoc2));
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                        }
                        //http://IP/DevMgmt/MediaCap.xml
                        this.tsDevices.Text = "MediaCap.xml";
                        XmlDocument xdoc3 = hp.ReadXmlFile(myApi, "/DevMgmt/MediaCap.xml");
                        if (xdoc3 != null)
                        {
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine("--- Xml File : DevMgmt/MediaCap.xml                                                 ---");
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine(hp.ConvertXmlToString(xdoc3));
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                        }
                        //http://IP/DevMgmt/ProductUsageDyn.xml
                        this.tsDevices.Text = "ProductUsageDyn.xml";
                        XmlDocument xdoc4 = hp.ReadXmlFile(myApi, "/DevMgmt/ProductUsageDyn.xml");
                        if (xdoc4 != null)
                        {
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine("--- Xml File : DevMgmt/ProductUsageDyn.xml                                          ---");
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine(hp.ConvertXmlToString(xdoc4));
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                        }
                        //http://IP/DevMgmt/ProductStatusDyn.xml
                        this.tsDevices.Text = "ProductStatusDyn.xml";
                        XmlDocument xdoc5 = hp.ReadXmlFile(myApi, "/DevMgmt/ProductStatusDyn.xml");
                        if (xdoc5 != null)
                        {
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine("--- Xml File : DevMgmt/ProductStatusDyn.xml                                         ---");
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine(hp.ConvertXmlToString(xdoc5));
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                        }
                        //http://IP/DevMgmt/ConsumableConfigDyn.xml
                        this.tsDevices.Text = "ConsumableConfigDyn.xml";
                        XmlDocument xdoc6 = hp.ReadXmlFile(myApi, "/DevMgmt/ConsumableConfigDyn.xml");
                        if (xdoc6 != null)
                        {
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine("--- Xml File : DevMgmt/ConsumableConfigDyn.xml                                      ---");
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine(hp.ConvertXmlToString(xdoc6));
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                        }
                        //http://IP/hp/device/webAccess/open_status.xml
                        this.tsDevices.Text = "open_status.xml";
                        XmlDocument xdoc7 = hp.ReadXmlFile(myApi, "/hp/device/webAccess/open_status.xml");
                        if (xdoc7 != null)
                        {
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine("--- Xml File : hp/device/webAccess/open_status.xml                                  ---");
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                            tw.WriteLine(hp.ConvertXmlToString(xdoc7));
                            tw.WriteLine("---------------------------------------------------------------------------------------");
                        }
					}
                }


            }
            catch { }
            finally
            {
                // The file is closed only here, after both the walk and the XML section have
                // written to it; exceptions from the XML section are swallowed above so this still
                // runs.
                if (tw != null)
                {
                    tw.Flush();
                    tw.Close();
                }
            }
            // The final progress report and label reset run whether the walk ended normally, was
            // cancelled or failed.
            bwMibWalk.ReportProgress(100);
            this.tsDevices.Text = "";
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Méthode qui prend en charge la mise à jour de l’état de progression.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressMibwalk(object sender, ProgressChangedEventArgs e)
        {

        }
        /// <summary>
        /// Méthode qui prend en charge l’événement « tâche terminée ».
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompletedMibwalk(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs when the worker has finished. It swaps the Cancel button back to Run, hides the
            // progress label and shows one of two dialogs.
            try
            {
                ButtonCancelMibwalk.Visible = false;
                ButtonRunMibwalk.Visible = true;
                this.tsDevices.Visible = false;
                this.Cursor = Cursors.Default;
                // The static mibIsCancel flag, not the worker's own state, picks the message: type
                // 1 with the end text, type 2 with the cancelled text.
                if (!mibIsCancel)
                {
                    this.Focus();
                    Agent.Messages.MessageOK message = new Agent.Messages.MessageOK(Properties.Resources.StrMibwalk, Properties.Resources.StrEndMibwalk, 1, fileForLogo);
                    message.ShowDialog();
                    message.Dispose();
                }
                else
                {
                    this.Focus();
                    Agent.Messages.MessageOK message = new Agent.Messages.MessageOK(Properties.Resources.StrMibwalk, Properties.Resources.StrCancelMibwalk, 2, fileForLogo);
                    message.ShowDialog();
                    message.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Any failure while restoring the form or showing the dialog is written to the
                // trace and then shown with type 3.
                appTrace.Write(TypeTrace.Error, "CompletedMibwalk failed : " + ex.ToString());
                Agent.Messages.MessageOK message = new Agent.Messages.MessageOK(Properties.Resources.ErrorTitle, ex.Message, 3, fileForLogo);
                message.ShowDialog();
                message.Dispose();
            }
        }
            #endregion 

        #region Mise à jour
        /// <summary>
        /// Update
        /// </summary>
        private void CheckForUpdate()
        {
            // MiraVan(false) is created outside the try so that Stop in finally runs on every
            // path, including errors and the download branch.
            MiraVan update = new MiraVan(false);
            try
            {
                update.Start();
                // DetectNewVersion returns -1 for an error, 0 when nothing new is available and 1
                // when a new version exists; any other value shows no dialog.
                int bool_update = update.DetectNewVersion();
                if (bool_update == -1)
                {
                    Agent.Messages.MessageOK message = new Agent.Messages.MessageOK(Properties.Resources.AgentUpdateTitre, Properties.Resources.UpdateError, 3, fileForLogo);
                    message.ShowDialog();
                    message.Dispose();
                }
                if (bool_update == 0)
                {
                    Agent.Messages.MessageOK message = new Agent.Messages.MessageOK(Properties.Resources.AgentUpdateTitre, Properties.Resources.UpdateNone, 1, fileForLogo);
                    message.ShowDialog();
                    message.Dispose();
                }
                if (bool_update == 1)
                {
                    Messages.MessageYesNo message = new Messages.MessageYesNo(Properties.Resources.AgentUpdateTitre, Properties.Resources.UpdateAvailable, false, fileForLogo);
                    DialogResult result = message.ShowDialog();
                    if (result == DialogResult.Yes)
                    {
                        // The first file name is taken before the download and is later started
                        // from the folder in pathAbsolute.
                        string name_file_update = update.GetFirstFile();
                        this.Cursor = Cursors.WaitCursor;
                        update.DownloadFiles();
                        this.Cursor = Cursors.Default;
                        Messages.MessageYesNo message2 = new Messages.MessageYesNo(Properties.Resources.AgentUpdateTitre, Properties.Resources.StartVersion, false, fileForLogo);
                        DialogResult result2 = message2.ShowDialog();
                        message2.Dispose();
                        if (result2 == DialogResult.Yes)
                        {
                            try
                            {
                                // Starting the downloaded file is followed at once by Kill on this
                                // process; if Start throws, the message is dropped and the agent
                                // keeps running.
                                Process.Start(Path.Combine(pathAbsolute, name_file_update));
                                Process.GetCurrentProcess().Kill();
                            }
                            catch (Exception ex)
                            {
                                string err = ex.Message;
                            }
                        }
                        message2.Dispose();
                    }
                    message.Dispose();
                }
            }
            catch (Exception)
            {
                // Any exception from the update checks or the download shows the generic update
                // error dialog with type 3.
                Agent.Messages.MessageOK message = new Agent.Messages.MessageOK(Properties.Resources.ErrorTitle, Properties.Resources.UpdateError, 3, fileForLogo);
                message.ShowDialog();
                message.Dispose();
            }
            finally
            {
                update.Stop();
            }
        }
        #endregion

        #region Download QUABEREL Tools        
        /// <summary>
        /// Asks where to save the tools archive and, if confirmed, starts an asynchronous download
        /// through the proxy saved in local config.
        /// </summary>
        private void DownloadQUABERELTools()
        {
            string urlToDwn = "http://downloads.example/download/quaberel_tools/QUABEREL%20Tools.zip";
            SaveDialogQUABERELTools.FileName = "QUABEREL Tools.zip";
            SaveDialogQUABERELTools.InitialDirectory = defaultInitialDirectoryForFileDialogs;
            SaveDialogQUABERELTools.Filter = "QUABEREL Tools (*.zip)|*.zip";
            DialogResult result = SaveDialogQUABERELTools.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.Cursor = Cursors.WaitCursor;
                // The proxy comes from the config that SaveProxyData writes, so settings saved on
                // the proxy tab also apply to this download.
                QUABERELConfProxy ProxyRead = new QUABERELConfProxy(appTrace);
                WebClient wc = new WebClient();
                wc.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                wc.Proxy = ProxyRead.ReadProxy();
                if (ProxyRead.ProxyHttp10)
                {
                    // Expect100Continue is a process-wide ServicePointManager setting, so turning
                    // it off here also affects later requests, and nothing here turns it back on.
                    System.Net.ServicePointManager.Expect100Continue = false;
                }
                // The custom User-Agent header is added only when a proxy is in use and its
                // user-agent option is set.
                if (ProxyRead.ProxyUserAgent && ProxyRead.ProxyUsed)
                {
                    wc.Headers["User-Agent"] = "QUABEREL Client Communicator";
                }                                           
                try
                {
                    // DownloadFileAsync returns at once; the wait cursor is reset and the message
                    // shown in client_DownloadFileCompleted, while this catch sees only errors
                    // raised while starting.
                    wc.DownloadFileAsync(new System.Uri(urlToDwn), SaveDialogQUABERELTools.FileName);
                }
                catch (Exception ex)
                {
                    string err = ex.Message;

                }
            }
        }

        /// <summary>
        /// Raised by WebClient when the asynchronous download ends; it restores the cursor and
        /// shows the download message.
        /// </summary>
        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            MessageBox.Show(Properties.Resources.QUABERELToolsDownloadMsg, Properties.Resources.QUABERELToolsDownloadTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion

        #region Events

        /// <summary>
        /// Ties the proxy group box's visibility to the "proxy used" checkbox.
        /// </summary>
        private void CheckChanged_ProxyServer(object sender, System.EventArgs e)
        {
            GroupBoxProxy.Visible = this.CheckProxyUsed.Checked;
        }

        /// <summary>
        /// Ties the proxy credentials group box's visibility to the authentication checkbox.
        /// </summary>
        private void CheckedChanged_ProxyAuthentication(object sender, EventArgs e)
        {
            GroupBoxProxyAuth.Visible = this.CheckProxyAuthentication.Checked;
        }


        /// <summary>
        /// Passes true, so the settings are also sent to the server, the last-save date is written
        /// and a result dialog is shown.
        /// </summary>
        private void ClickButton_SaveProxy(object sender, EventArgs e)
        {
            SaveProxyData(true);
        }

        #endregion
    }
}
