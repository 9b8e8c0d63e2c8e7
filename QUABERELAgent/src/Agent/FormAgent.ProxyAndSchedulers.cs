/*
 * Handles the agent window's proxy settings and the per-task schedule controls. SaveProxyData
 * copies the protocol combo and proxy controls into the form-wide myProxyParam fields and writes
 * them to configuration. When asked, it also sends the communication settings to activeServer and
 * reports the outcome in a MessageOK dialog. The detect button asks the current user's system
 * proxy setup which proxy would serve a fixed address, and fills the server name and port boxes
 * that a later save reads. The two schedule handlers tell tasks apart by the sender's Tag or
 * identity, then show, hide and re-range that task's value editor, weekly combo and label.
 */
using System;
using System.Net;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolTip;
using QUABEREL.Communication;
using QUABEREL.Config;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Agent.Messages;

namespace QUABEREL.Agent
{
    using ElmeFen = QUABEREL.Communication.ElmeFen;
    public partial class FormAgent : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reads the UI into myProxyParam, then persists the protocol and proxy. With
        /// withCommServer false it stops there. With true it also records a save time and pushes
        /// the communication settings to activeServer, showing a success or error dialog.
        /// myProxyParam ends up holding exactly what was written, so other code on the form can
        /// read the saved values from it.
        /// </summary>
        private void SaveProxyData(bool withCommServer)
        {
            // ComboProtocol must have a selected item; if SelectedItem is null this line throws
            // before anything is changed or saved.
            sProtocolCommunication = ComboProtocol.SelectedItem.DataValue.ToString();
            myProxyParam.bProxyUsed = CheckProxyUsed.Checked;
            // With the proxy disabled, the else branch blanks the server, port, authentication
            // flag and credentials so no stale values are persisted. bProxyUserAgent is not
            // touched there and keeps whatever value it had before.
            if (myProxyParam.bProxyUsed)
            {
                myProxyParam.sProxyServer = TextProxyServerName.Text;
                // Any text int.Parse rejects becomes port 0: "8080" gives 8080, while "" or "abc"
                // give 0, and "99999999999" overflows int and also gives 0. The value is not
                // range-checked, so "70000" is stored as 70000.
                try
                {
                    myProxyParam.iProxyPort = int.Parse(TextProxyServerPort.Text);
                }
                catch
                {
                    myProxyParam.iProxyPort = 0;
                }

                myProxyParam.bProxyUserAgent = CheckProxyUserAgent.Checked;
                myProxyParam.bProxyAuth = CheckProxyAuthentication.Checked;
                // Credentials are copied only when authentication is checked; otherwise they are
                // reset to empty so an earlier login and password are not written out.
                if (myProxyParam.bProxyAuth)
                {
                    myProxyParam.sProxyDomain = TextProxyDomain.Text;
                    myProxyParam.sProxyLogin = TextProxyLogin.Text;
                    myProxyParam.sProxyPassword = TextProxyPassword.Text;
                }
                else
                {
                    myProxyParam.sProxyDomain = string.Empty;
                    myProxyParam.sProxyLogin = string.Empty;
                    myProxyParam.sProxyPassword = string.Empty;
                }
            }
            else
            {
                myProxyParam.bProxyAuth = false;
                myProxyParam.iProxyPort = 0;
                myProxyParam.sProxyDomain = string.Empty;
                myProxyParam.sProxyLogin = string.Empty;
                myProxyParam.sProxyPassword = string.Empty;
                myProxyParam.sProxyServer = string.Empty;
            }

            // The HTTP/1.0 flag is saved whether or not a proxy is used, unlike the other proxy
            // fields.
            myProxyParam.bProxyHttp1 = CheckProxyHttp1.Checked;
            // The protocol is stored first, as the combo item's DataValue string, so the
            // GetProtocol call below reads back this value.
            QUABERELConfSettings obj = new QUABERELConfSettings(appTrace);
            obj.SetProtocol(sProtocolCommunication);
            // Built from myProxyParam after the normalisation above, so the configuration gets the
            // same blanked or filled fields that the form keeps in memory.
            QUABERELConfProxy obj2 =
                new QUABERELConfProxy(appTrace)
                {
                    ProxyUsed = myProxyParam.bProxyUsed,
                    ProxyName = myProxyParam.sProxyServer,
                    ProxyPort = myProxyParam.iProxyPort,
                    ProxyAuthentication = myProxyParam.bProxyAuth,
                    ProxyDomain = myProxyParam.sProxyDomain,
                    ProxyLogin = myProxyParam.sProxyLogin,
                    ProxyPassword = myProxyParam.sProxyPassword,
                    ProxyHttp10 = myProxyParam.bProxyHttp1,
                    ProxyUserAgent = myProxyParam.bProxyUserAgent
                };
            // Nothing is written to the proxy configuration until this call; the initializer above
            // only fills the object.
            obj2.SetProxy();
            // A local-only save ends here, after protocol and proxy are stored; no date is
            // recorded and no dialog is shown.
            if (!withCommServer)
            {
                return;
            }

            // The protocol is read back from the stored settings rather than taken from the combo,
            // then turned into its protocol name, so activeServer carries the stored form of the
            // value.
            QUABERELConfSettings obj3 = new QUABERELConfSettings(appTrace);
            activeServer.ServerProtocol = obj3.GetProtocol();
            activeServer.ServerProtocol =
                AppProtocol.GetProtocolName(activeServer.ServerProtocol);
            // Drops the fractional second. For example 14:05:07.842 becomes 14:05:07, so
            // dateLastSave agrees to the second with the string formatted below from the same
            // instant.
            DateTime now = DateTime.Now;
            DateTime dateLastSave = new DateTime(
                now.Year,
                now.Month,
                now.Day,
                now.Hour,
                now.Minute,
                now.Second
            );
            // The save time is formatted as year-month-day and 24-hour time, for example
            // 2021-03-09 14:05:07 for the instant above.
            string lastDate = now.ToString("yyyy-MM-dd HH:mm:ss");
            // The date is recorded before the server call, outside the try block, so it is kept
            // even when SetCommunication throws.
            new QUABERELConfLastDate(appTrace).SetLastDate(7, lastDate);
            // Any exception from SetCommunication, or from showing the success dialog, lands in
            // the catch block and produces the error dialog instead.
            try
            {
                // ElmeFen gets the combo's SelectedIndex (the position, not the DataValue stored
                // earlier) and the second-truncated save time. It then sends them with the active
                // server, sAgentId and sPukCode.
                new
                ElmeFen(appTrace)
                {
                    communication = ComboProtocol.SelectedIndex,
                    dateLastSave = dateLastSave
                }.SetCommunication(activeServer, sAgentId, sPukCode);
                // Besides its resource strings, this success dialog differs from the error dialog
                // below only in its numeric argument, 1 against 2. Both use fileForLogo.
                MessageOK messageOK =
                    new MessageOK(
                        QUABEREL.Properties.Resources.MsgSave01,
                        QUABEREL.Properties.Resources.MsgSave03,
                        1,
                        fileForLogo
                    );
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // explicitly once the modal call returns.
                messageOK.ShowDialog();
                messageOK.Dispose();
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                // The error dialog shows a fixed resource message, whatever the exception was.
                MessageOK messageOK2 =
                    new MessageOK(
                        QUABEREL.Properties.Resources.ErrorTitle,
                        QUABEREL.Properties.Resources.ErrorSaveCommunication,
                        2,
                        fileForLogo
                    );
                messageOK2.ShowDialog();
                messageOK2.Dispose();
            }
        }

