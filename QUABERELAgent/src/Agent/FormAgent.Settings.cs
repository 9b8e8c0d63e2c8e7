/*
 * Validates, saves, sends and receives the agent's network-scan settings for the main form, and
 * handles two buttons: queuing a scan and testing the background service. SaveSettings checks the
 * grid and form, writes parameters and IP collections to the local configuration, stamps a
 * last-save date, and then pushes the same values to the active server through an ElmeFen object.
 * SendFullConfiguration and WriteFullConfiguration move a whole configuration, including six
 * scheduler blocks, between the local configuration stores and an ElmeFen object, the first
 * outbound and the second inbound. The scan and test buttons act only by adding an operation
 * entry; the test then polls a result file written by the service. Two helpers turn spaced hex
 * text either into a rounded number read as a float bit pattern or into a converted string.
 */
using System;
using System.Data;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;

using QUABEREL.Agent.Functions;
using QUABEREL.Agent.Messages;
using QUABEREL.Properties;
using QUABEREL.Config;
using QUABEREL.Communication;
using QUABEREL.Communication.Exceptions;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Functions;
using QUABEREL.ElmeFen;

namespace QUABEREL.Agent
{
    using ElmeFen = QUABEREL.Communication.ElmeFen;
    using ServiceInstaller = QUABEREL.Update.ServiceInstaller;
    public partial class FormAgent : System.Windows.Forms.Form
    {
        //saving settings...
        private bool SaveSettings()
        {
            // Scans every grid row for a non-empty KeyWithError cell; a DBNull cell counts as no
            // error, and the first flagged row stops the scan.
            bool bError = false;
            foreach (UltraDataRow row in DatasourceCollection.Rows)
            {
                if (row["KeyWithError"] != DBNull.Value)
                {
                    if ((String)(row["KeyWithError"]) != "")
                    {
                        bError = true;
                        break;
                    }
                }
            }

            // Row-level errors are reported before the form-level check, and nothing is written in
            // that case.
            if (bError)
            {
                MessageOK myErrorCollection = new MessageOK(Resources.MsgSaveSettingsTitle, Resources.MsgSaveSettingsError, 3, fileForLogo);
                myErrorCollection.ShowDialog();
                myErrorCollection.Dispose();
                myErrorCollection = null;
                return false;
            }
            else
            {
                // DetectSettingsData returns true on error, so bError keeps its meaning here.
                bError = DetectSettingsData();
                if (bError)
                {
                    MessageOK myErrorCollection = new MessageOK(Resources.MsgSaveSettingsTitle, Resources.MsgSaveSettingsError, 3, fileForLogo);
                    myErrorCollection.ShowDialog();
                    myErrorCollection.Dispose();
                    myErrorCollection = null;
                    return false;
                }
                else
                {
                    // The wait window is shown and Refresh plus DoEvents force it to paint,
                    // because the save and the server call below block the UI thread.
                    MessageWait myConfiguration = new MessageWait(Resources.SendingConfiguration, FormStartPosition.CenterScreen);
                    myConfiguration.Show();
                    myConfiguration.Refresh();
                    Application.DoEvents();

                    string networkCard = string.Empty;

                    try
                    {
                        // CheckedItem cannot be null here because DetectSettingsData has already
                        // rejected that case.
                        string method = ultraOptionNetwork.CheckedItem.DataValue.ToString();

                        // guardar en local
                        // ****************
                        QUABERELConfSettings mySettings = new QUABERELConfSettings(appTrace);

                        mySettings.QuaberelParameter.Method = method;
                        mySettings.QuaberelParameter.Community = TextSnmpCommunity.Text;
                        mySettings.QuaberelParameter.SnmpTimeout = (int)TextSnmpTimeout.Value;
                        mySettings.QuaberelParameter.SnmpRetries = (int)TextSnmpRetries.Value;
                        mySettings.QuaberelParameter.RangeConnection = (int)TextRangeConnection.Value;
                        // The range timeout is always stored as 250, whatever the form shows; the
                        // send path uses the same fixed value.
                        mySettings.QuaberelParameter.RangeTimeout = 250;

                        // Items[0] is the option that scans the grid's IP collection, so no card
                        // name is stored; any other option stores the card chosen in the combo.
                        if (ultraOptionNetwork.CheckedItem == ultraOptionNetwork.Items[0])
                        {
                            mySettings.QuaberelParameter.CardName = "";
                        }
                        else
                        {
                            networkCard = comboNetworkCard.Text;
                            int iIndexParenthesis = networkCard.IndexOf('(');
                            if (iIndexParenthesis > 0) networkCard = networkCard.Substring(0, iIndexParenthesis - 1);
                            mySettings.QuaberelParameter.CardName = networkCard;
                        }

                        // guardar en local
                        // ****************
                        mySettings.SetParameter();


                        // guardar en local
                        // ****************
                        if (ultraOptionNetwork.CheckedItem == ultraOptionNetwork.Items[0])
                        {
                            // The stored collection is cleared and rebuilt from the grid, so rows
                            // removed in the grid also disappear from the configuration.
                            mySettings.QUABERELCollection.Clear();
                            foreach (UltraDataRow row in DatasourceCollection.Rows)
                            {
                                QUABEREL.Config.IPCollection item = new QUABEREL.Config.IPCollection();
                                // KeyType maps "range" to 0 with both ends, "ip" to 1 and "host"
                                // to 2 with only a start value. Any other type leaves the item's
                                // type and addresses at their defaults. Each cast expects a filled
                                // string cell; a DBNull cell throws, and the outer catch then
                                // shows the error dialog.
                                if ((String)row["KeyType"] == "range")
                                {
                                    item.ObjectType = 0;
                                    item.StartIp = (String)row["KeyFrom"];
                                    item.EndIp = (String)row["KeyTo"];
                                }
                                if ((String)row["KeyType"] == "ip")
                                {
                                    item.ObjectType = 1;
                                    item.StartIp = (String)row["KeyFrom"];
                                    item.EndIp = "";
                                }
                                if ((String)row["KeyType"] == "host")
                                {
                                    item.ObjectType = 2;
                                    item.StartIp = (String)row["KeyFrom"];
                                    item.EndIp = "";
                                }
                                // The per-row SNMP cells are cast straight to int, so the grid
                                // must hold boxed ints in these columns.
                                item.SnmpRetries = (int)row["KeySnmpRetries"];
                                item.SnmpTimeout = (int)row["KeySnmpTimeout"];
                                item.SnmpVersion = (int)row["KeySnmpVersion"];

                                // SNMP version 3 uses user-based credentials instead of a
                                // community, so the community is blanked and the six credential
                                // cells are serialized into a single SnmpSecurity string.
                                if (item.SnmpVersion == 3)
                                {
                                    item.SnmpCommunity = "";

                                    QUABERELSnmpSecurity objSecurity = new QUABERELSnmpSecurity();
                                    objSecurity.username = (String)row["KeyUserName"];
                                    objSecurity.contextname = (String)row["KeyContext"];
                                    objSecurity.authentication = (String)row["KeyAuthenticationAlgorithm"];
                                    objSecurity.password1 = (String)row["KeyAuthenticationPassword"];
                                    objSecurity.protocol = (String)row["KeyEncryptionAlgorithm"];
                                    objSecurity.password2 = (String)row["KeyEncryptionPassword"];

                                    // If serialization fails, the row is still saved, with an
                                    // empty security string, instead of aborting the whole save.
                                    try
                                    {
                                        item.SnmpSecurity = Quaberel.DataCollectionIntelligence.Functions.SeltaVo.SerializeSnmpSecurity(objSecurity);
                                    }
                                    catch
                                    {
                                        item.SnmpSecurity = String.Empty;
                                    }
                                }
                                else
                                {
                                    item.SnmpCommunity = (String)row["KeyCommunity"];
                                    item.SnmpSecurity = "";
                                }

                                mySettings.QUABERELCollection.Add(item);
                            }
                            // SetCollections runs only in collection mode, so with the other
                            // option the previously stored collection stays on disk untouched.
                            mySettings.SetCollections();
                        }

                        // preparar y enviar a servidor
                        // ****************************
                        DateTime dtNow = DateTime.Now;
                        // dtTimestap drops the milliseconds, so the value sent to the server
                        // matches the second-precision "yyyy-MM-dd HH:mm:ss" text stored locally.
                        DateTime dtTimestap = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, dtNow.Hour, dtNow.Minute, dtNow.Second);
                        string sTimestamp = dtNow.ToString("yyyy-MM-dd HH:mm:ss");
                        QUABERELConfLastDate myLastDate = new QUABERELConfLastDate(appTrace);
                        // The last-save stamp is written locally before the send, so it exists
                        // even if the server call fails.
                        myLastDate.SetLastDate(7, sTimestamp);

                        try
                        {
                            // enviar al servidor
                            ElmeFen myComm = new ElmeFen(appTrace);
                            // The ElmeFen object is filled from the form controls rather than from
                            // mySettings, but with the same values just saved, including the fixed
                            // 250 timeout.
                            myComm.scanMethod = AppMethod.GetMethod(method);
                            myComm.scanCommunity = TextSnmpCommunity.Text;
                            myComm.scanTimeout = (int)TextSnmpTimeout.Value;
                            myComm.scanRetries = (int)TextSnmpRetries.Value;
                            myComm.connectionNumber = (int)TextRangeConnection.Value;
                            myComm.connectionTimeout = 250;
                            myComm.arrayCollection.Clear();

                            // In broadcast mode only the trimmed card name is sent; otherwise each
                            // saved IP item is converted to the communication type through an
                            // explicit cast and added.
                            if (method == AppMethod.GetBroadcast())
                            {
                                myComm.cardName = networkCard;
                            }
                            else
                            {
                                myComm.cardName = "";
                                foreach (QUABEREL.Config.IPCollection item in mySettings.QUABERELCollection)
                                {
                                    myComm.arrayCollection.Add((QUABEREL.ElmeFen.IPCollection)item);
                                }
                            }
                            myComm.dateLastSave = dtTimestap;

                            // SetSettings performs the server call; the success dialog below
                            // appears only if it returns without throwing.
                            myComm.SetSettings(activeServer, sAgentId, sPukCode);

                            MessageOK myMessage = new MessageOK(Resources.MsgSave01, Resources.MsgSave05, 1, fileForLogo);
                            myMessage.ShowDialog();
                            myMessage.Dispose();

                        }
                        catch (ServerUnreachableException eSendError) 
                        {
                            // An unreachable server is logged, not treated as fatal: the last-save
                            // stamp is refreshed to the current time, and the user sees the
                            // generic save-error dialog.
                            appTrace.Write(TypeTrace.TypeTrace_Error, eSendError.Message);
                            appTrace.Write(TypeTrace.TypeTrace_Information, "Configuration will be sent later due to unreachable server");
                            myLastDate.SetLastDate(7, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            DisplayCommunicationErrorMessage(myConfiguration, eSendError); 
                        }
                        catch (System.Exception eSendError)
                        {
                            // Any other send failure closes the wait window here and nulls it, so
                            // the cleanup after the try block skips it.
                            myConfiguration.Dispose();
                            myConfiguration = null;
                            string strMessage = eSendError.Message;
                            MessageOK myError = new MessageOK(Resources.ErrorTitle, Resources.ErrorSaveSettings, 2, fileForLogo);
                            myError.ShowDialog();
                            myError.Dispose();
                        }
                    }
                    catch (System.Exception eSaveLocalError)
                    {
                        // Failures while building or writing the local configuration, including
                        // bad grid cells, end up here and show the same generic dialog.
                        DisplayCommunicationErrorMessage(myConfiguration, eSaveLocalError); 
                    }
                    // Only a reference still held here is disposed;
                    // DisplayCommunicationErrorMessage receives the window by value and cannot
                    // null this variable.
                    if (myConfiguration != null) 
                    {
                        myConfiguration.Dispose();
                        myConfiguration = null;
                    }
                    // The form is marked unmodified and true is returned on every path past
                    // validation, even when the local write or the server send failed. So true
                    // means only that the input passed the checks.
                    isSettingsModified = false;
                    return true;
                }
            }
        }

