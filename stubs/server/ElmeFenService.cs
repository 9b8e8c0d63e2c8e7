// Stand-in for the central server: the ElmeFen.asmx SOAP service the agents call (check, version,
// registration by PUK code, EULA and logo, configuration, operations, last dates), answered from
// ServerState. Messages follow the agent's contracts: wrapper <Op>/<OpResponse> with an
// <OpResult> member, everything in http://tempuri.org/, members in the contract's order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace QuaberelServerStub
{
    public class ElmeFenService : SoapService
    {
        private static readonly Dictionary<string, string[]> Schema = new Dictionary<string, string[]>
        {
            ["AgentConfiguration"] = new[] { "Username", "Password", "TimeZone", "agentID", "pukCode", "agentName", "agentHostName", "agentIPAddress", "agentVersion", "agentUrl", "dateLastCommunication", "dateLastSave", "communicationStatusBool", "communicationStatusString", "communication", "communicationValue", "scanMethod", "scanCommunity", "scanTimeout", "scanRetries", "connectionNumber", "connectionTimeout", "cardName", "arrayCollection", "arrayCard", "discoveryActivated", "discoveryInterval", "discoveryValue", "discoveryStartTime", "discoveryWeek", "metersActivated", "metersInterval", "metersValue", "metersStartTime", "metersWeek", "supplyActivated", "supplyInterval", "supplyValue", "supplyStartTime", "supplyWeek", "partsActivated", "partsInterval", "partsValue", "partsStartTime", "partsWeek", "alertActivated", "alertInterval", "alertValue", "alertStartTime", "alertWeek", "updateActivated", "updateInterval", "updateValue", "updateStartTime", "updateWeek" },
            ["IPCollection"] = new[] { "ObjectType", "StartIp", "EndIp", "SnmpTimeout", "SnmpRetries", "SnmpVersion", "SnmpCommunity", "SnmpSecurity" },
            ["AgentOperation"] = new[] { "Username", "Password", "TimeZone", "agentID", "pukCode", "arrayOperation", "communicationStatusBool", "communicationStatusString" },
            ["Operation"] = new[] { "IdOperation", "TypeOperation", "Parameter1", "Parameter2", "Parameter3", "Parameter4", "Parameter5", "NewStatut" },
            ["AgentConnexion"] = new[] { "Username", "Password", "TimeZone", "communicationStatus" },
            ["ServerInformation"] = new[] { "Username", "Password", "TimeZone", "communicationStatus", "ServerVersion" },
            ["AgentPukCode"] = new[] { "Username", "Password", "TimeZone", "AgentId", "PukCode", "AgentHostName", "AgentIPAddress", "AgentVersion", "CustomerName", "communicationStatusBool", "communicationStatusString" },
            ["AgentEula"] = new[] { "Username", "Password", "TimeZone", "AgentId", "PukCode", "OnlyDate", "EULAContent", "AgentLogo", "ModifiedOn", "communicationStatusBool" },
            ["AgentLastDate"] = new[] { "Username", "Password", "TimeZone", "agentID", "pukCode", "lastDate", "typeDate", "communicationStatusBool", "communicationStatusString" },
        };

        private static readonly string[] Schedulers = new[] { "discovery", "meters", "supply", "parts", "alert", "update" }
            .SelectMany(p => new[] { p + "Activated", p + "Interval", p + "Value", p + "StartTime", p + "Week" }).ToArray();
        private static readonly string[] Communication = { "communication", "communicationValue" };
        private static readonly string[] Settings = { "scanMethod", "scanCommunity", "scanTimeout", "scanRetries", "connectionNumber", "connectionTimeout", "cardName" };

        public ElmeFenService(ServerState state) : base(state)
        {
        }

        public override XElement Call(string operation, XElement call, XElement header)
        {
            switch (operation)
            {
                case "CheckServerName":
                    {
                        XElement data = Member(call, "AgentConnexion");
                        return Result(operation, "AgentConnexion", new Dictionary<string, object> { ["communicationStatus"] = Bool(HasLogin(data)) });
                    }
                case "GetServerVersion":
                    {
                        XElement data = Member(call, "ServerInformation");
                        return Result(operation, "ServerInformation", new Dictionary<string, object>
                        {
                            ["communicationStatus"] = Bool(HasLogin(data)),
                            ["ServerVersion"] = state.Value("ServerVersion")
                        });
                    }
                case "CheckExistingAgent":
                    {
                        XElement data = Member(call, "AgentPukCode");
                        XElement agent = state.AgentById(Text(data, "AgentId"));
                        bool known = HasLogin(data) && agent != null && (string)agent.Attribute("PukCode") == Text(data, "PukCode")
                            && (bool)agent.Attribute("Registered");
                        return Result(operation, "AgentPukCode", new Dictionary<string, object>
                        {
                            ["communicationStatusBool"] = Bool(known),
                            ["communicationStatusString"] = known ? "OK" : "InvalidAgent"
                        });
                    }
                case "RegisterAgent":
                    return RegisterAgent(operation, Member(call, "AgentPukCode"));
                case "GetEula":
                case "GetLogo":
                    {
                        XElement data = Member(call, "AgentEula");
                        var values = new Dictionary<string, object> { ["communicationStatusBool"] = Bool(HasLogin(data)) };
                        XElement eula = state.Root.Element("Eula");
                        values["ModifiedOn"] = (string)eula.Attribute("ModifiedOn");
                        if (operation == "GetLogo")
                            values["AgentLogo"] = state.Value("Logo");
                        else if (Text(data, "OnlyDate") != "true")
                            values["EULAContent"] = eula.Value;
                        return Result(operation, "AgentEula", values);
                    }
                case "GetConfigDate":
                case "GetConfiguration":
                case "SetConfiguration":
                case "SetCommunication":
                case "SetSchedulers":
                case "SetSettings":
                    return Configuration(operation, Member(call, "AgentConfiguration"));
                case "SetCollections":
                    {
                        XElement data = Member(call, "AgentConfiguration");
                        XElement agent = CheckAgent(data, "agentID", "pukCode", out string error);
                        if (agent == null)
                            throw new InvalidOperationException(error);
                        ServerState.Child(ServerState.Configuration(agent), "arrayCollection").Add(Strip(Member(data, "arrayCollection")).Elements());
                        return Wrap(operation, null);
                    }
                case "GetOperations":
                case "SetOperations":
                    return Operations(operation, Member(call, "AgentOperation"));
                case "SetLastDate":
                    {
                        XElement data = Member(call, "AgentLastDate");
                        XElement agent = CheckAgent(data, "agentID", "pukCode", out string error);
                        if (agent != null)
                        {
                            XElement dates = ServerState.Child(agent, "LastDates");
                            dates.Elements("LastDate").Where(d => (string)d.Attribute("Type") == Text(data, "typeDate")).Remove();
                            dates.Add(new XElement("LastDate", new XAttribute("Type", Text(data, "typeDate")), Text(data, "lastDate")));
                        }
                        return Result(operation, "AgentLastDate", Status(agent != null, error));
                    }
                default:
                    throw new NotSupportedException("Operation " + operation + " is not answered by the server stand-in");
            }
        }

        /// <summary>
        /// A PUK code registers one agent: unknown code "InvalidAgent", a code whose agent is
        /// registered already "Registered". The agent id is made here when the state has none.
        /// </summary>
        private XElement RegisterAgent(string operation, XElement data)
        {
            XElement agent = state.AgentByPuk(Text(data, "PukCode"));
            var values = new Dictionary<string, object>();
            if (!HasLogin(data) || agent == null)
            {
                values = Status(false, "InvalidAgent");
            }
            else if ((bool)agent.Attribute("Registered"))
            {
                values = Status(false, "Registered");
            }
            else
            {
                if (string.IsNullOrEmpty((string)agent.Attribute("AgentId")))
                    agent.SetAttributeValue("AgentId", Guid.NewGuid().ToString());
                agent.SetAttributeValue("Registered", "true");
                agent.SetAttributeValue("HostName", Text(data, "AgentHostName"));
                agent.SetAttributeValue("IPAddress", Text(data, "AgentIPAddress"));
                agent.SetAttributeValue("Version", Text(data, "AgentVersion"));
                values = Status(true, "OK");
                values["AgentId"] = (string)agent.Attribute("AgentId");
                values["PukCode"] = (string)agent.Attribute("PukCode");
                values["CustomerName"] = (string)agent.Attribute("CustomerName");
            }
            return Result(operation, "AgentPukCode", values);
        }

        /// <summary>
        /// Get* return the stored configuration; Set* store the members that call carries (with
        /// the agent's dateLastSave) and return the whole configuration.
        /// </summary>
        private XElement Configuration(string operation, XElement data)
        {
            XElement agent = CheckAgent(data, "agentID", "pukCode", out string error);
            if (agent == null)
            {
                var failed = Status(false, error);
                failed["dateLastSave"] = ServerState.NeverSaved;
                return Result(operation, "AgentConfiguration", failed);
            }

            XElement configuration = ServerState.Configuration(agent);
            IEnumerable<string> stored = Enumerable.Empty<string>();
            switch (operation)
            {
                case "GetConfiguration":
                    agent.SetAttributeValue("HostName", Text(data, "agentHostName"));
                    agent.SetAttributeValue("IPAddress", Text(data, "agentIPAddress"));
                    agent.SetAttributeValue("Version", Text(data, "agentVersion"));
                    agent.SetAttributeValue("LastCommunication", Text(data, "dateLastCommunication"));
                    break;
                case "SetConfiguration":
                    stored = Communication.Concat(Settings).Concat(Schedulers).Concat(new[] { "arrayCollection", "arrayCard" });
                    break;
                case "SetCommunication":
                    stored = new[] { "communication" };
                    break;
                case "SetSchedulers":
                    stored = Schedulers;
                    break;
                case "SetSettings":
                    stored = Settings.Concat(new[] { "arrayCollection" });
                    break;
            }
            if (operation.StartsWith("Set"))
                stored = stored.Concat(new[] { "dateLastSave" });
            foreach (string name in stored)
            {
                XElement value = Member(data, name);
                configuration.Elements(name).Remove();
                configuration.Add(value == null ? new XElement(name) : Strip(value));
            }

            var values = Status(true, "OK");
            foreach (XElement element in configuration.Elements())
                values[element.Name.LocalName] = element.HasElements ? (object)element.Elements() : element.Value;
            values["agentID"] = (string)agent.Attribute("AgentId");
            values["pukCode"] = (string)agent.Attribute("PukCode");
            values["agentName"] = (string)agent.Attribute("CustomerName");
            values["agentHostName"] = (string)agent.Attribute("HostName") ?? string.Empty;
            values["agentIPAddress"] = (string)agent.Attribute("IPAddress") ?? string.Empty;
            values["agentVersion"] = (string)agent.Attribute("Version") ?? string.Empty;
            values["agentUrl"] = state.Value("AgentUrl");
            if (!values.ContainsKey("arrayCollection") || values["arrayCollection"] is string)
                values["arrayCollection"] = Enumerable.Empty<XElement>();
            if (!values.ContainsKey("arrayCard") || values["arrayCard"] is string)
                values["arrayCard"] = Enumerable.Empty<XElement>();
            return Result(operation, "AgentConfiguration", values);
        }

        /// <summary>
        /// GetOperations hands out the operations still pending (NewStatut 0); SetOperations
        /// records the status the agent reports for each id (1 picked up, 2 started, 3 finished).
        /// </summary>
        private XElement Operations(string operation, XElement data)
        {
            XElement agent = CheckAgent(data, "agentID", "pukCode", out string error);
            var values = Status(agent != null, error);
            values["arrayOperation"] = Enumerable.Empty<XElement>();
            if (agent != null)
            {
                XElement operations = ServerState.Child(agent, "Operations");
                if (operation == "GetOperations")
                {
                    values["arrayOperation"] = operations.Elements("Operation").Where(o => (string)o.Element("NewStatut") == "0").ToList();
                }
                else
                {
                    foreach (XElement sent in Member(data, "arrayOperation")?.Elements() ?? Enumerable.Empty<XElement>())
                    {
                        XElement known = operations.Elements("Operation").FirstOrDefault(o => (string)o.Element("IdOperation") == Text(sent, "IdOperation"));
                        if (known != null)
                            ServerState.Child(known, "NewStatut").Value = Text(sent, "NewStatut");
                    }
                }
            }
            return Result(operation, "AgentOperation", values);
        }

        /// <summary>
        /// The agent named by the call, or null with the status string the agent maps to its
        /// messages: "Empty", "InvalidAgent" (unknown id or wrong PUK code), "NotRegistered".
        /// </summary>
        private XElement CheckAgent(XElement data, string idName, string pukName, out string error)
        {
            error = "OK";
            string id = Text(data, idName);
            string puk = Text(data, pukName);
            if (!HasLogin(data))
            {
                error = "InvalidLogin";
                return null;
            }
            if (id == string.Empty || puk == string.Empty)
            {
                error = "Empty";
                return null;
            }
            XElement agent = state.AgentById(id);
            if (agent == null || (string)agent.Attribute("PukCode") != puk)
            {
                error = "InvalidAgent";
                return null;
            }
            if (!(bool)agent.Attribute("Registered"))
            {
                error = "NotRegistered";
                return null;
            }
            return agent;
        }

        /// <summary>The agent always sends its encrypted login and password.</summary>
        private static bool HasLogin(XElement data)
        {
            return Text(data, "Username") != string.Empty && Text(data, "Password") != string.Empty;
        }

        private static Dictionary<string, object> Status(bool ok, string text)
        {
            return new Dictionary<string, object> { ["communicationStatusBool"] = Bool(ok), ["communicationStatusString"] = ok ? "OK" : text };
        }

        private static string Bool(bool value) => value ? "true" : "false";

        /// <summary>
        /// Builds &lt;OpResponse&gt;&lt;OpResult&gt; with the given members in the contract's order; a
        /// member is text or a list of stored child elements.
        /// </summary>
        private static XElement Result(string operation, string type, Dictionary<string, object> values)
        {
            XElement result = new XElement(StubServer.Tns + (operation + "Result"));
            foreach (string name in Schema[type])
            {
                if (!values.TryGetValue(name, out object value))
                    continue;
                if (value is IEnumerable<XElement> children)
                    result.Add(new XElement(StubServer.Tns + name, children.Select(Qualify)));
                else
                    result.Add(new XElement(StubServer.Tns + name, value));
            }
            return Wrap(operation, result);
        }

        /// <summary>Stored copy of a received element, without namespaces.</summary>
        private static XElement Strip(XElement element)
        {
            if (element == null)
                return new XElement("empty");
            return new XElement(element.Name.LocalName,
                element.HasElements ? (object)element.Elements().Select(Strip) : element.Value);
        }

        /// <summary>A stored element as sent back, in http://tempuri.org/.</summary>
        private static XElement Qualify(XElement element)
        {
            IEnumerable<XElement> children = element.Elements();
            if (Schema.TryGetValue(element.Name.LocalName, out string[] order))
                children = children.OrderBy(child => Array.IndexOf(order, child.Name.LocalName));
            return new XElement(StubServer.Tns + element.Name.LocalName,
                element.HasElements ? (object)children.Select(Qualify).ToList() : element.Value);
        }
    }
}
