// Stand-in for the central server: its stored state (customers' PUK codes and agents, each
// agent's configuration, pending operations and last dates, the EULA, the logo and the received
// uploads), kept in one XML data file that a test or a person may edit.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace QuaberelServerStub
{
    public class ServerState
    {
        /// <summary>Sentinel the agent reads as "no configuration saved on the server yet".</summary>
        public const string NeverSaved = "1900-01-01T00:00:00";

        private readonly string file;

        public XDocument Document { get; private set; }

        private ServerState(string file, XDocument document)
        {
            this.file = file;
            Document = document;
        }

        public static ServerState Load(string file)
        {
            ServerState state = new ServerState(file, File.Exists(file) ? XDocument.Load(file) : Default());
            state.Save();
            return state;
        }

        /// <summary>
        /// The state a fresh stand-in starts from: one customer PUK code not yet used by an
        /// agent, an EULA and a logo.
        /// </summary>
        public static XDocument Default()
        {
            return new XDocument(new XElement("ServerState",
                new XElement("ServerVersion", "3.0.0.0"),
                // A non-empty AgentUrl moves the agents to that server name.
                new XElement("AgentUrl", ""),
                new XElement("Eula", new XAttribute("ModifiedOn", "2024-01-01T00:00:00"),
                    Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("End-user licence agreement of the test server."))),
                new XElement("Logo", "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="),
                new XElement("Agents",
                    new XElement("Agent", new XAttribute("PukCode", "PUK-0001"), new XAttribute("CustomerName", "Test Customer"),
                        new XAttribute("AgentId", ""), new XAttribute("Registered", "false"))),
                new XElement("Uploads")));
        }

        public void Save()
        {
            string temp = file + ".tmp";
            Document.Save(temp);
            if (File.Exists(file))
                File.Delete(file);
            File.Move(temp, file);
        }

        public XElement Root => Document.Root;

        public string Value(string name) => Root.Element(name)?.Value ?? string.Empty;

        public XElement AgentByPuk(string pukCode) =>
            Root.Element("Agents").Elements("Agent").FirstOrDefault(a => (string)a.Attribute("PukCode") == pukCode);

        public XElement AgentById(string agentId) =>
            string.IsNullOrEmpty(agentId) ? null :
            Root.Element("Agents").Elements("Agent").FirstOrDefault(a => (string)a.Attribute("AgentId") == agentId);

        /// <summary>The agent's configuration element, created empty (never saved) when missing.</summary>
        public static XElement Configuration(XElement agent)
        {
            XElement configuration = agent.Element("Configuration");
            if (configuration == null)
            {
                configuration = new XElement("Configuration", new XElement("dateLastSave", NeverSaved));
                agent.Add(configuration);
            }
            return configuration;
        }

        public static XElement Child(XElement parent, string name)
        {
            XElement child = parent.Element(name);
            if (child == null)
            {
                child = new XElement(name);
                parent.Add(child);
            }
            return child;
        }
    }
}