        /// <summary>
        /// Disposes the wait window passed in and shows the fixed ErrorSaveSettings text; the
        /// exception's message is not displayed to the user.
        /// </summary>
        private void DisplayCommunicationErrorMessage(MessageWait winMessage, System.Exception ex)
        { 
            winMessage.Dispose();
            // Setting the parameter to null affects only this local copy, not the caller's
            // variable.
            winMessage = null;
            string strMessage = ex.Message;
            MessageOK myError = new MessageOK(Resources.ErrorTitle, Resources.ErrorSaveSettings, 2, fileForLogo);
            myError.ShowDialog();
            myError.Dispose();
        }

        /// <summary>
        /// Returns true when the form is incomplete: no network option chosen, collection mode with
        /// an empty grid, another mode with no card selected, or an empty SNMP community.
        /// </summary>
        private bool DetectSettingsData()
        {
            bool bError = false;
            if (ultraOptionNetwork.CheckedItem == null) bError = true;
            // When CheckedItem is null it never equals Items[0], so the card check also runs;
            // Items must have at least one entry or the indexer throws.
            if (ultraOptionNetwork.CheckedItem == ultraOptionNetwork.Items[0])
            {
                if (DatasourceCollection.Rows.Count == 0) bError = true;
            }
            else
            {
                if (comboNetworkCard.SelectedIndex == -1) bError = true;
            }
            // The community is required in both modes, including when every grid row uses SNMP
            // version 3.
            if (TextSnmpCommunity.Text == string.Empty) bError = true;
            return bError;
        }