        /// <summary>
        /// Uses WebRequest.GetSystemWebProxy, the proxy configured for the current user, and asks
        /// it which proxy would handle a fixed probe address. It only fills the name and port text
        /// boxes. It neither ticks CheckProxyUsed nor saves; SaveProxyData picks the values up
        /// later.
        /// </summary>
        private void ClickButton_DetectProxy(object? sender, EventArgs? e)
        {
            Uri uri = new Uri("http://www.proxy-probe.example");
            IWebProxy iWebProxy = WebRequest.GetSystemWebProxy();
            Uri proxy = iWebProxy.GetProxy(uri);
            // GetProxy returns the destination URI itself when no proxy applies or the address is
            // bypassed, so either null or equality with uri means no proxy was found.
            if (proxy is null || proxy == uri)
            {
                MessageOK messageOK =
                    new MessageOK(
                        QUABEREL.Properties.Resources.AgentProxyTitre,
                        QUABEREL.Properties.Resources.NoProxyServerDetected,
                        1,
                        fileForLogo
                    );
                messageOK.ShowDialog();
                messageOK.Dispose();
            }
            else
            {
                // Only host and port are taken from the proxy URI. When that URI names no port,
                // Uri.Port gives the scheme default, 80 for http.
                TextProxyServerName.Text = proxy.Host.ToString();
                TextProxyServerPort.Text = proxy.Port.ToString();
            }
        }

