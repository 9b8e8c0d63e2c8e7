/*
 * Bridges remote calls to ElmeFen. Each operation reads this assembly's version, opens a trace in
 * a Traces folder beside the assembly and logs its arguments. It then wraps protocol and address
 * in an ActiveServer, makes one ElmeFen call and turns what that ElmeFen instance holds afterwards
 * into a plain result: a bool, a date string, a byte array or JSON built from the Remoteable
 * Channel types. SetConfiguration goes the other way: it parses that JSON back into ElmeFen fields
 * before pushing them. Exceptions from the ElmeFen call are logged and swallowed in five of the
 * six operations, so callers get defaults or result codes instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL;
using QUABEREL.Communication;
using QUABEREL.ElmeFen;
using Newtonsoft.Json;
using Remoteable;

namespace IPCChannelRemoting
{
    /// <summary>
    /// Entry point for the calls the agent makes to the fleet server. Each method opens its own
    /// trace, builds a fresh ElmeFen and server description, and stops the trace before
    /// returning, so calls share no state.
    /// </summary>
    public class MyRemoteObject : ISharedAssemblyInterface
    {
        #region Constructor
        public MyRemoteObject()
        {
        }
        #endregion

        #region CheckServerName
        /// <summary>
        /// Returns true only when ElmeFen.CheckServerName accepts the protocol and
        /// address. Unlike the other methods, an exception from that call is not caught here and
        /// reaches the caller with the trace left open.
        /// </summary>
        public bool CheckServerName(string protocol, string url)
        {
            bool returnValue;
            string version = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();
            // Trimming the trailing backslash keeps the join below single-slashed.
            // "C:\App\bin\x.dll" gives "C:\App\bin" and then "C:\App\bin\Traces", and an assembly
            // at a drive root gives "C:" and then "C:\Traces" instead of "C:\\Traces".
            string pathTrace = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
            string path = pathTrace + @"\Traces";

            AppTrace appTrace = new AppTrace();
            // Every method opens the same "QUABERELRemoting" trace, so output from all calls is
            // written under one name.
            appTrace.StartTrace(path, "QUABERELRemoting", 0, false);
            appTrace.Write(TypeTrace.Information, "Trace started ==================================");
            appTrace.Write(TypeTrace.Information, "Version Remote Object: " + version);
            appTrace.Write(TypeTrace.Information, "CheckServerName [" + protocol + "] [" + url + "]");

            ElmeFen elmeFen = new ElmeFen(appTrace);
            ActiveServer server = new ActiveServer();
            server.ServerProtocol = protocol;
            server.ServerName = url;

            // Both branches write the closing marker and stop the trace before returning. Only the
            // level and text differ, so a refused name appears as a Warning entry in the trace.
            if (elmeFen.CheckServerName(server) == false)
            {
                appTrace.Write(TypeTrace.Warning, "Check server name: false");
                appTrace.Write(TypeTrace.Information, "Trace Ended ==================================");
                appTrace.StopTrace();
                returnValue = false;
            }
            else
            {
                appTrace.Write(TypeTrace.Information, "Check server name: true");
                appTrace.Write(TypeTrace.Information, "Trace Ended ==================================");
                appTrace.StopTrace();
                returnValue = true;
            }
            return returnValue;
        }
        #endregion

        #region GetEulaDate
        public string GetEulaDate(string protocol, string url)
        {
            // Preset to a fixed sentinel timestamp in the same pattern as a real result. It is
            // what the caller receives whenever GetEula or the read of ModifiedOn throws, never
            // null.
            string returnValue = new DateTime(1900, 1, 1, 0, 0, 0).ToString("yyyy-MM-ddTHH:mm:ss");
            string version = Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build + "."
                             + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision;
            string pathTrace = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
            string path = pathTrace + @"\Traces";

            AppTrace appTrace = new AppTrace();
            appTrace.StartTrace(path, "QUABERELRemoting", 0, false);
            appTrace.Write(TypeTrace.Information, "Trace started ==================================");
            appTrace.Write(TypeTrace.Information, "Version Remote Object: " + version);
            appTrace.Write(TypeTrace.Information, "GetEulaDate [" + protocol + "] [" + url + "]");

            ElmeFen elmeFen = new ElmeFen(appTrace);
            ActiveServer server = new ActiveServer();
            server.ServerProtocol = protocol;
            server.ServerName = url;
            try
            {
                // The date is read back from this ElmeFen instance after GetEula returns.
                // GetEulaContent calls the same method with false and reads EULAContent instead.
                elmeFen.GetEula(server, true);
                // The pattern gives year-month-day, a literal T, then 24-hour time with no
                // fraction or offset. The ':' characters are the current culture's time separator.
                returnValue = elmeFen.ModifiedOn.ToString("yyyy-MM-ddTHH:mm:ss");
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the sentinel set at the top is
                // returned.
                appTrace.Write(TypeTrace.Exception, "GetEulaDate error: " + ex.Message);
            }

            appTrace.Write(TypeTrace.Information, "Trace Ended ==================================");
            appTrace.StopTrace();
            return returnValue;
        }
        #endregion

        #region GetEulaContent
        public byte[] GetEulaContent(string protocol, string url)
        {
            // Null is the failure result: it stays null if GetEula throws. EULAContent is passed
            // on as read, so an empty array or null from ElmeFen also reaches the caller
            // unchanged.
            byte[] returnValue = null;
            string version = Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build + "."
                             + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision;
            string pathTrace = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
            string path = pathTrace + @"\Traces";

            AppTrace appTrace = new AppTrace();
            appTrace.StartTrace(path, "QUABERELRemoting", 0, false);
            appTrace.Write(TypeTrace.Information, "Trace started ==================================");
            appTrace.Write(TypeTrace.Information, "Version Remote Object: " + version);
            appTrace.Write(TypeTrace.Information, "GetEulaContent [" + protocol + "] [" + url + "]");

            ElmeFen elmeFen = new ElmeFen(appTrace);
            ActiveServer server = new ActiveServer();
            server.ServerProtocol = protocol;
            server.ServerName = url;
            try
            {
                elmeFen.GetEula(server, false);
                returnValue = elmeFen.EULAContent;
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.Exception, "GetEulaContent error: " + ex.Message);
            }

            appTrace.Write(TypeTrace.Information, "Trace Ended ==================================");
            appTrace.StopTrace();
            return returnValue;
        }
        #endregion

        #region RegisterAgent
        public string RegisterAgent(string protocol, string url, string pukCode)
        {
            // Starts with agentRegister at -1 from the constructor. Every path below overwrites
            // it, including an exception while reading agentID or customerName, so -1 never
            // reaches the caller.
            ChannelAgent resultAgent = new ChannelAgent();
            string version = Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build + "."
                             + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision;
            string pathTrace = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
            string path = pathTrace + @"\Traces";

            AppTrace appTrace = new AppTrace();
            appTrace.StartTrace(path, "QUABERELRemoting", 0, false);
            appTrace.Write(TypeTrace.Information, "Trace started ==================================");
            appTrace.Write(TypeTrace.Information, "Version Remote Object: " + version);
            // The PUK code is written as *** so it never lands in the trace file. The real value
            // is still passed to ElmeFen.
            appTrace.Write(TypeTrace.Information, "RegisterAgent [" + protocol + "] [" + url + "] [***]");

            ElmeFen elmeFen = new ElmeFen(appTrace);
            ActiveServer server = new ActiveServer();
            server.ServerProtocol = protocol;
            server.ServerName = url;
            try
            {
                elmeFen.RegisterAgent(server, pukCode);
                // isRegistered is consulted only when RegisterAgent returns normally. When it is
                // false the code is 1 and agentId and agentName keep their empty defaults.
                if (elmeFen.isRegistered)
                {
                    resultAgent.agentId = elmeFen.agentID;
                    resultAgent.agentName = elmeFen.customerName;
                    resultAgent.agentRegister = 0; //0-OK 1-Error 2-Connect 3-InvalidPuk 4-AlreadyRegistered 5-Internal
                }
                else
                {
                    resultAgent.agentRegister = 1;
                }
            }
            catch (Exception e)
            {
                // Code 5 is the fallback for any exception. The checks below overwrite it only
                // when remoteMessageError exactly equals one of three texts, so a value such as
                // "connecterror" or null leaves 5.
                resultAgent.agentRegister = 5;
                if (elmeFen.remoteMessageError == "ConnectError")
                    resultAgent.agentRegister = 2;
                if (elmeFen.remoteMessageError == "InvalidPukCode")
                    resultAgent.agentRegister = 3;
                if (elmeFen.remoteMessageError == "AlreadyRegistered")
                    resultAgent.agentRegister = 4;
                appTrace.Write(TypeTrace.Error, "RegisterAgent error: " + e.Message);
            }

            // Public fields serialize by name, so a rejected PUK returns
            // {"agentRegister":3,"agentId":"","agentName":""}.
            string result = JsonConvert.SerializeObject(resultAgent);
            appTrace.Write(TypeTrace.Information, "Result: " + result);
            appTrace.Write(TypeTrace.Information, "Trace Ended ==================================");
            appTrace.StopTrace();
            return result;
        }
        #endregion

        #region GetConfiguration
        public string GetConfiguration(string protocol, string url, string agentId, string pukCode)
        {
            ChannelConfiguration resultConfiguration = new ChannelConfiguration();
            string version = Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build + "."
                             + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision;
            string pathTrace = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
            string path = pathTrace + @"\Traces";

            AppTrace appTrace = new AppTrace();
            appTrace.StartTrace(path, "QUABERELRemoting", 0, false);
            appTrace.Write(TypeTrace.Information, "Trace started ==================================");
            appTrace.Write(TypeTrace.Information, "Version Remote Object: " + version);
            // agentId is logged in clear but the PUK is masked, as in RegisterAgent.
            appTrace.Write(TypeTrace.Information, "GetConfiguration [" + protocol + "] [" + url + "] [" + agentId + "] [***]");

            ElmeFen elmeFen = new ElmeFen(appTrace);
            ActiveServer server = new ActiveServer();
            server.ServerProtocol = protocol;
            server.ServerName = url;
            try
            {
                // If this call throws, nothing below is copied and the JSON carries
                // ChannelConfiguration defaults: agentID null, isRegistered false, empty lists. If
                // a later copy throws, the fields set before it stay in the result.
                elmeFen.GetConfiguration(server, agentId, pukCode);
                // agentID and pukCode echo the caller's arguments rather than values read from
                // ElmeFen. agentHostName is the name of the machine running this object.
                resultConfiguration.agentID = agentId;
                resultConfiguration.pukCode = pukCode;
                resultConfiguration.agentHostName = Environment.MachineName;
                resultConfiguration.isRegistered = elmeFen.isRegistered;
                resultConfiguration.dateLastSave = elmeFen.dateLastSave;
                resultConfiguration.communication = elmeFen.communication;
                resultConfiguration.scanMethod = elmeFen.scanMethod;
                resultConfiguration.scanCommunity = elmeFen.scanCommunity;
                resultConfiguration.scanTimeout = elmeFen.scanTimeout;
                resultConfiguration.scanRetries = elmeFen.scanRetries;
                resultConfiguration.connectionNumber = elmeFen.connectionNumber;
                // connectionTimeout is fixed at 250 whatever ElmeFen holds. SetConfiguration
                // forces the same value on the way back.
                resultConfiguration.connectionTimeout = 250;
                resultConfiguration.cardName = elmeFen.cardName;
                resultConfiguration.communicationValue = elmeFen.communicationValue;
                resultConfiguration.discoveryActivated = elmeFen.discoveryActivated;
                resultConfiguration.discoveryInterval = elmeFen.discoveryInterval;
                resultConfiguration.discoveryValue = elmeFen.discoveryValue;
                resultConfiguration.discoveryStartTime = elmeFen.discoveryStartTime;
                resultConfiguration.discoveryWeek = elmeFen.discoveryWeek;
                resultConfiguration.metersActivated = elmeFen.metersActivated;
                resultConfiguration.metersInterval = elmeFen.metersInterval;
                resultConfiguration.metersValue = elmeFen.metersValue;
                resultConfiguration.metersStartTime = elmeFen.metersStartTime;
                resultConfiguration.metersWeek = elmeFen.metersWeek;
                resultConfiguration.supplyActivated = elmeFen.supplyActivated;
                resultConfiguration.supplyInterval = elmeFen.supplyInterval;
                resultConfiguration.supplyValue = elmeFen.supplyValue;
                resultConfiguration.supplyStartTime = elmeFen.supplyStartTime;
                resultConfiguration.supplyWeek = elmeFen.supplyWeek;
                resultConfiguration.partsActivated = elmeFen.partsActivated;
                resultConfiguration.partsInterval = elmeFen.partsInterval;
                resultConfiguration.partsValue = elmeFen.partsValue;
                resultConfiguration.partsStartTime = elmeFen.partsStartTime;
                resultConfiguration.partsWeek = elmeFen.partsWeek;
                resultConfiguration.alertActivated = elmeFen.alertActivated;
                resultConfiguration.alertInterval = elmeFen.alertInterval;
                resultConfiguration.alertValue = elmeFen.alertValue;
                resultConfiguration.alertStartTime = elmeFen.alertStartTime;
                resultConfiguration.alertWeek = elmeFen.alertWeek;
                resultConfiguration.updateActivated = elmeFen.updateActivated;
                resultConfiguration.updateInterval = elmeFen.updateInterval;
                resultConfiguration.updateValue = elmeFen.updateValue;
                resultConfiguration.updateStartTime = elmeFen.updateStartTime;
                resultConfiguration.updateWeek = elmeFen.updateWeek;
                resultConfiguration.TimeZone = SeltaVo.GetTimeZone();
                // All three collections are replaced with fresh empty instances. arrayCard and
                // agentCollector therefore always return empty from this method, and only
                // arrayCollection is refilled below.
                resultConfiguration.arrayCollection = new List<ChannelCollection>();
                resultConfiguration.agentCollector = new ChannelConnector();
                resultConfiguration.arrayCard = new List<string>();

                // A null list from ElmeFen leaves arrayCollection empty instead of throwing. Each
                // entry is copied member by member into the transport type.
                if (elmeFen.arrayCollection != null)
                {
                    foreach (var item in elmeFen.arrayCollection)
                    {
                        resultConfiguration.arrayCollection.Add(new ChannelCollection()
                        {
                            ObjectType = item.ObjectType,
                            StartIp = item.StartIp,
                            EndIp = item.EndIp,
                            SnmpCommunity = item.SnmpCommunity,
                            SnmpRetries = item.SnmpRetries,
                            SnmpTimeout = item.SnmpTimeout,
                            SnmpVersion = item.SnmpVersion,
                            SnmpSecurity = item.SnmpSecurity
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.Error, "GetConfiguration error: " + ex.Message);
            }

            string result = JsonConvert.SerializeObject(resultConfiguration);
            // Replace would throw on a null or empty pattern, hence the guard. With pukCode "1234"
            // the trace shows "pukCode":"***", and any other "1234" in the JSON, for example
            // inside an IP address, is masked too.
            appTrace.Write(TypeTrace.Information, "Result: " + (string.IsNullOrEmpty(pukCode) ? result : result.Replace(pukCode, "***")));
            appTrace.Write(TypeTrace.Information, "Trace Ended ==================================");
            appTrace.StopTrace();
            // The caller receives the unmasked JSON, PUK included.
            return result;
        }
        #endregion

        #region SetConfiguration
        public void SetConfiguration(string protocol, string url, string agentId, string pukCode, string agentConfiguration)
        {
            ChannelConfiguration resultConfiguration = new ChannelConfiguration();
            string version = Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build + "."
                             + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision;
            string pathTrace = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
            string path = pathTrace + @"\Traces";

            AppTrace appTrace = new AppTrace();
            appTrace.StartTrace(path, "QUABERELRemoting", 0, false);
            appTrace.Write(TypeTrace.Information, "Trace started ==================================");
            appTrace.Write(TypeTrace.Information, "Version Remote Object: " + version);
            appTrace.Write(TypeTrace.Information, "SetConfiguration [" + protocol + "] [" + url + "] [" + agentId + "] [***]");

            ElmeFen elmeFen = new ElmeFen(appTrace);
            ActiveServer server = new ActiveServer();
            server.ServerProtocol = protocol;
            server.ServerName = url;

            //Get structure from string
            try
            {
                // Invalid JSON, a null argument, or text that parses to null (an empty string or
                // the literal null) all end in a fresh ChannelConfiguration whose agentID is null.
                resultConfiguration =
                    JsonConvert.DeserializeObject<ChannelConfiguration>(agentConfiguration) ?? new ChannelConfiguration();
            }
            catch
            {
                resultConfiguration = new ChannelConfiguration();
            }

            //Check if the id is the same
            if (agentId != resultConfiguration.agentID)
            {
                appTrace.Write(TypeTrace.Error, "Incompatible agent ID");
                appTrace.Write(TypeTrace.Information, "Trace Ended ==================================");
                appTrace.StopTrace();
                return;
            }

            //Set configuration
            try
            {
                // agentID and pukCode come from the arguments. The pukCode inside the JSON is
                // never read.
                elmeFen.agentID = agentId;
                elmeFen.pukCode = pukCode;
                elmeFen.dateLastSave = resultConfiguration.dateLastSave;
                elmeFen.communication = resultConfiguration.communication;
                elmeFen.scanMethod = resultConfiguration.scanMethod;
                elmeFen.scanCommunity = resultConfiguration.scanCommunity;
                elmeFen.scanTimeout = resultConfiguration.scanTimeout;
                elmeFen.scanRetries = resultConfiguration.scanRetries;
                elmeFen.connectionNumber = resultConfiguration.connectionNumber;
                // Fixed at 250, matching the value GetConfiguration reports, whatever the JSON
                // says.
                elmeFen.connectionTimeout = 250;
                elmeFen.cardName = resultConfiguration.cardName;
                elmeFen.communicationValue = resultConfiguration.communicationValue;
                elmeFen.discoveryActivated = resultConfiguration.discoveryActivated;
                elmeFen.discoveryInterval = resultConfiguration.discoveryInterval;
                elmeFen.discoveryValue = resultConfiguration.discoveryValue;
                elmeFen.discoveryStartTime = resultConfiguration.discoveryStartTime;
                elmeFen.discoveryWeek = resultConfiguration.discoveryWeek;
                elmeFen.metersActivated = resultConfiguration.metersActivated;
                elmeFen.metersInterval = resultConfiguration.metersInterval;
                elmeFen.metersValue = resultConfiguration.metersValue;
                elmeFen.metersStartTime = resultConfiguration.metersStartTime;
                elmeFen.metersWeek = resultConfiguration.metersWeek;
                elmeFen.supplyActivated = resultConfiguration.supplyActivated;
                elmeFen.supplyInterval = resultConfiguration.supplyInterval;
                elmeFen.supplyValue = resultConfiguration.supplyValue;
                elmeFen.supplyStartTime = resultConfiguration.supplyStartTime;
                elmeFen.supplyWeek = resultConfiguration.supplyWeek;
                elmeFen.partsActivated = resultConfiguration.partsActivated;
                elmeFen.partsInterval = resultConfiguration.partsInterval;
                elmeFen.partsValue = resultConfiguration.partsValue;
                elmeFen.partsStartTime = resultConfiguration.partsStartTime;
                elmeFen.partsWeek = resultConfiguration.partsWeek;
                elmeFen.alertActivated = resultConfiguration.alertActivated;
                elmeFen.alertInterval = resultConfiguration.alertInterval;
                elmeFen.alertValue = resultConfiguration.alertValue;
                elmeFen.alertStartTime = resultConfiguration.alertStartTime;
                elmeFen.alertWeek = resultConfiguration.alertWeek;
                elmeFen.updateActivated = resultConfiguration.updateActivated;
                elmeFen.updateInterval = resultConfiguration.updateInterval;
                elmeFen.updateValue = resultConfiguration.updateValue;
                elmeFen.updateStartTime = resultConfiguration.updateStartTime;
                elmeFen.updateWeek = resultConfiguration.updateWeek;
                // ElmeFen receives the deserialized list itself, not a copy. It is null if the
                // JSON sets arrayCard to null.
                elmeFen.arrayCard = resultConfiguration.arrayCard;
                // arrayCollection is always rebuilt, so a missing or null list in the JSON leaves
                // an empty list here rather than null.
                elmeFen.arrayCollection = new List<IPCollection>();

                if (resultConfiguration.arrayCollection != null)
                {
                    foreach (var item in resultConfiguration.arrayCollection)
                    {
                        elmeFen.arrayCollection.Add(new QUABEREL.Config.IPCollection()
                        {
                            ObjectType = item.ObjectType,
                            StartIp = item.StartIp,
                            EndIp = item.EndIp,
                            SnmpCommunity = item.SnmpCommunity,
                            SnmpRetries = item.SnmpRetries,
                            SnmpTimeout = item.SnmpTimeout,
                            SnmpVersion = item.SnmpVersion,
                            SnmpSecurity = item.SnmpSecurity
                        });
                    }
                }
                // Runs only after every field is copied. An exception during copying skips this
                // call and is only logged, and since the method is void the caller gets no sign of
                // success or failure.
                elmeFen.SetConfiguration(server, agentId, pukCode);
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.Error, "SetConfiguration error: " + ex.Message);
            }
            appTrace.Write(TypeTrace.Information, "Trace Ended ==================================");
            appTrace.StopTrace();
        }
        #endregion
    }
}