        /// <summary>
        /// Builds the whole outbound configuration from the stored settings, not from the form
        /// controls, so it reflects only what was last saved.
        /// </summary>
        private void SendFullConfiguration(ElmeFen myComm)
        {
            QUABERELConfSettings mySettings = new QUABERELConfSettings(appTrace);
            mySettings.GetCommunication();
            mySettings.GetParameter();

            myComm.communication = AppProtocol.GetCode(mySettings.ElmeFen.Protocol);
            myComm.communicationValue = mySettings.ElmeFen.Value;
            // A stored communication value of 0 is sent as 15, the same default
            // WriteFullConfiguration applies on the way in.
            if (myComm.communicationValue == 0) myComm.communicationValue = 15;

            myComm.connectionNumber = mySettings.QuaberelParameter.RangeConnection;
            myComm.connectionTimeout = 250;

            myComm.arrayCard.Clear();
            myComm.arrayCollection.Clear();

            // The stored method name is turned back into its numeric code; only a broadcast code
            // keeps the card name, and every other code loads and sends the stored IP collection.
            myComm.scanMethod = (int)AppMethod.GetMethod(mySettings.QuaberelParameter.Method);
            if (myComm.scanMethod == (int)TypeMethod.METHOD_BROADCAST)
            {
                myComm.cardName = mySettings.QuaberelParameter.CardName;
            }
            else
            {
                mySettings.GetCollections();
                myComm.cardName = "";
                // The count is read once into j before looping, so the loop walks exactly the
                // items loaded by GetCollections.
                for (int j = mySettings.QUABERELCollection.Count, c = 0; c < j; c++)
                {
                    QUABEREL.Config.IPCollection item = mySettings.QUABERELCollection[c];
                    myComm.arrayCollection.Add((QUABEREL.ElmeFen.IPCollection)item);
                }
            }
            myComm.scanCommunity = mySettings.QuaberelParameter.Community;
            myComm.scanTimeout = mySettings.QuaberelParameter.SnmpTimeout;
            myComm.scanRetries = mySettings.QuaberelParameter.SnmpRetries;

            // Each of the six schedulers is copied field by field, with interval and weekday
            // converted through AppInterval and AppDays into the form the ElmeFen object carries.
            QUABERELConfSchedulers mySched = new QUABERELConfSchedulers(appTrace);
            mySched.GetSchedulers();
            myComm.discoveryActivated = mySched.QuaberelSchedulerDiscovery.SchedulerActivated;
            myComm.discoveryInterval = AppInterval.GetInterval(mySched.QuaberelSchedulerDiscovery.SchedulerInterval);
            myComm.discoveryValue = mySched.QuaberelSchedulerDiscovery.SchedulerValue;
            myComm.discoveryStartTime = mySched.QuaberelSchedulerDiscovery.SchedulerStartTime;
            myComm.discoveryWeek = AppDays.GetDay(mySched.QuaberelSchedulerDiscovery.SchedulerWeek);
            myComm.metersActivated = mySched.QuaberelSchedulerMeter.SchedulerActivated;
            myComm.metersInterval = AppInterval.GetInterval(mySched.QuaberelSchedulerMeter.SchedulerInterval);
            myComm.metersValue = mySched.QuaberelSchedulerMeter.SchedulerValue;
            myComm.metersStartTime = mySched.QuaberelSchedulerMeter.SchedulerStartTime;
            myComm.metersWeek = AppDays.GetDay(mySched.QuaberelSchedulerMeter.SchedulerWeek);
            myComm.supplyActivated = mySched.QuaberelSchedulerSupply.SchedulerActivated;
            myComm.supplyInterval = AppInterval.GetInterval(mySched.QuaberelSchedulerSupply.SchedulerInterval);
            myComm.supplyValue = mySched.QuaberelSchedulerSupply.SchedulerValue;
            myComm.supplyStartTime = mySched.QuaberelSchedulerSupply.SchedulerStartTime;
            myComm.supplyWeek = AppDays.GetDay(mySched.QuaberelSchedulerSupply.SchedulerWeek);
            myComm.partsActivated = mySched.QuaberelSchedulerPart.SchedulerActivated;
            myComm.partsInterval = AppInterval.GetInterval(mySched.QuaberelSchedulerPart.SchedulerInterval);
            myComm.partsValue = mySched.QuaberelSchedulerPart.SchedulerValue;
            myComm.partsStartTime = mySched.QuaberelSchedulerPart.SchedulerStartTime;
            myComm.partsWeek = AppDays.GetDay(mySched.QuaberelSchedulerPart.SchedulerWeek);
            myComm.alertActivated = mySched.QuaberelSchedulerAlert.SchedulerActivated;
            myComm.alertInterval = AppInterval.GetInterval(mySched.QuaberelSchedulerAlert.SchedulerInterval);
            myComm.alertValue = mySched.QuaberelSchedulerAlert.SchedulerValue;
            myComm.alertStartTime = mySched.QuaberelSchedulerAlert.SchedulerStartTime;
            myComm.alertWeek = AppDays.GetDay(mySched.QuaberelSchedulerAlert.SchedulerWeek);
            myComm.updateActivated = mySched.QuaberelSchedulerUpdate.SchedulerActivated;
            myComm.updateInterval = AppInterval.GetInterval(mySched.QuaberelSchedulerUpdate.SchedulerInterval);
            myComm.updateValue = mySched.QuaberelSchedulerUpdate.SchedulerValue;
            myComm.updateStartTime = mySched.QuaberelSchedulerUpdate.SchedulerStartTime;
            myComm.updateWeek = AppDays.GetDay(mySched.QuaberelSchedulerUpdate.SchedulerWeek);

            QUABERELConfLastDate myLastDate = new QUABERELConfLastDate(appTrace);
            string sLastUpdate = myLastDate.GetLastDateSaved();
            // The value "1900-01-01 00:00:00" is treated as never saved and replaced by the
            // current time, so the server always receives a real date.
            if (sLastUpdate == "1900-01-01 00:00:00") sLastUpdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            myComm.dateLastSave = Convert.ToDateTime(sLastUpdate);

            // enviar al servidor
            try
            {
                // Only ServerUnreachableException is handled here; any other exception from
                // SetConfiguration propagates to the caller.
                myComm.SetConfiguration(activeServer, sAgentId, sPukCode);
            }
            catch (ServerUnreachableException eStartError) 
            {
                appTrace.Write(TypeTrace.TypeTrace_Error, eStartError.Message);
                appTrace.Write(TypeTrace.TypeTrace_Information, "Configuration will be sent later due to unreachable server");
                // As in SaveSettings, an unreachable server refreshes the local last-save stamp
                // instead of failing the call.
                myLastDate.SetLastDate(7, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }


        /// <summary>
        /// Applies a configuration received in the ElmeFen object to the local stores: agent name,
        /// communication protocol and value, scan parameters, IP collection, last-save date and the
        /// six schedulers, in that order.
        /// </summary>
        private void WriteFullConfiguration(ElmeFen myComm)
        {
            QUABERELConfAgent myAgent = new QUABERELConfAgent(appTrace);

            // obtener servidor
            myAgent.GetServer();
            // The previous server value is read but not used further in this method.
            string sPrevServer = myAgent.AgentServer;

            // nombre del agente
            if (!String.IsNullOrEmpty(myComm.customerName))
            {
                // The agent name is overwritten only when the received customer name is non-empty;
                // an empty one keeps the stored name.
                myAgent.AgentName = myComm.customerName;
                myAgent.SetServerAgentName();
            }

            // leer comunicaciones
            QUABERELConfSettings mySettings = new QUABERELConfSettings(appTrace);
            mySettings.GetCommunication();

            // comunicaciones específicas
            string prevProtocol = activeServer.ServerProtocol;
            // A protocol change is tried on activeServer first and kept only if CheckServerName
            // accepts it; on rejection activeServer is restored and mySettings keeps its old
            // protocol, so the old one is saved.
            if (mySettings.ElmeFen.Protocol != AppProtocol.GetCode(myComm.communication))
            {
                activeServer.ServerProtocol = AppProtocol.GetProtocolName(myComm.communication);
                if (!myComm.CheckServerName(activeServer))
                {
                    appTrace.Write(TypeTrace.TypeTrace_Information, "Protocol can not be changed");
                    activeServer.ServerProtocol = prevProtocol;

                }
                else
                {
                    appTrace.Write(TypeTrace.TypeTrace_Success, "Protocol has been changed");

                    // The protocol name is derived back from the stored code, so activeServer and
                    // the saved settings stay consistent with each other.
                    mySettings.ElmeFen.Protocol = AppProtocol.GetCode(myComm.communication);
                    activeServer.ServerProtocol = AppProtocol.GetProtocolName(mySettings.ElmeFen.Protocol);
                }


            }
            else
            {
                // With an unchanged protocol, code and name are reassigned anyway, which aligns
                // activeServer with the stored code.
                mySettings.ElmeFen.Protocol = AppProtocol.GetCode(myComm.communication);
                activeServer.ServerProtocol = AppProtocol.GetProtocolName(mySettings.ElmeFen.Protocol);
            }

            // As when sending, a received value of 0 is stored as 15.
            mySettings.ElmeFen.Value = myComm.communicationValue;
            if (mySettings.ElmeFen.Value == 0) mySettings.ElmeFen.Value = 15;

            // guardar nueva configuración
            mySettings.SetCommunication();

            // leer parámetros
            mySettings.QuaberelParameter.RangeConnection = myComm.connectionNumber;
            // The range timeout is fixed at 250 here too; the received connectionTimeout is
            // ignored.
            mySettings.QuaberelParameter.RangeTimeout = 250;

            // Any scan method other than broadcast is stored as the range method, and only
            // broadcast keeps the received card name.
            if (myComm.scanMethod == (int)TypeMethod.METHOD_BROADCAST)
            {
                mySettings.QuaberelParameter.Method = AppMethod.GetBroadcast();
                mySettings.QuaberelParameter.CardName = myComm.cardName;
            }
            else
            {
                mySettings.QuaberelParameter.Method = AppMethod.GetRange();
                mySettings.QuaberelParameter.CardName = "";
            }
            mySettings.QuaberelParameter.Community = myComm.scanCommunity;
            mySettings.QuaberelParameter.SnmpTimeout = myComm.scanTimeout;
            mySettings.QuaberelParameter.SnmpRetries = myComm.scanRetries;

            // guardar nueva configuración
            mySettings.SetParameter();

            // Clearing affects only the in-memory list; in broadcast mode SetCollections is not
            // called, so the stored collection on disk is left unchanged.
            mySettings.QUABERELCollection.Clear();
            if (myComm.scanMethod != (int)TypeMethod.METHOD_BROADCAST)
            {
                foreach (QUABEREL.ElmeFen.IPCollection item in myComm.arrayCollection)
                {
                    // Each received item is converted back to a configuration item with
                    // makeIPpCollectionConfig, the reverse of the cast used when sending.
                    mySettings.QUABERELCollection.Add(item.makeIPpCollectionConfig());
                }
                // guardar nueva configuración
                mySettings.SetCollections();
            }

            // guardar fecha de la última actualización
            QUABERELConfLastDate myLastDate = new QUABERELConfLastDate(appTrace);
            // The server's dateLastSave becomes the local last-save stamp, with second precision,
            // in the same text format used elsewhere.
            myLastDate.SetLastDate(7, myComm.dateLastSave.ToString("yyyy-MM-dd HH:mm:ss"));

            // guardar las planificaciones
            QUABERELConfSchedulers mySched = new QUABERELConfSchedulers(appTrace);
            // A fresh scheduler store is filled with exactly six entries, one per scheduler type,
            // and written by SetSchedulers; the same AppInterval and AppDays helpers convert the
            // values back.
            mySched.QuaberelSchedulers.Add(
                new QUABERELConfScheduler()
                {
                    SchedulerType = (int)TypeScheduler.SchedulerType_DiscoveryActivity,
                    SchedulerActivated = myComm.discoveryActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.discoveryInterval),
                    SchedulerValue = myComm.discoveryValue,
                    SchedulerStartTime = myComm.discoveryStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.discoveryWeek)
                }
            );
            mySched.QuaberelSchedulers.Add(
                new QUABERELConfScheduler()
                {
                    SchedulerType = (int)TypeScheduler.SchedulerType_MetersScanning,
                    SchedulerActivated = myComm.metersActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.metersInterval),
                    SchedulerValue = myComm.metersValue,
                    SchedulerStartTime = myComm.metersStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.metersWeek)
                }
            );
            mySched.QuaberelSchedulers.Add(
                new QUABERELConfScheduler()
                {
                    SchedulerType = (int)TypeScheduler.SchedulerType_InkSupplies,
                    SchedulerActivated = myComm.supplyActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.supplyInterval),
                    SchedulerValue = myComm.supplyValue,
                    SchedulerStartTime = myComm.supplyStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.supplyWeek)
                }
            );
            mySched.QuaberelSchedulers.Add(
                new QUABERELConfScheduler()
                {
                    SchedulerType = (int)TypeScheduler.SchedulerType_Parts,
                    SchedulerActivated = myComm.partsActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.partsInterval),
                    SchedulerValue = myComm.partsValue,
                    SchedulerStartTime = myComm.partsStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.partsWeek)
                }
            );
            mySched.QuaberelSchedulers.Add(
                new QUABERELConfScheduler()
                {
                    SchedulerType = (int)TypeScheduler.SchedulerType_Alerts,
                    SchedulerActivated = myComm.alertActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.alertInterval),
                    SchedulerValue = myComm.alertValue,
                    SchedulerStartTime = myComm.alertStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.alertWeek)
                }
            );
            mySched.QuaberelSchedulers.Add(
                new QUABERELConfScheduler()
                {
                    SchedulerType = (int)TypeScheduler.SchedulerType_Updates,
                    SchedulerActivated = myComm.updateActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.updateInterval),
                    SchedulerValue = myComm.updateValue,
                    SchedulerStartTime = myComm.updateStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.updateWeek)
                }
            );
            mySched.SetSchedulers();
        }

        /// <summary>
        /// A scan request is only queued when a process named QUABERELManager is running. Otherwise
        /// the user gets an error and nothing is written.
        /// </summary>
        private void ClickButton_ScanNow(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // Only the presence of a process with this exact name on the local machine is checked,
            // not whether it responds.
            var procName = "QUABERELManager";
            var prog = System.Diagnostics.Process.GetProcessesByName(procName);
            if (prog.Length == 0)
            {
                this.Cursor = Cursors.Default;
                MessageOK myMessage = new MessageOK(Resources.TipScanNowTitle, Resources.TipScanNowError, 2, fileForLogo);
                myMessage.ShowDialog();
                myMessage.Dispose();
                return;
            }

            // guardar petición de scan now
            QUABERELConfOperation myScanNow = new QUABERELConfOperation(appTrace);
            // The request is a scan-now operation marked as coming from "Client", with an empty id
            // and all five parameters blank; AddOperation stores it for whatever process reads the
            // operation entries.
            myScanNow.TypeOperation = (int)OperationType.OPERATION_TYPE_SCAN_NOW;
            myScanNow.Request = "Client";
            myScanNow.IdOperation = "";
            myScanNow.Parameter1 = "";
            myScanNow.Parameter2 = "";
            myScanNow.Parameter3 = "";
            myScanNow.Parameter4 = "";
            myScanNow.Parameter5 = "";
            myScanNow.AddOperation();

            // The wait cursor is reset before the confirmation dialog, because ShowDialog blocks
            // until the user closes it.
            this.Cursor = Cursors.Default;

            MessageOK myMessage2 = new MessageOK(Resources.TitleScanNow, Resources.MsgScanNow, 1, fileForLogo);
            myMessage2.StartPosition = FormStartPosition.CenterParent;
            myMessage2.ShowDialog();
            myMessage2.Dispose();
        }

        /// <summary>
        /// Proxy values are saved first so the service test runs against the current input, then
        /// the service is installed or started if the user agrees, a test operation is queued, and
        /// a result file is polled.
        /// </summary>
        private void ClickButton_TestProxy(object sender, System.EventArgs e)
        {
            // guardar valores
            SaveProxyData(false);
            // comprobar si el servicio está instalado
            bool isInstalled = BelveRixs.ServiceIsInstalled(sBelveRixName);
            // A missing service ends the test unless the user accepts installation.
            if (!isInstalled)
            {
                MessageYesNo myMessage = new MessageYesNo(Resources.TestComm01, Resources.TestComm02, false, fileForLogo);
                System.Windows.Forms.DialogResult myResult = myMessage.ShowDialog();
                if (myResult == System.Windows.Forms.DialogResult.Yes)
                {
                    this.Cursor = Cursors.WaitCursor;
                    // After installing, the status controls are refreshed, the method waits for
                    // the Stopped status, and the controls are refreshed again.
                    ServiceInstaller.Install(sBelveRixExe, "BelveRix.install.log");
                    FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);
                    FunctionService.WaitForServiceStatus(sBelveRixName, ServiceControllerStatus.Stopped);
                    FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);
                    this.Cursor = Cursors.Default;
                }
                else
                {
                    return;
                }
            }
            // comprobar si el servicio está iniciado
            ServiceControllerStatus eStatus = BelveRixs.GetServiceStatus(sBelveRixName);
            // strMessage acts only as a "result received" flag; the final dialog picks its text
            // from bResult.
            string strMessage = string.Empty;
            bool bResult = false;
            int iCount = 0;

            // Only Running and Stopped are handled; any other status, such as a pending or paused
            // one, ends without queuing a test or showing anything.
            switch (eStatus)
            {
                case ServiceControllerStatus.Running:
                    {
                        // borrar archivo de resultados
                        if (File.Exists(serviceResult)) File.Delete(serviceResult);
                        // escribe fichero operations con la orden de hacer el test
                        QUABERELConfOperation myScanNow = new QUABERELConfOperation(appTrace);
                        // A stale result file is deleted before queuing the test operation, so the
                        // poll below cannot read an earlier run's answer.
                        myScanNow.TypeOperation = (int)OperationType.OPERATION_TYPE_TEST_CLIENT;
                        myScanNow.Request = "Client";
                        myScanNow.IdOperation = "";
                        myScanNow.Parameter1 = "";
                        myScanNow.Parameter2 = "";
                        myScanNow.Parameter3 = "";
                        myScanNow.Parameter4 = "";
                        myScanNow.Parameter5 = "";
                        myScanNow.AddOperation();

                        iCount = 0;
                        // Polls up to 20 times with a one-second sleep, so the UI thread can block
                        // for about 20 seconds. A timeout leaves strMessage empty and no dialog is
                        // shown.
                        while (iCount < 20)
                        {
                            // comprobar si el servicio ha escrito el archivo de resultados
                            if (File.Exists(serviceResult))
                            {
                                // Only the exact texts "QUABEREL Test OK" and "QUABEREL Test KO"
                                // are recognised; any other content still ends the loop but leaves
                                // strMessage empty, so nothing is shown.
                                string strTestResult = File.ReadAllText(serviceResult);
                                if (strTestResult == "QUABEREL Test OK")
                                {
                                    strMessage = Resources.TestComm06;
                                    bResult = true;
                                }
                                if (strTestResult == "QUABEREL Test KO")
                                {
                                    strMessage = Resources.TestComm07;
                                    bResult = false;
                                }
                                break;
                            }
                            Thread.Sleep(1000);
                            iCount++;
                        }
                        // The result file is removed after each attempt, whether it was read or
                        // not, so the next test starts clean.
                        if (File.Exists(serviceResult)) File.Delete(serviceResult);
                        this.Cursor = Cursors.Default;
                        break;
                    }
                case ServiceControllerStatus.Stopped:
                    {
                        MessageYesNo myMessage = new MessageYesNo(Resources.TestComm01, Resources.TestComm03, false, fileForLogo);
                        DialogResult myResult = myMessage.ShowDialog();
                        // A stopped service is started only if the user agrees; declining returns
                        // at once without a result dialog.
                        if (myResult == System.Windows.Forms.DialogResult.Yes)
                        {
                            // borrar archivo de resultados
                            if (File.Exists(serviceResult)) File.Delete(serviceResult);
                            this.Cursor = Cursors.WaitCursor;

                            // iniciar el servicio
                            ServiceInstaller.StartService(sBelveRixName);
                            // The status controls are refreshed before and after waiting for
                            // Running, and then the same queue-and-poll sequence as the Running
                            // case follows.
                            FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);
                            FunctionService.WaitForServiceStatus(sBelveRixName, ServiceControllerStatus.Running);
                            FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);

                            // escribe fichero operations con la orden de hacer el test
                            QUABERELConfOperation myScanNow = new QUABERELConfOperation(appTrace);
                            myScanNow.TypeOperation = (int)OperationType.OPERATION_TYPE_TEST_CLIENT;
                            myScanNow.Request = "Client";
                            myScanNow.IdOperation = "";
                            myScanNow.Parameter1 = "";
                            myScanNow.Parameter2 = "";
                            myScanNow.Parameter3 = "";
                            myScanNow.Parameter4 = "";
                            myScanNow.Parameter5 = "";
                            myScanNow.AddOperation();

                            iCount = 0;
                            while (iCount < 20)
                            {
                                // comprobar si el servicio ha escrito el archivo de resultados
                                if (File.Exists(serviceResult))
                                {
                                    string strTestResult = File.ReadAllText(serviceResult);
                                    if (strTestResult == "QUABEREL Test OK")
                                    {
                                        strMessage = Resources.TestComm06;
                                        bResult = true;
                                    }
                                    if (strTestResult == "QUABEREL Test KO")
                                    {
                                        strMessage = Resources.TestComm07;
                                        bResult = false;
                                    }
                                    break;
                                }
                                Thread.Sleep(1000);
                                iCount++;
                            }                            
                            if (File.Exists(serviceResult)) File.Delete(serviceResult);
                            this.Cursor = Cursors.Default;
                        }
                        else
                        {
                            return;
                        }
                        break;
                    }                 
            }

            // Nothing is shown unless a recognised result text arrived; bResult chooses the
            // success dialog or the failure dialog.
            if (strMessage != string.Empty)
            {
                if (bResult)
                {
                    MessageOK myMessage = new MessageOK(Resources.TestComm05, Resources.TestComm06, 1, fileForLogo);
                    myMessage.ShowDialog();
                    myMessage.Dispose();
                }
                else
                {
                    MessageOK myMessage = new MessageOK(Resources.TestComm05, Resources.TestComm07, 3, fileForLogo);
                    myMessage.ShowDialog();
                    myMessage.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the input as a 32-bit IEEE float bit pattern and returns it rounded to an int; any
        /// failure returns 0.
        /// </summary>
        private int ConvertHexaToDecimalForHp(string sColorAccent)
        {
            int iDecimal = 0;
            try
            {
                // Longer input is taken as spaced hex digits. Example: "3F 80 00 00" becomes
                // "3F800000", whose float bit pattern is 1.0, so the result is 1.
                if (sColorAccent.Length > 4)
                {
                    sColorAccent = sColorAccent.Replace(" ", "");
                }
                else
                {
                    // Input of four characters or fewer is taken as raw bytes: it is padded with
                    // NUL to four characters, and each character becomes two hex digits. Example:
                    // "AB" gives "41420000", whose float is 12.125, so the result is 12.
                    string sValue = sColorAccent.PadRight(4, '\0');
                    string sHex = string.Empty;
                    char[] chars = sValue.ToCharArray();
                    foreach (char c in chars)
                    {
                        // A character above 0xFF yields more than two digits, which makes the hex
                        // string too long for uint.Parse; the exception is caught and the method
                        // returns 0.
                        sHex += String.Format("{0:X}", Convert.ToInt32(c)).PadLeft(2, '0');
                    }
                    sColorAccent = sHex.PadRight(8, '0');
                }
                // AllowHexSpecifier takes digits without a 0x prefix; non-hex text or more than
                // eight digits throws and ends in 0.
                uint uiDec = uint.Parse(sColorAccent, System.Globalization.NumberStyles.AllowHexSpecifier);
                // GetBytes and ToSingle both use the machine's byte order, so the float has
                // exactly the bit pattern of the parsed uint.
                byte[] bytes = BitConverter.GetBytes(uiDec);
                float fDec = BitConverter.ToSingle(bytes, 0);
                // Math.Round uses round-half-to-even by default, so 2.5 gives 2 and 3.5 gives 4.
                iDecimal = (int)Math.Round(fDec);
            }
            catch
            {
                iDecimal = 0;
            }
            return iDecimal;
        }

        /// <summary>
        /// Returns the converted text only when the input consists solely of space-separated
        /// two-digit hex tokens; otherwise, or on any exception, it returns the input unchanged.
        /// </summary>
        private string TryToConvertHexToString(string hexString)
        {
            bool bRet = true;
            String asciiString = hexString;
            // comprobar si es hexadecimal
            try
            {
                // Empty entries are dropped, so repeated spaces are allowed; empty or all-space
                // input gives no tokens and is returned unchanged.
                string[] splitted = hexString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (splitted.Length > 0)
                {
                    for (int iCont = 0; iCont < splitted.Length; iCont++)
                    {
                        // Every token must be exactly two characters. Example: "48 6" fails on "6"
                        // and is returned unchanged.
                        if (splitted[iCont].Length != 2)
                        {
                            bRet = false;
                            break;
                        }
                            
                        // The anchored pattern accepts only hex digits in either case, so a
                        // two-character token such as "4G" fails.
                        if (!Regex.IsMatch(splitted[iCont], @"\A\b[0-9a-fA-F]+\b\Z"))
                        {
                            bRet = false;
                            break;
                        }
                    }
                    if (bRet)
                    {
                        // The original string, spaces included, is handed to HexStringToByteArray,
                        // so that helper must accept the spaced form.
                        asciiString = ByteArrayToString(HexStringToByteArray(hexString));
                    }
                }
            }
            catch
            {
                // If either conversion helper throws, the caller still gets the original text
                // back.
                asciiString = hexString;
            }
            return asciiString;
        }
    }
}
