/*
 * Keeps the agent form's list of SNMP discovery targets (single IPs, address ranges and host
 * names) as rows in DatasourceCollection, shown through DatagridCollection. Rows come in through
 * the add button, CSV import or AddRow. They are edited through PrepareRow and UpdateCollection
 * and removed through DeleteCollection or the clear button. AddRow, the import and PrepareRow pass
 * each row through DetectError, which writes a marker into KeyWithError. NumberIp and NumberHost
 * are running totals shared by these handlers and shown in LabelNumberIPs through maskInformation,
 * and the handlers that add, load, update, delete or clear rows raise isSettingsModified. The file
 * also holds hex and byte helpers, small file helpers, and a handler that moves the agent back to
 * a stored earlier server URL after checking it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using QUABEREL.Communication;
using QUABEREL.Config;
using QUABEREL.Agent.Messages;
using Quaberel.DataCollectionIntelligence.Functions;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Net;
using System.IO;
using CSnmp;

namespace QUABEREL.Agent
{
	using ElmeFen = QUABEREL.Communication.ElmeFen;
	public partial class FormAgent : System.Windows.Forms.Form
	{
        /// <summary>
        /// Spaces are removed, letters uppercased and an odd trailing digit dropped, then each pair
        /// of characters becomes one byte, high digit first. Example: "0a F" becomes "0AF", is cut
        /// to "0A", and yields the single byte 10. Null or empty input gives an empty array.
        /// </summary>
        byte[] HexStringToByteArray(String hex)
        {
            if (String.IsNullOrEmpty(hex)) return new byte[] { };

            // Spaces go before the length check so grouped input such as "01 02" counts as four
            // digits, not five characters.
            hex = hex.Replace(" ", "");
            // Uppercasing matters because QuickGetHexVal maps letters by subtracting 55, which
            // only lands on 10–15 for 'A'–'F'.
            hex = hex.ToUpper();
            // With an odd count the last digit has no partner and is discarded rather than padded
            // with a zero.
            if (hex.Length % 2 == 1)
                hex = hex.Remove(hex.Length - 1);

            // hex.Length >> 1 is half the length, one byte per pair; inside the loop i << 1 is the
            // index of the first character of pair i.
            byte[] hexArray = new byte[hex.Length >> 1];
            for (int i = 0; i < hex.Length >> 1; i++)
                hexArray[i] = (byte)((QuickGetHexVal(hex[i << 1]) << 4) + (QuickGetHexVal(hex[(i << 1) + 1])));

            return hexArray;
        }

        /// <summary>
        /// Maps a digit by its character code: codes below 58 ('0'–'9') subtract 48, all others
        /// subtract 55, so 'A' (65) gives 10 and 'F' (70) gives 15. Lowercase letters would not
        /// land in 10–15, which is why the caller uppercases first.
        /// </summary>
        int QuickGetHexVal(char hex)
        {
            int val = hex;
            return val - (val < 58 ? 48 : 55);
        }

        /// <summary>
        /// Decodes the bytes as UTF-8 text; null or an empty array returns an empty string instead
        /// of throwing.
        /// </summary>
        string ByteArrayToString(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return string.Empty;
            return new string(Encoding.UTF8.GetChars(bytes));
        }






        /// <summary>
        /// Offers to move the agent back to the URL returned by GetOldUrlName. On Yes the old name
        /// is put into activeServer first, because CheckServerName and CheckExistingAgent test
        /// whatever server that object names. Only when both checks pass is the name saved with
        /// SetServerName, the temporary URL deleted, and the restore button hidden.
        /// </summary>
        private void ButtonRestoreOldUrl_Click(object sender, System.EventArgs e)
		{
            string sMessage = string.Empty;
            QUABERELConfAgent objQuaberelConf = new QUABERELConfAgent(appTrace);
            string oldUrlName = objQuaberelConf.GetOldUrlName();

            string sText = string.Format(Properties.Resources.RestoreMsg, oldUrlName);
            DialogResult oResult = MessageBox.Show(sText, Properties.Resources.RestoreTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (oResult == DialogResult.Yes)
            {
                ElmeFen objQuaberelCom = new ElmeFen(appTrace);
                // Temporary assignment: the branches below either keep it or set activeServer back
                // to sServerName.
                activeServer.ServerName = oldUrlName;
                bool isOk = objQuaberelCom.CheckServerName(activeServer);
                if (isOk)
                {
                    // The agent id and PUK code come from the form's text boxes, so the check uses
                    // what the user currently sees there.
                    isOk = objQuaberelCom.CheckExistingAgent(activeServer, TextAgentId.Text, TextPukCode.Text);
                    if (isOk)
                    {
                        // sServerName is updated only on success; the failure branches depend on
                        // it still holding the current name so they can roll activeServer back.
                        sServerName = oldUrlName;
                        activeServer.ServerName = sServerName;
                        objQuaberelConf.SetServerName(oldUrlName);
                        objQuaberelConf.DeleteTemporaryUrl();

                        TextServerName.Text = oldUrlName;
                        ButtonRestoreOldUrl.Visible = false;
                    }
                    else
                    {
                        // Rolls back to the server in use before the attempt, so a failed restore
                        // leaves the agent where it was.
                        activeServer.ServerName = sServerName;
                        // NoRestore2Msg reports that the agent check failed; NoRestore1Msg below
                        // reports that the server name check failed.
                        sMessage = string.Format(Properties.Resources.NoRestore2Msg, oldUrlName);
                        MessageBox.Show(sMessage, Properties.Resources.NoRestoreTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
                else
                {
                    activeServer.ServerName = sServerName;
                    sMessage = string.Format(Properties.Resources.NoRestore1Msg, oldUrlName);
                    MessageBox.Show(sMessage, Properties.Resources.NoRestoreTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }






        /// <summary>
        /// Runs while the form is closing, so the trace started for appTrace ends together with the
        /// form.
        /// </summary>
        private void FormAgent_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
            //End thread trace
            appTrace.StopTrace();
        }


        private void ComboTypeDiscovery_ValueChanged(object sender, System.EventArgs e)
        {

        }



        /// <summary>
        /// Deletes the file if it exists and swallows any exception, so a file that cannot be
        /// removed stays in place with no report to the caller.
        /// </summary>
        private void TryToDeleteFile(string fileToBeDeleted)
        {
            if (File.Exists(fileToBeDeleted))
            {
                try
                {
                    File.Delete(fileToBeDeleted);
                }
                catch { }
            }
        }


        /// <summary>
        /// Writes the whole array, replacing any existing file. Returns an empty string on success
        /// or the exception message on failure, so callers test the result with
        /// string.IsNullOrEmpty.
        /// </summary>
        private string TryToWriteFile(string fileToBeWritten, byte[] BytesToBeWritten)
        {
            string sError = string.Empty;

            try
            {
                File.WriteAllBytes(fileToBeWritten, BytesToBeWritten);
            }
            catch (Exception e)
            {
                sError = e.Message;
            }

            return sError;
        }

        /// <summary>
        /// Returns true only when the file exists and its length in bytes equals sizeNeeded
        /// exactly. A missing file, any difference, or an exception while reading file info gives
        /// false. Example: a 1024-byte file checked against 1000 returns false.
        /// </summary>
        private bool TryToCheckSize(long sizeNeeded, string fileToBeChecked)
        {
            bool bRet = false;

            try
            {
                if (File.Exists(fileToBeChecked))
                {
                    System.IO.FileInfo oFileInfo = new System.IO.FileInfo(fileToBeChecked);
                    if (oFileInfo.Length == sizeNeeded)
                    {
                        bRet = true;
                    }
                }
            }
            catch
            {
                return false;
            }

            return bRet;
        }





        /// <summary>
        /// Returns true and changes nothing.
        /// </summary>
        private bool CreateKey()
        {
            return true;
        }


        /// <summary>
        /// Returns true and changes nothing.
        /// </summary>
        private bool RegisterConnector()
        {
            return true;
        }


        /// <summary>
        /// Returns true and changes nothing.
        /// </summary>
        private bool DeleteConnector()
        {
            return true;
        }




        /// <summary>
        /// Appends a blank range row seeded with SNMP v1 and the timeout, retries and community
        /// from the saved settings. From and To are empty, so AddRow's validation marks the new row
        /// with StringError until the user fills them in.
        /// </summary>
        private void ButtonIPAdd_Click(object sender, System.EventArgs e)
        {
            //Not call DetectError()
            //DetectError is already called when ADD
            isAddingCollection = true;

            // GetParameter is called before QuaberelParameter is read so the new row gets the
            // stored values.
            QUABERELConfSettings objQuaberelSettings = new QUABERELConfSettings(appTrace);
            objQuaberelSettings.GetParameter();

            // The arguments follow AddRow's order, timeout before retries, then version 1 and the
            // community; every v3 field is empty.
            AddRow("range", "", "", objQuaberelSettings.QuaberelParameter.SnmpTimeout, objQuaberelSettings.QuaberelParameter.SnmpRetries,
                1, objQuaberelSettings.QuaberelParameter.Community, "", "", "", "", "", "");

            isSettingsModified = true;
        }

        private void ButtonIPClear_Click(object sender, System.EventArgs e)
        {
            // Confirmation goes through MessageYesNo; on any answer other than Yes nothing is
            // cleared and isSettingsModified is left alone.
            MessageYesNo objMes = new MessageYesNo(Properties.Resources.DeleteCollectionTitle, Properties.Resources.DeleteCollectionMsg, false, fileForLogo);
            DialogResult oResult = objMes.ShowDialog();

            if (oResult == DialogResult.Yes)
            {
                // Clearing the rows and zeroing both counters go together so the label never shows
                // totals for rows that are gone.
                DatasourceCollection.Rows.Clear();
                
                NumberIp = 0;
                NumberHost = 0;
                LabelNumberIPs.Text = string.Format(maskInformation, NumberIp, NumberHost);

                isSettingsModified = true;
            }

            // The dialog is disposed whatever the answer.
            objMes.Dispose();
            objMes = null;
        }

        /// <summary>
        /// Imports targets from a text file, one per line, each split into fields by ParseCSVLine.
        /// A line with one or two fields is shorthand: only the first field is used and the second
        /// is ignored. A line with three or more fields uses the full column layout that
        /// ButtonIPSave_Click writes.
        /// </summary>
        private void ButtonIPLoad_Click(object sender, System.EventArgs e)
        {
            openFileDialog1.InitialDirectory = defaultInitialDirectoryForFileDialogs;

            openFileDialog1.FileName = string.Empty;
            openFileDialog1.Filter = "CSV files (*.csv)|*.csv|TXT files (*.txt)|*.txt|All files (*.*)|*.*";
            openFileDialog1.FilterIndex = 1;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string sFilename = openFileDialog1.FileName;

                // Encoding.Default matches the encoding ButtonIPSave_Click writes with, so saved
                // files read back with the same characters.
                StreamReader objFile = new StreamReader(sFilename, Encoding.Default);
                string sLine = string.Empty;

                // When rows already exist the user chooses: Yes appends the file's targets, No
                // replaces the current list with them.
                if (DatasourceCollection.Rows.Count > 0)
                {
                    DialogResult oResult = MessageBox.Show(Properties.Resources.AddRangeToListMsg, Properties.Resources.AddRangeToListTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (oResult == DialogResult.No)
                    {
                        DatasourceCollection.Rows.Clear();
                        
                        NumberIp = 0;
                        NumberHost = 0;
                        LabelNumberIPs.Text = string.Format(maskInformation, NumberIp, NumberHost);
                    }
                }

                // ReadLine returns null at end of file, which ends the loop; lines that yield no
                // fields or no usable type add nothing.
                while ((sLine = objFile.ReadLine()) != null)
                {
                    string[] arsFields = ParseCSVLine(sLine);

                    //If only one or two fields, it's ip or range
                    if (arsFields.Length == 1 || arsFields.Length == 2)
                    {
                        if (!String.IsNullOrEmpty(arsFields[0]))
                        {
                            string[] ipfields = arsFields[0].Split('-');
                            if (ipfields.Length == 1)
                            {
                                //IP
                                UltraDataRow drAdd = DatasourceCollection.Rows.Add();

                                drAdd["KeyType"] = "ip";
                                drAdd["KeyFrom"] = ipfields[0];
                                drAdd["KeyTo"] = "";

                                drAdd["KeySnmpVersion"] = 1;
                                // Shorthand rows take the community from the form and fall back to
                                // "public" when the box is empty.
                                drAdd["KeyCommunity"] = string.IsNullOrEmpty(TextSnmpCommunity.Text) ? "public" : TextSnmpCommunity.Text;
                                // If the numeric editor's Value cannot be cast to int, retries
                                // fall back to 1, and the timeout on the next line falls back to
                                // 6000.
                                try { drAdd["KeySnmpRetries"] = (int)TextSnmpRetries.Value; }
                                catch { drAdd["KeySnmpRetries"] = 1; }
                                try { drAdd["KeySnmpTimeout"] = (int)TextSnmpTimeout.Value; }
                                catch { drAdd["KeySnmpTimeout"] = 6000; }
                                drAdd["KeyUserName"] = "";
                                drAdd["KeyContext"] = "";
                                drAdd["KeyAuthenticationAlgorithm"] = "";
                                drAdd["KeyAuthenticationPassword"] = "";
                                drAdd["KeyEncryptionAlgorithm"] = "";
                                drAdd["KeyEncryptionPassword"] = "";

                                drAdd["KeyInfo"] = "SNMP v1, public";
                                drAdd["KeyDelete"] = "";
                                drAdd["KeySettings"] = "";
                                // Left empty here; DetectError writes StringError into it if the
                                // row is invalid.
                                drAdd["KeyWithError"] = string.Empty;

                                DetectError(drAdd);
                            }
                            else if (ipfields.Length == 2)
                            {
                                //Range
                                UltraDataRow drAdd = DatasourceCollection.Rows.Add();

                                drAdd["KeyType"] = "range";
                                drAdd["KeyFrom"] = ipfields[0];
                                drAdd["KeyTo"] = ipfields[1];

                                drAdd["KeySnmpVersion"] = 1;
                                drAdd["KeyCommunity"] = string.IsNullOrEmpty(TextSnmpCommunity.Text) ? "public" : TextSnmpCommunity.Text;
                                try { drAdd["KeySnmpRetries"] = (int)TextSnmpRetries.Value; }
                                catch { drAdd["KeySnmpRetries"] = 1; }
                                try { drAdd["KeySnmpTimeout"] = (int)TextSnmpTimeout.Value; }
                                catch { drAdd["KeySnmpTimeout"] = 6000; }
                                drAdd["KeyUserName"] = "";
                                drAdd["KeyContext"] = "";
                                drAdd["KeyAuthenticationAlgorithm"] = "";
                                drAdd["KeyAuthenticationPassword"] = "";
                                drAdd["KeyEncryptionAlgorithm"] = "";
                                drAdd["KeyEncryptionPassword"] = "";

                                drAdd["KeyInfo"] = "SNMP v2, public";
                                drAdd["KeyDelete"] = "";
                                drAdd["KeySettings"] = "";
                                drAdd["KeyWithError"] = string.Empty;

                                DetectError(drAdd);
                            }
                        }
                    }
                    else if (arsFields.Length > 2)
                    {
                        // Full layout in order: type, from, to, version, retries, timeout,
                        // community, user name, context, authentication algorithm, authentication
                        // password, encryption algorithm, encryption password. The type is
                        // lowercased, so "IP" and "Range" are accepted.
                        string sType = arsFields[0].ToLower();
                        string sFrom = arsFields[1];
                        string sTo = arsFields[2];

                        // Missing trailing columns become empty strings, so short lines still load
                        // and are left to the parse fallbacks and DetectError to judge.
                        string sSnmpVersion  = (arsFields.Length > 3)  ? arsFields[3]  : "";
                        string sSnmpRetries  = (arsFields.Length > 4)  ? arsFields[4]  : "";
                        string sSnmpTimeout  = (arsFields.Length > 5)  ? arsFields[5]  : "";
                        string sCommunity    = (arsFields.Length > 6)  ? arsFields[6]  : "";
                        string sUserName     = (arsFields.Length > 7)  ? arsFields[7]  : "";
                        string sContext      = (arsFields.Length > 8)  ? arsFields[8]  : "";
                        string sAuthAlg      = (arsFields.Length > 9)  ? arsFields[9]  : "";
                        string sAuthPassword = (arsFields.Length > 10) ? arsFields[10] : "";
                        string sEncAlg       = (arsFields.Length > 11) ? arsFields[11] : "";
                        string sEncPassword  = (arsFields.Length > 12) ? arsFields[12] : "";

                        UltraDataRow drAdd = null;

                        if (sType == "range")
                        {
                            //Range
                            drAdd = DatasourceCollection.Rows.Add(new object[] { "range", sFrom, sTo });
                        }

                        if (sType == "ip")
                        {
                            //Ip
                            drAdd = DatasourceCollection.Rows.Add(new object[] { "ip", sFrom, "" });
                        }

                        if (sType == "host")
                        {
                            //Host
                            drAdd = DatasourceCollection.Rows.Add(new object[] { "host", sFrom, "" });
                        }

                        // Any other type adds no row, and the line is skipped without a message.
                        if (drAdd == null) continue;

                        // An unparsable version becomes 1, and sSnmpVersion is rewritten so the
                        // summary below is built as v1. Retries and timeout fall back to the
                        // form's editors instead of fixed numbers.
                        try { drAdd["KeySnmpVersion"] = int.Parse(sSnmpVersion); }
                        catch
                        {
                            drAdd["KeySnmpVersion"] = 1;
                            sSnmpVersion = "1";
                        }
                        try { drAdd["KeySnmpRetries"] = int.Parse(sSnmpRetries); }
                        catch { drAdd["KeySnmpRetries"] = (int)TextSnmpRetries.Value; }
                        try { drAdd["KeySnmpTimeout"] = int.Parse(sSnmpTimeout); }
                        catch { drAdd["KeySnmpTimeout"] = (int)TextSnmpTimeout.Value; }
                        drAdd["KeyCommunity"] = sCommunity;
                        drAdd["KeyUserName"] = sUserName;
                        drAdd["KeyContext"] = sContext;
                        drAdd["KeyAuthenticationAlgorithm"] = sAuthAlg;
                        drAdd["KeyAuthenticationPassword"] = sAuthPassword;
                        drAdd["KeyEncryptionAlgorithm"] = sEncAlg;
                        drAdd["KeyEncryptionPassword"] = sEncPassword;

                        string sInfo = "";
                        // For v1 and v2 the summary is the version plus the community, and it
                        // stays empty when there is no community. v3 appends each non-empty user,
                        // context and algorithm. Example: version "3", user "admin",
                        // authentication "SHA1", nothing else gives "SNMP v3, admin, SHA1". The
                        // switch compares the text, so "02", which parses to 2, leaves the summary
                        // empty.
                        switch (sSnmpVersion)
                        {
                            case "1":
                            {
                                if (!string.IsNullOrEmpty(sCommunity)) sInfo = "SNMP v1, " + sCommunity;
                                break;
                            }
                            case "2":
                            {
                                if (!string.IsNullOrEmpty(sCommunity)) sInfo = "SNMP v2, " + sCommunity;
                                break;
                            }
                            case "3":
                            {
                                sInfo = "SNMP v3";
                                if (!string.IsNullOrEmpty(sUserName)) sInfo += ", " + sUserName;
                                if (!string.IsNullOrEmpty(sContext)) sInfo += ", " + sContext;
                                if (!string.IsNullOrEmpty(sAuthAlg)) sInfo += ", " + sAuthAlg;
                                if (!string.IsNullOrEmpty(sEncAlg)) sInfo += ", " + sEncAlg;
                                break;
                            }
                        }
                        drAdd["KeyInfo"] = sInfo;
                        drAdd["KeyDelete"] = "";
                        drAdd["KeySettings"] = "";
                        drAdd["KeyWithError"] = string.Empty;

                        DetectError(drAdd);
                    }

                    
                }

                objFile.Close();

                // Raised whenever a file was chosen and read, even if no line produced a row.
                isSettingsModified = true;
                LabelNumberIPs.Text = string.Format(maskInformation, NumberIp, NumberHost);
            }
        }

        /// <summary>
        /// Writes every row as one semicolon-separated line in the column order the full import
        /// layout expects, replacing any existing file. The authentication password slot is written
        /// empty and no encryption password is written, so passwords never reach the file. A
        /// reloaded v3 row whose algorithm is not None therefore comes back flagged by DetectError.
        /// </summary>
        private void ButtonIPSave_Click(object sender, System.EventArgs e)
        {
            saveFileDialog1.InitialDirectory = defaultInitialDirectoryForFileDialogs;

            saveFileDialog1.FileName = string.Empty;
            saveFileDialog1.Filter = "CSV|*.csv";
            saveFileDialog1.FilterIndex = 1;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string sFilename = saveFileDialog1.FileName;

                if (File.Exists(sFilename))
                {
                    File.Delete(sFilename);
                }

                // The false argument makes the writer overwrite rather than append.
                StreamWriter objFile = new StreamWriter(sFilename, false, Encoding.Default);

                foreach (UltraDataRow drAux in DatasourceCollection.Rows)
                {
                    string sLineWrite = string.Empty;
                    sLineWrite += (string)drAux["KeyType"] + ";";
                    sLineWrite += (string)drAux["KeyFrom"] + ";";
                    sLineWrite += (string)drAux["KeyTo"] + ";";

                    // The int casts rely on version, retries and timeout holding ints, which is
                    // what every add path in this file stores.
                    sLineWrite += ((int)drAux["KeySnmpVersion"]).ToString() + ";";
                    sLineWrite += ((int)drAux["KeySnmpRetries"]).ToString() + ";";
                    sLineWrite += ((int)drAux["KeySnmpTimeout"]).ToString() + ";";
                    sLineWrite += (string)drAux["KeyCommunity"] + ";";
                    sLineWrite += (string)drAux["KeyUserName"] + ";";
                    sLineWrite += (string)drAux["KeyContext"] + ";";
                    sLineWrite += (string)drAux["KeyAuthenticationAlgorithm"] + ";";
                    sLineWrite += "" + ";";
                    sLineWrite += (string)drAux["KeyEncryptionAlgorithm"] + ";";

                    objFile.WriteLine(sLineWrite);
                }

                objFile.Close();
            }
        }

        /// <summary>
        /// Unlike the other fields, the algorithm names are passed through the SeltaVo
        /// converters before they are stored.
        /// </summary>
        private void AddRow(string type, string from, string to, int snmpTimeout, int snmpRetries, int snmpVersion, string community, 
            string userName, string context, string authenticationAlgorithm, string authenticationPassword, string encryptionAlgorithm, string encryptionPassword)
        {
            // Every column is filled before DetectError runs, because the validator casts each one
            // and treats a failed cast as an error.
            UltraDataRow drAdd = DatasourceCollection.Rows.Add();

            drAdd["KeyType"] = type;
            drAdd["KeyFrom"] = from;
            drAdd["KeyTo"] = to;

            drAdd["KeySnmpTimeout"] = snmpTimeout;
            drAdd["KeySnmpRetries"] = snmpRetries;
            drAdd["KeySnmpVersion"] = snmpVersion;
            drAdd["KeyCommunity"] = community;
            drAdd["KeyUserName"] = userName;
            drAdd["KeyContext"] = context;
            drAdd["KeyAuthenticationAlgorithm"] = SeltaVo.ConvertToExistingAuthenticationAlgorithm(authenticationAlgorithm);
            drAdd["KeyAuthenticationPassword"] = authenticationPassword;
            drAdd["KeyEncryptionAlgorithm"] = SeltaVo.ConvertToExistingPrivacyAlgorithm(encryptionAlgorithm);
            drAdd["KeyEncryptionPassword"] = encryptionPassword;

            // Only versions 1 and 2 get a summary here; for any other version this method writes
            // no KeyInfo.
            if (snmpVersion == 1)
            {
                drAdd["KeyInfo"] = "SNMP v1, " + community;
            }
            if (snmpVersion == 2)
            {
                drAdd["KeyInfo"] = "SNMP v2, " + community;
            }

            drAdd["KeyDelete"] = "";
            drAdd["KeySettings"] = "";
            drAdd["KeyWithError"] = string.Empty;

            DetectError(drAdd);
        }

        /// <summary>
        /// Validates one row and stores the verdict in KeyWithError: empty when valid, StringError
        /// otherwise. The checks do not stop at the first failure. Any of them, or an exception
        /// such as casting a DBNull cell to string or int, leaves the same marker. For v3 rows it
        /// also clears a stored password whose algorithm is empty or None.
        /// </summary>
        private void DetectError(UltraDataRow oRow)
        {
            string sError = "";
            uint Number = 0;

            try
            {
                //Compare type
                if ((string)oRow["KeyType"] != "range" &&
                    (string)oRow["KeyType"] != "ip" &&
                    (string)oRow["KeyType"] != "host")
                {
                    // An unknown type is flagged here and also falls into the ip/host branch
                    // below, where a count of zero flags it again.
                    sError = StringError;
                }

                //Check fields
                if ((string)oRow["KeyType"] == "range")
                {
                    if (string.IsNullOrEmpty((string)oRow["KeyFrom"]) ||
                        string.IsNullOrEmpty((string)oRow["KeyTo"]))
                    {
                        sError = StringError;
                    }
                    else
                    {
                        Number = CalculateNumberRange(oRow);
                        if (Number == 0)
                        {
                            sError = StringError;
                        }
                    }
                }
                else
                {
                    //   Ip or Host
                    if (string.IsNullOrEmpty((string)oRow["KeyFrom"]))
                    {
                        sError = StringError;
                    }
                    else
                    {
                        if ((string)oRow["KeyType"] == "ip")
                        {
                            Number = CalculateNumberIP(oRow);
                        }

                        if ((string)oRow["KeyType"] == "host")
                        {
                            Number = CalculateNumberHost(oRow);
                        }


                        // A zero count from the helper above marks the row, just as missing text
                        // does.
                        if (Number == 0)
                        {
                            sError = StringError;
                        }
                    }
                }


                //Now other things
                // KeySnmpVersion
                if ((int)oRow["KeySnmpVersion"] != 1 && (int)oRow["KeySnmpVersion"] != 2 && (int)oRow["KeySnmpVersion"] != 3)
                {
                    // A version outside 1 to 3 is flagged, and none of the version-specific checks
                    // below apply to it.
                    sError = StringError;
                }

                //  v1 and v2
                if ((int)oRow["KeySnmpVersion"] == 1 || (int)oRow["KeySnmpVersion"] == 2)
                {
                    // v1 and v2 rows are valid only with a community string.
                    if (string.IsNullOrEmpty((string)oRow["KeyCommunity"]))
                    {
                        sError = StringError;
                    }
                }

                //  v3
                if ((int)oRow["KeySnmpVersion"] == 3)
                {
                    // v3 needs a user name, and each chosen algorithm needs its password. Example:
                    // authentication "MD5" with an empty password is flagged, while "None" with
                    // password "x" passes and the password is wiped.
                    if (string.IsNullOrEmpty((string)oRow["KeyUserName"]))
                    {
                        sError = StringError;
                    }

                    if (string.IsNullOrEmpty((string)oRow["KeyAuthenticationAlgorithm"]) ||
                        (string)oRow["KeyAuthenticationAlgorithm"] == AuthenticationDigests.None.ToString())
                    {
                        // The row is modified here, not only checked, so a password never stays
                        // behind without an algorithm.
                        oRow["KeyAuthenticationPassword"] = "";
                    }
                    else
                    {
                        if (string.IsNullOrEmpty((string)oRow["KeyAuthenticationPassword"]))
                        {
                            sError = StringError;
                        }
                    }

                    if (string.IsNullOrEmpty((string)oRow["KeyEncryptionAlgorithm"]) ||
                        (string)oRow["KeyEncryptionAlgorithm"] == PrivacyProtocols.None.ToString())
                    {
                        oRow["KeyEncryptionPassword"] = "";
                    }
                    else
                    {
                        if (string.IsNullOrEmpty((string)oRow["KeyEncryptionPassword"]))
                        {
                            sError = StringError;
                        }
                    }
                }

            }
            catch
            {
                sError = StringError;
            }


            // Written after the try so the marker is stored even when an exception cut the checks
            // short.
            oRow["KeyWithError"] = sError;
        }

        /// <summary>
        /// Applies an edit in a grid row. CalculateIndex picks the case (0 range, 1 IP, 2 host in
        /// the branches below), KeyTo is editable only for ranges and emptied otherwise, the row is
        /// revalidated, and the counters are adjusted. The NumberDelete fields hold amounts to take
        /// off; they are subtracted, the new count added, then zeroed so each is applied once.
        /// Example: NumberIp 50, NumberDeleteRange 10, row now an IP gives 41.
        /// </summary>
        private void PrepareRow(UltraGridCell cell)
        {
            int Index = CalculateIndex(cell);
            uint numberAdd1 = 0;
            uint numberAdd2 = 0;

            if (Index == 0)
            {
                //Case range
                //Disable host DNS
                cell.Row.Cells["KeyTo"].Activation = Activation.AllowEdit;
                numberAdd1 = CalculateNumberRange(cell);
            }

            if (Index == 1)
            {
                //Case IP
                //Disable host DNS: Set "to" to empty
                cell.Row.Cells["KeyTo"].Activation = Activation.Disabled;
                // KeyTo is emptied before DetectError runs, so an ip or host row is checked
                // without a leftover range end.
                cell.Row.Cells["KeyTo"].Value = "";
                numberAdd1 = CalculateNumberIP(cell);
            }

            if (Index == 2)
            {
                //Case host DNS
                //Disable "to": Set "to" to empty
                cell.Row.Cells["KeyTo"].Activation = Activation.Disabled;
                cell.Row.Cells["KeyTo"].Value = "";
                numberAdd2 = CalculateNumberHost(cell);
            }

            //Control errors
            UltraDataRow oRow = (UltraDataRow)DatagridCollection.Rows[cell.Row.Index].ListObject;
            DetectError(oRow);

            NumberIp -= NumberDeleteRange;
            NumberIp -= NumberDeleteIP;
            NumberIp += numberAdd1;
            NumberHost -= NumberDeleteHost;
            NumberHost += numberAdd2;
            LabelNumberIPs.Text = string.Format(maskInformation, NumberIp, NumberHost);

            // Zeroing here keeps a later PrepareRow call from subtracting the same amounts twice.
            NumberDeleteRange = 0;
            NumberDeleteIP = 0;
            NumberDeleteHost = 0;
        }

        /// <summary>
        /// Removes the row under the cell after taking its share off the counters. The counts are
        /// computed first because they come from the row's own cells. A range subtracts its full
        /// address count, and an IP or host row subtracts one.
        /// </summary>
        private void DeleteCollection(UltraGridCell cell)
        {
            //Control of number
            int Index = CalculateIndex(cell);

            if (Index == 0)
            {
                //Case range
                uint number = CalculateNumberRange(cell);
                NumberIp -= number;
            }

            if (Index == 1)
            {
                //Case IP
                NumberIp--;
            }

            if (Index == 2)
            {
                //Case host DNS
                NumberHost--;
            }

            LabelNumberIPs.Text = string.Format(maskInformation, NumberIp, NumberHost);
            


            // The data row is looked up through the grid row's ListObject, so the removal hits the
            // source row that the grid is bound to.
            UltraDataRow oRow = (UltraDataRow)DatagridCollection.Rows[cell.Row.Index].ListObject;
            DatasourceCollection.Rows.Remove(oRow);

            isSettingsModified = true;
        }

        /// <summary>
        /// Opens FormSnmp with the row's current SNMP settings. Only when the dialog returns Yes
        /// are the chosen version and every SNMP column written back, so no values from another
        /// version remain. A version other than 1, 2 or 3 is offered as v1 with the row's
        /// community. The dialog is disposed whatever the result.
        /// </summary>
        private void UpdateCollection(UltraGridCell cell)
        {
            QUABERELSnmpSecurity objSecurity = new QUABERELSnmpSecurity();
            // "public" is what the dialog receives for v3 rows, whose community column is not
            // read.
            string sCommunity = "public";
            int iVersion = (int)cell.Row.Cells["KeySnmpVersion"].Value;

            if (iVersion == 1)
            {
                sCommunity = (string)cell.Row.Cells["KeyCommunity"].Value;
            }
            else if (iVersion == 2)
            {
                sCommunity = (string)cell.Row.Cells["KeyCommunity"].Value;
            }
            else if (iVersion == 3)
            {
                objSecurity.username = (string)cell.Row.Cells["KeyUserName"].Value;
                objSecurity.contextname = (string)cell.Row.Cells["KeyContext"].Value;
                objSecurity.password1 = (string)cell.Row.Cells["KeyAuthenticationPassword"].Value;
                objSecurity.password2 = (string)cell.Row.Cells["KeyEncryptionPassword"].Value;

                string sAuthenticationAlgorithm = (string)cell.Row.Cells["KeyAuthenticationAlgorithm"].Value;
                // Algorithm text is taken over only when it equals an enum member's name; other
                // text leaves the field as the new QUABERELSnmpSecurity object has it.
                if (sAuthenticationAlgorithm == AuthenticationDigests.None.ToString()) objSecurity.authentication = AuthenticationDigests.None.ToString();
                if (sAuthenticationAlgorithm == AuthenticationDigests.MD5.ToString()) objSecurity.authentication = AuthenticationDigests.MD5.ToString();
                if (sAuthenticationAlgorithm == AuthenticationDigests.SHA1.ToString()) objSecurity.authentication = AuthenticationDigests.SHA1.ToString();
                if (sAuthenticationAlgorithm == AuthenticationDigests.SHA256.ToString()) objSecurity.authentication = AuthenticationDigests.SHA256.ToString();
                if (sAuthenticationAlgorithm == AuthenticationDigests.SHA512.ToString()) objSecurity.authentication = AuthenticationDigests.SHA512.ToString();

                string sEncryptionAlgorithm = (string)cell.Row.Cells["KeyEncryptionAlgorithm"].Value;
                if (sEncryptionAlgorithm == PrivacyProtocols.None.ToString()) objSecurity.protocol = PrivacyProtocols.None.ToString();
                if (sEncryptionAlgorithm == PrivacyProtocols.AES128.ToString()) objSecurity.protocol = PrivacyProtocols.AES128.ToString();
                if (sEncryptionAlgorithm == PrivacyProtocols.AES192.ToString()) objSecurity.protocol = PrivacyProtocols.AES192.ToString();
                if (sEncryptionAlgorithm == PrivacyProtocols.AES256.ToString()) objSecurity.protocol = PrivacyProtocols.AES256.ToString();
                if (sEncryptionAlgorithm == PrivacyProtocols.DES.ToString()) objSecurity.protocol = PrivacyProtocols.DES.ToString();
                if (sEncryptionAlgorithm == PrivacyProtocols.TripleDES.ToString()) objSecurity.protocol = PrivacyProtocols.TripleDES.ToString();
            }
            else
            {
                iVersion = 1; 
                sCommunity = (string)cell.Row.Cells["KeyCommunity"].Value;
            }

            var objFormSnmp = new FormSnmp(objSecurity, iVersion, sCommunity, fileForLogo);
            DialogResult oResult = objFormSnmp.ShowDialog(this);
            if (oResult == DialogResult.Yes)
            {
                objSecurity = objFormSnmp.GetSnmpParameters();
                iVersion = objFormSnmp.GetSnmpVersion();
                sCommunity = objFormSnmp.GetSnmpCommunity();

                // Changes go to the bound UltraDataRow rather than the grid cells, so the data
                // source holds the new values.
                UltraDataRow oRow = (UltraDataRow)DatagridCollection.Rows[cell.Row.Index].ListObject;
                if (iVersion == 1)
                {
                    oRow["KeyInfo"] = "SNMP v1, " + sCommunity;
                    oRow["KeySnmpVersion"] = 1;
                    oRow["KeyCommunity"] = sCommunity;
                    oRow["KeyUserName"] = "";
                    oRow["KeyContext"] = "";
                    oRow["KeyAuthenticationAlgorithm"] = "";
                    oRow["KeyAuthenticationPassword"] = "";
                    oRow["KeyEncryptionAlgorithm"] = "";
                    oRow["KeyEncryptionPassword"] = "";
                }
                if (iVersion == 2)
                {
                    oRow["KeyInfo"] = "SNMP v2, " + sCommunity;
                    oRow["KeySnmpVersion"] = 2;
                    oRow["KeyCommunity"] = sCommunity;
                    oRow["KeyUserName"] = "";
                    oRow["KeyContext"] = "";
                    oRow["KeyAuthenticationAlgorithm"] = "";
                    oRow["KeyAuthenticationPassword"] = "";
                    oRow["KeyEncryptionAlgorithm"] = "";
                    oRow["KeyEncryptionPassword"] = "";
                }
                // The v3 summary always ends with the authentication and encryption names, None
                // included. Example: user "admin", no context, SHA1 and AES128 give "SNMP v3,
                // admin, SHA1, AES128". The community is emptied.
                if (iVersion == 3)
                {
                    string sInfo = "SNMP v3";
                    if (!string.IsNullOrEmpty(objSecurity.username)) sInfo += ", " + objSecurity.username;
                    if (!string.IsNullOrEmpty(objSecurity.contextname)) sInfo += ", " + objSecurity.contextname;
                    sInfo += ", " + objSecurity.authentication.ToString();
                    sInfo += ", " + objSecurity.protocol.ToString();
                    oRow["KeyInfo"] = sInfo;
                    oRow["KeySnmpVersion"] = 3;
                    oRow["KeyCommunity"] = "";
                    oRow["KeyUserName"] = objSecurity.username;
                    oRow["KeyContext"] = objSecurity.contextname;
                    oRow["KeyAuthenticationAlgorithm"] = objSecurity.authentication.ToString();
                    oRow["KeyAuthenticationPassword"] = objSecurity.password1;
                    oRow["KeyEncryptionAlgorithm"] = objSecurity.protocol.ToString();
                    oRow["KeyEncryptionPassword"] = objSecurity.password2;
                }

                // Only a confirmed dialog marks the settings as modified.
                isSettingsModified = true;
            }

            objFormSnmp.Dispose();
            objFormSnmp = null;
        }



        /// <summary>
        /// Returns the count SeltaVo.GetIPRange gives for the two ends. Returns 0 when either end
        /// is empty or fails IPAddress.TryParse, which accepts both IPv4 and IPv6 text.
        /// </summary>
        private uint CalculateNumberRange(string ipStart, string ipEnd)
        {
            uint Number = 0;
            
            if (!string.IsNullOrEmpty(ipStart) && !string.IsNullOrEmpty(ipEnd))
            {
                if (IPAddress.TryParse(ipStart, out IPAddress from))
                {
                    if (IPAddress.TryParse(ipEnd, out IPAddress to))
                    {
                        Number = SeltaVo.GetIPRange(from, to);
                    }
                }
            }

            return Number;
        }


        /// <summary>
        /// Same checks as the string overload, with From and To read from the cell's row. Each
        /// value is tested against DBNull before the string cast, which would otherwise throw.
        /// </summary>
        private uint CalculateNumberRange(UltraGridCell cell)
        {
            uint Number = 0;

            string ipStart = "";
            string ipEnd = "";

            if(cell.Row.Cells["KeyFrom"].Value != DBNull.Value)
            {
                if (!string.IsNullOrEmpty((string)cell.Row.Cells["KeyFrom"].Value))
                {
                    ipStart = (string)cell.Row.Cells["KeyFrom"].Value;
                }
            }

            if (cell.Row.Cells["KeyTo"].Value != DBNull.Value)
            {
                if (!string.IsNullOrEmpty((string)cell.Row.Cells["KeyTo"].Value))
                {
                    ipEnd = (string)cell.Row.Cells["KeyTo"].Value;
                }
            }


            if (!string.IsNullOrEmpty(ipStart) && !string.IsNullOrEmpty(ipEnd))
            {
                if (IPAddress.TryParse(ipStart, out IPAddress from))
                {
                    if (IPAddress.TryParse(ipEnd, out IPAddress to))
                    {
                        Number = SeltaVo.GetIPRange(from, to);
                    }
                }
            }

            return Number;
        }



        /// <summary>
        /// No DNS
        /// </summary>
        private uint CalculateNumberIP(UltraGridCell cell)
        {
            // Counts 1 for a non-empty From and 0 for DBNull or empty text; the text is not parsed
            // as an address here.
            uint Number = 0;

            if (cell.Row.Cells["KeyFrom"].Value != DBNull.Value)
            {
                if (!string.IsNullOrEmpty((string)cell.Row.Cells["KeyFrom"].Value))
                {
                    Number = 1;
                }
            }

            return Number;
        }

        /// <summary>
        /// DNS
        /// </summary>
        private uint CalculateNumberHost(UltraGridCell cell)
        {
            // Same test as CalculateNumberIP: the host name is not resolved here and only has to
            // be non-empty to count as 1.
            uint Number = 0;

            if (cell.Row.Cells["KeyFrom"].Value != DBNull.Value)
            {
                if (!string.IsNullOrEmpty((string)cell.Row.Cells["KeyFrom"].Value))
                {
                    Number = 1;
                }
            }

            return Number;
        }
    }
}