        /// <summary>
        /// The sender's Tag holds a task name, compared with each Task value's ToString, and its
        /// selected DataValue is compared with the AppInterval strings. For the matching task the
        /// value editor, weekly combo, label and tooltip are set up for that interval. Each call
        /// overwrites the editor's value with a default, so switching interval discards what the
        /// user typed.
        /// </summary>
        private void ValueChange_ComboSchedule(object? sender, EventArgs? e)
        {
            string text = string.Empty;
            // The sender must be an UltraComboEditor with a non-null Tag; anything else throws
            // here before any control changes.
            string text2 = ((UltraComboEditor)sender).Tag.ToString();
            // A single tooltip object is shared by all branches; only those that show the numeric
            // editor fill it in and attach it.
            UltraToolTipInfo info =
                new UltraToolTipInfo(
                    "",
                    ToolTipImage.Default,
                    "",
                    DefaultableBoolean.Default
                );
            // The task blocks are separate ifs rather than else-if, but at most one matches
            // because each compares the same Tag against a different task name.
            if (text2 == Quaberel.DataCollectionIntelligence.Functions.Task.Discovery.ToString())
            {
                // Reading SelectedItem.DataValue throws if the combo has no selected item, for
                // example after its SelectedIndex is set to -1.
                text = ((UltraComboEditor)sender).SelectedItem.DataValue
                    .ToString();
                if (text == AppInterval.GetMinute())
                {

                }
                else if (text == AppInterval.GetHour())
                {
                    info.ToolTipText = QUABEREL.Properties.Resources.TipScheduleHourDiscoveryMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryHourTitle;
                    ultraToolTipManager1.SetUltraToolTip(
                        TextScheduleValueDiscovery,
                        info
                    );
                    // Hourly Discovery shows the numeric editor and hides the weekly combo; the
                    // range becomes 1 to 24 with a default of 8.
                    ComboScheduleWeeklyDiscovery.Visible = false;
                    TextScheduleValueDiscovery.Visible = true;
                    TextScheduleValueDiscovery.MinValue = 1;
                    TextScheduleValueDiscovery.Value = 8;
                    TextScheduleValueDiscovery.MaxValue = 24;
                    LabelScheduleDiscovery.Text =
                        QUABEREL.Properties.Resources.ScheduleEvery;
                    LabelScheduleDiscovery.Visible = true;
                }
                else if (text == AppInterval.GetDay())
                {
                    ComboScheduleWeeklyDiscovery.Visible = false;
                    TextScheduleValueDiscovery.Visible = false;
                    LabelScheduleDiscovery.Visible = false;
                }
                else if (text == AppInterval.GetWeek())
                {
                    TextScheduleValueDiscovery.Visible = false;
                    ComboScheduleWeeklyDiscovery.Visible = true;
                    LabelScheduleDiscovery.Text = QUABEREL.Properties.Resources.ScheduleWeek;
                    LabelScheduleDiscovery.Visible = true;
                }
                else if (text == AppInterval.GetMonth())
                {
                    info.ToolTipText =
                        QUABEREL.Properties.Resources.TipScheduleMonthDiscoveryMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                    ultraToolTipManager1.SetUltraToolTip(
                        TextScheduleValueDiscovery,
                        info
                    );
                    // Monthly reuses the numeric editor with a range of 1 to 31 and resets the
                    // value to 1.
                    ComboScheduleWeeklyDiscovery.Visible = false;
                    TextScheduleValueDiscovery.Visible = true;
                    TextScheduleValueDiscovery.MinValue = 1;
                    TextScheduleValueDiscovery.Value = 1;
                    TextScheduleValueDiscovery.MaxValue = 31;
                    LabelScheduleDiscovery.Text = QUABEREL.Properties.Resources.ScheduleMonth;
                    LabelScheduleDiscovery.Visible = true;
                }
            }
            if (text2 == Quaberel.DataCollectionIntelligence.Functions.Task.Meters.ToString())
            {
                text = ((UltraComboEditor)sender).SelectedItem.DataValue
                    .ToString();
                if (text == AppInterval.GetMinute())
                {

                }
                else if (text == AppInterval.GetHour())
                {
                    info.ToolTipText = QUABEREL.Properties.Resources.TipScheduleHourMetersMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryHourTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueMeters, info);
                    // Meters uses the same hourly layout as Discovery: range 1 to 24, default 8.
                    ComboScheduleWeeklyMeters.Visible = false;
                    TextScheduleValueMeters.Visible = true;
                    TextScheduleValueMeters.MinValue = 1;
                    TextScheduleValueMeters.Value = 8;
                    TextScheduleValueMeters.MaxValue = 24;
                    LabelScheduleMeters.Text = QUABEREL.Properties.Resources.ScheduleEvery;
                    LabelScheduleMeters.Visible = true;
                }
                else if (text == AppInterval.GetDay())
                {
                    ComboScheduleWeeklyMeters.Visible = false;
                    TextScheduleValueMeters.Visible = false;
                    LabelScheduleMeters.Visible = false;
                }
                else if (text == AppInterval.GetWeek())
                {
                    TextScheduleValueMeters.Visible = false;
                    ComboScheduleWeeklyMeters.Visible = true;
                    LabelScheduleMeters.Text = QUABEREL.Properties.Resources.ScheduleWeek;
                    LabelScheduleMeters.Visible = true;
                }
                else if (text == AppInterval.GetMonth())
                {
                    info.ToolTipText =
                        QUABEREL.Properties.Resources.TipScheduleMonthMetersMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueMeters, info);
                    // Monthly Meters: range 1 to 31, value reset to 1.
                    ComboScheduleWeeklyMeters.Visible = false;
                    TextScheduleValueMeters.Visible = true;
                    TextScheduleValueMeters.MinValue = 1;
                    TextScheduleValueMeters.Value = 1;
                    TextScheduleValueMeters.MaxValue = 31;
                    LabelScheduleMeters.Text = QUABEREL.Properties.Resources.ScheduleMonth;
                    LabelScheduleMeters.Visible = true;
                }
            }
            if (text2 == Quaberel.DataCollectionIntelligence.Functions.Task.Supply.ToString())
            {
                text = ((UltraComboEditor)sender).SelectedItem.DataValue
                    .ToString();
                if (text == AppInterval.GetMinute())
                {
                    // Supply is one of two tasks here (with Alert) whose minute interval shows the
                    // editor, with a range of 30 to 60 and a default of 60.
                    info.ToolTipText =
                        QUABEREL.Properties.Resources.TipScheduleMinuteSupplyMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryMinuteTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueSupply, info);
                    ComboScheduleWeeklySupply.Visible = false;
                    TextScheduleValueSupply.Visible = true;
                    // MaxValue is raised before MinValue. Coming from the hourly range, where the
                    // maximum is 24, setting the minimum to 30 first would leave the minimum above
                    // the maximum.
                    TextScheduleValueSupply.MaxValue = 60;
                    TextScheduleValueSupply.MinValue = 30;
                    TextScheduleValueSupply.Value = 60;
                    LabelScheduleSupply.Text = QUABEREL.Properties.Resources.ScheduleEvery;
                    LabelScheduleSupply.Visible = true;
                }
                else if (text == AppInterval.GetHour())
                {
                    info.ToolTipText = QUABEREL.Properties.Resources.TipScheduleHourSupplyMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryHourTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueSupply, info);
                    ComboScheduleWeeklySupply.Visible = false;
                    TextScheduleValueSupply.Visible = true;
                    // Hourly Supply defaults to 1, not 8 as for Discovery and Meters; the range is
                    // still 1 to 24.
                    TextScheduleValueSupply.MinValue = 1;
                    TextScheduleValueSupply.Value = 1;
                    TextScheduleValueSupply.MaxValue = 24;
                    LabelScheduleSupply.Text = QUABEREL.Properties.Resources.ScheduleEvery;
                    LabelScheduleSupply.Visible = true;
                }
                else if (text == AppInterval.GetDay())
                {
                    ComboScheduleWeeklySupply.Visible = false;
                    TextScheduleValueSupply.Visible = false;
                    LabelScheduleSupply.Visible = false;
                }
                else if (text == AppInterval.GetWeek())
                {
                    // Weekly Supply, like the other tasks, uses the weekly combo instead of a
                    // numeric value.
                    TextScheduleValueSupply.Visible = false;
                    ComboScheduleWeeklySupply.Visible = true;
                    LabelScheduleSupply.Text = QUABEREL.Properties.Resources.ScheduleWeek;
                    LabelScheduleSupply.Visible = true;
                }
                else if (text == AppInterval.GetMonth())
                {
                    info.ToolTipText =
                        QUABEREL.Properties.Resources.TipScheduleMonthSupplyMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueSupply, info);
                    // Monthly Supply: range 1 to 31, value reset to 1.
                    ComboScheduleWeeklySupply.Visible = false;
                    TextScheduleValueSupply.Visible = true;
                    TextScheduleValueSupply.MinValue = 1;
                    TextScheduleValueSupply.Value = 1;
                    TextScheduleValueSupply.MaxValue = 31;
                    LabelScheduleSupply.Text = QUABEREL.Properties.Resources.ScheduleMonth;
                    LabelScheduleSupply.Visible = true;
                }
            }
            if (text2 == Quaberel.DataCollectionIntelligence.Functions.Task.Parts.ToString())
            {
                text = ((UltraComboEditor)sender).SelectedItem.DataValue
                    .ToString();
                if (text == AppInterval.GetMinute())
                {

                }
                else if (text == AppInterval.GetHour())
                {
                    info.ToolTipText = QUABEREL.Properties.Resources.TipScheduleHourPartsMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryHourTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueParts, info);
                    ComboScheduleWeeklyParts.Visible = false;
                    TextScheduleValueParts.Visible = true;
                    // Hourly Parts defaults to 2 within the 1 to 24 range.
                    TextScheduleValueParts.MinValue = 1;
                    TextScheduleValueParts.Value = 2;
                    TextScheduleValueParts.MaxValue = 24;
                    LabelScheduleParts.Text = QUABEREL.Properties.Resources.ScheduleEvery;
                    LabelScheduleParts.Visible = true;
                }
                else if (text == AppInterval.GetDay())
                {
                    // Daily Parts hides all three value controls.
                    ComboScheduleWeeklyParts.Visible = false;
                    TextScheduleValueParts.Visible = false;
                    LabelScheduleParts.Visible = false;
                }
                else if (text == AppInterval.GetWeek())
                {
                    TextScheduleValueParts.Visible = false;
                    ComboScheduleWeeklyParts.Visible = true;
                    LabelScheduleParts.Text = QUABEREL.Properties.Resources.ScheduleWeek;
                    LabelScheduleParts.Visible = true;
                }
                else if (text == AppInterval.GetMonth())
                {
                    info.ToolTipText =
                        QUABEREL.Properties.Resources.TipScheduleMonthPartsMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueParts, info);
                    // Monthly Parts: range 1 to 31, value reset to 1.
                    ComboScheduleWeeklyParts.Visible = false;
                    TextScheduleValueParts.Visible = true;
                    TextScheduleValueParts.MinValue = 1;
                    TextScheduleValueParts.Value = 1;
                    TextScheduleValueParts.MaxValue = 31;
                    LabelScheduleParts.Text = QUABEREL.Properties.Resources.ScheduleMonth;
                    LabelScheduleParts.Visible = true;
                }
            }
            if (text2 == Quaberel.DataCollectionIntelligence.Functions.Task.Alert.ToString())
            {
                text = ((UltraComboEditor)sender).SelectedItem.DataValue
                    .ToString();
                if (text == AppInterval.GetMinute())
                {
                    // Minute-based Alert allows 15 to 60 with a default of 30. Its minimum is
                    // below the 24 or 31 maximums left by the hourly or monthly layouts, so it
                    // stays at or below the maximum whichever is set first.
                    info.ToolTipText = QUABEREL.Properties.Resources.TipScheduleMinuteAlertMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryMinuteTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueAlert, info);
                    ComboScheduleWeeklyAlert.Visible = false;
                    TextScheduleValueAlert.Visible = true;
                    TextScheduleValueAlert.MaxValue = 60;
                    TextScheduleValueAlert.MinValue = 15;
                    TextScheduleValueAlert.Value = 30;
                    LabelScheduleAlert.Text = QUABEREL.Properties.Resources.ScheduleEvery;
                    LabelScheduleAlert.Visible = true;
                }
                else if (text == AppInterval.GetHour())
                {
                    info.ToolTipText = QUABEREL.Properties.Resources.TipScheduleHourAlertMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryHourTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueAlert, info);
                    // Hourly Alert: range 1 to 24, default 1, the same as Supply.
                    ComboScheduleWeeklyAlert.Visible = false;
                    TextScheduleValueAlert.Visible = true;
                    TextScheduleValueAlert.MinValue = 1;
                    TextScheduleValueAlert.Value = 1;
                    TextScheduleValueAlert.MaxValue = 24;
                    LabelScheduleAlert.Text = QUABEREL.Properties.Resources.ScheduleEvery;
                    LabelScheduleAlert.Visible = true;
                }
                else if (text == AppInterval.GetDay())
                {
                    // Daily Alert hides the editor, weekly combo and label.
                    ComboScheduleWeeklyAlert.Visible = false;
                    TextScheduleValueAlert.Visible = false;
                    LabelScheduleAlert.Visible = false;
                }
                else if (text == AppInterval.GetWeek())
                {
                    TextScheduleValueAlert.Visible = false;
                    ComboScheduleWeeklyAlert.Visible = true;
                    LabelScheduleAlert.Text = QUABEREL.Properties.Resources.ScheduleWeek;
                    LabelScheduleAlert.Visible = true;
                }
                else if (text == AppInterval.GetMonth())
                {
                    info.ToolTipText =
                        QUABEREL.Properties.Resources.TipScheduleMonthAlertMsg;
                    info.ToolTipTitle =
                        QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueAlert, info);
                    // Monthly Alert: range 1 to 31, value reset to 1.
                    ComboScheduleWeeklyAlert.Visible = false;
                    TextScheduleValueAlert.Visible = true;
                    TextScheduleValueAlert.MinValue = 1;
                    TextScheduleValueAlert.Value = 1;
                    TextScheduleValueAlert.MaxValue = 31;
                    LabelScheduleAlert.Text = QUABEREL.Properties.Resources.ScheduleMonth;
                    LabelScheduleAlert.Visible = true;
                }
            }
            if (text2 == Quaberel.DataCollectionIntelligence.Functions.Task.Update.ToString())
            {
                text = ((UltraComboEditor)sender).SelectedItem.DataValue
                    .ToString();
                if (text == AppInterval.GetMinute())
                {
                    return;
                }

                if (!(text == AppInterval.GetHour()))
                {
                    // For Update, daily hides all three controls in the same way as the other
                    // tasks.
                    if (text == AppInterval.GetDay())
                    {
                        ComboScheduleWeeklyUpdate.Visible = false;
                        TextScheduleValueUpdate.Visible = false;
                        LabelScheduleUpdate.Visible = false;
                    }
                    else if (text == AppInterval.GetWeek())
                    {
                        TextScheduleValueUpdate.Visible = false;
                        ComboScheduleWeeklyUpdate.Visible = true;
                        LabelScheduleUpdate.Text = QUABEREL.Properties.Resources.ScheduleWeek;
                        LabelScheduleUpdate.Visible = true;
                    }
                    else if (text == AppInterval.GetMonth())
                    {
                        info.ToolTipText =
                            QUABEREL.Properties.Resources.TipScheduleMonthUpdateMsg;
                        info.ToolTipTitle =
                            QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                        ultraToolTipManager1.SetUltraToolTip(
                            TextScheduleValueUpdate,
                            info
                        );
                        ComboScheduleWeeklyUpdate.Visible = false;
                        TextScheduleValueUpdate.Visible = true;
                        TextScheduleValueUpdate.MinValue = 1;
                        TextScheduleValueUpdate.Value = 1;
                        TextScheduleValueUpdate.MaxValue = 31;
                        LabelScheduleUpdate.Text = QUABEREL.Properties.Resources.ScheduleMonth;
                        LabelScheduleUpdate.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the task enable checkboxes and matched by reference against each checkbox
        /// field; a sender matching none changes nothing. Ticking or unticking a box shows or hides
        /// that task's panel; unticking keeps the settings. The first time a task's interval combo
        /// has no selection, a default interval and a first run time are filled in.
        /// </summary>
        private void CheckChanged_CheckboxSchedule(object? sender, EventArgs? e)
        {
            // The cast throws if the sender is not an UltraCheckEditor.
            var check = (UltraCheckEditor)sender;
            if (check == CheckScheduleMeters)
            {

                ultraPanelScheduleMeters.Visible = check.Checked;

                // Defaults are applied only while nothing is selected, so ticking the box again
                // later keeps the user's interval and time.
                if (ComboScheduleIntervalMeters.SelectedIndex == -1)
                {
                    ComboScheduleIntervalMeters.SelectedIndex = 0;
                    // The start time is the current time plus an offset that differs per task:
                    // Meters +10, Supply +20, Parts +30, Alert +40, Update +50 minutes. For
                    // example, a first tick at 09:15 sets Meters to 09:25.
                    TextScheduleTimeMeters.Value = DateTime.Now.AddMinutes(10);
                }
            }

            if (check == CheckScheduleSupply)
            {
                ultraPanelScheduleSupply.Visible = check.Checked;
                if (ComboScheduleIntervalSupply.SelectedIndex == -1)
                {
                    // Supply is the only task here whose default is item index 1; the others
                    // default to index 0.
                    ComboScheduleIntervalSupply.SelectedIndex = 1;
                    TextScheduleTimeSupply.Value = DateTime.Now.AddMinutes(20);
                }
            }

            if (check == CheckScheduleParts)
            {
                ultraPanelScheduleParts.Visible = check.Checked;
                if (ComboScheduleIntervalParts.SelectedIndex == -1)
                {
                    ComboScheduleIntervalParts.SelectedIndex = 0;
                    // Parts starts 30 minutes from now; a first tick at 09:15 gives 09:45.
                    TextScheduleTimeParts.Value = DateTime.Now.AddMinutes(30);
                }
            }

            if (check == CheckScheduleAlert)
            {
                ultraPanelScheduleAlert.Visible = check.Checked;
                if (ComboScheduleIntervalAlert.SelectedIndex == -1)
                {
                    ComboScheduleIntervalAlert.SelectedIndex = 0;
                    // Alert's first run is set 40 minutes ahead.
                    TextScheduleTimeAlert.Value = DateTime.Now.AddMinutes(40);
                }
            }

            if (check == CheckScheduleUpdate)
            {
                ultraPanelScheduleUpdate.Visible = check.Checked;
                if (ComboScheduleIntervalUpdate.SelectedIndex == -1)
                {
                    ComboScheduleIntervalUpdate.SelectedIndex = 0;
                    // Update's first run is set 50 minutes ahead, the largest of the five offsets.
                    TextScheduleTimeUpdate.Value = DateTime.Now.AddMinutes(50);
                }
            }
        }
    }
}
