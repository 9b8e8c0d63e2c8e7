/*
 * Reads and writes agent settings kept in QUABERELAgent.config.xml beside the executable. The
 * constructor starts a trace log and, when asked, creates a Config backup folder. If the config
 * file is missing, it restores it from that folder or creates an empty one, then loads the file.
 * Getters find a node by XPath relative to the root element and return the caller's default when
 * the node is missing or its text will not convert. Setters change the node or create its path in
 * memory only, so Save must be called to write the file, and Save reloads it afterwards. Dispose
 * stops the trace log.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Reflection;
using Quaberel.DataCollectionIntelligence.Functions;

namespace QUABEREL.Repair.Config
{
    public class GaldeRex
    {
        /// <summary>
        /// The root element of the loaded file. All lookups start here, and Reload replaces it.
        /// </summary>
        private XmlElement xmlMainElement;
        private string sConfigFile = "QUABERELAgent.config.xml";
        private string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        /// <summary>
        /// Log files go to a Traces folder under the executable's directory.
        /// </summary>
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
        private string sLogFileName = string.Empty;
        private string sPathConfig = string.Empty;
        private string sXmlConfigFileName = string.Empty;
        private XmlDocument xmlConfig = null;
        private string sLocalKey = "<LOCAL_KEY_PLACEHOLDER>";
        private bool bMustBackupFile = false;
        private string versionProgramm = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();
        AppTrace appTrace = new AppTrace();

        #region Constructor
        /// <summary>
        /// The trace starts first, so that folder creation and any restore below are logged.
        /// </summary>
        public GaldeRex(bool mustBackupFile, string logFilename)
        {
            //Start log
            sLogFileName = logFilename;
            appTrace.StartTrace(sPathLogFiles, sLogFileName, 0, false);
            appTrace.Write(TypeTrace.Information, "Version QUABEREL Config: " + versionProgramm);
            //Verification that the backup flag for the config file is setted
            //and create the backup directory if it does not exist
            bMustBackupFile = mustBackupFile;
            // The backup folder is created only when mustBackupFile is true, but
            // RestaureConfiguration looks for a backup here either way.
            sPathConfig = sAbsolutePath + "\\Config";
            if (bMustBackupFile)
            {
                if (!Directory.Exists(sPathConfig))
                {
                    appTrace.Write(TypeTrace.Information, "Create folder: " + sPathConfig);
                    Directory.CreateDirectory(sPathConfig);
                }
            }

            //Verification if the config file is present otherwise restore it
            sXmlConfigFileName = sAbsolutePath + "\\" + sConfigFile;

            // The restore runs before the load. If the restore's copy fails, the error is logged,
            // the file is still missing, and the Load below throws.
            if (!File.Exists(sXmlConfigFileName))
            {
                appTrace.Write(TypeTrace.InformationAndWrite, "Config file does not exist");
                RestaureConfiguration();
            }
            xmlConfig = new XmlDocument();
            xmlConfig.Load(sXmlConfigFileName);
            xmlMainElement = xmlConfig.DocumentElement;
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            appTrace.StopTrace();
        }

        #endregion

        #region Restaure

        /// <summary>
        /// If the Config folder has a backup, it replaces the live file. Otherwise a new file is
        /// written with only an XML declaration and an empty "configuration" root. When a backup
        /// exists but copying it fails, no new file is created.
        /// </summary>
        public void RestaureConfiguration()
        {
            //Test if config file exist in config folder
            if (File.Exists(sPathConfig + "\\" + sConfigFile))
            {
                try
                {
                    //Delete config file if exists
                    if (File.Exists(sXmlConfigFileName)) File.Delete(sXmlConfigFileName);

                    appTrace.Write(TypeTrace.InformationAndWrite, "Restore backup config file");

                    //Copy config file from config folder
                    File.Copy(sPathConfig + "\\" + sConfigFile, sXmlConfigFileName, true);
                }
                catch (Exception e)
                {
                    appTrace.Write(TypeTrace.Error, "Error while restoring config file: " + e.Message);
                }
            }
            else
            {
                appTrace.Write(TypeTrace.Information, "Create new config file");
                XmlDocument xmldoc = new XmlDocument();
                XmlProcessingInstruction xmlPi = xmldoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                // The new document has no children yet, so the reference node is null.
                // InsertBefore with a null reference appends, which makes the declaration the
                // first node.
                xmldoc.InsertBefore(xmlPi, xmlPi.ChildNodes.Item(0));
                XmlElement root = xmldoc.CreateElement("configuration");
                xmldoc.AppendChild(root);
                // The saved file holds the declaration and an empty configuration element. That is
                // enough for the constructor's Load to succeed and give a root element.
                xmldoc.Save(sXmlConfigFileName);
            }
        }

        #endregion

        #region Get/Set Functions

        /// <summary>
        /// Returns the whole document indented, or an empty string when nothing was loaded.
        /// </summary>
        public string GetXmlString()
        {
            string tmpString = string.Empty;

            if (xmlConfig != null)
            {
                //in IndentXMLString function we return and indented string
                //to display a correct string format 
                return IndentXMLString(xmlConfig.InnerXml);
            }
            else return "";
        }

        /// <summary>
        /// Parses the text again and writes it with indented formatting into a memory stream. It
        /// then rewinds the stream and reads it back as a string. Any parse or write error gives an
        /// empty string instead of an exception.
        /// </summary>
        private string IndentXMLString(string xmlString)
        {
            string outXmlString = string.Empty;
            MemoryStream ms = new MemoryStream();
            // Create a XMLTextWriter that will send its output to a memory stream (file)
            XmlTextWriter xtw = new XmlTextWriter(ms, Encoding.Unicode);
            XmlDocument doc = new XmlDocument();
            try
            {
                // Load the XmlDocument with the XML.
                doc.LoadXml(xmlString);
                // Set the formatting property of the XmlTextWriter to indented
                // the text writer is where the indenting will be performed
                xtw.Formatting = Formatting.Indented;
                // write dom xml to the xmltextwriter
                doc.WriteContentTo(xtw);
                // Flush the contents of the text writer
                // to the memory stream, which is simply a memory file
                xtw.Flush();
                // set to start of the memory stream (file)
                ms.Seek(0, SeekOrigin.Begin);
                // create a reader to read the contents of
                // the memory stream (file)
                StreamReader sr = new StreamReader(ms);
                // return the formatted string to caller
                return sr.ReadToEnd();
            }
            catch (Exception ex)
            {
                //Handle Exception Code
                string strEx = ex.Message;
                return string.Empty;
            }
        }

        public string GetConfigFileName()
        {
            return sConfigFile;
        }

        /// <summary>
        /// Reloads after saving, so xmlMainElement points at the root that was just written.
        /// </summary>
        public void Save()
        {
            xmlConfig.Save(sXmlConfigFileName);
            Reload();
        }

        /// <summary>
        /// Reloading from disk drops any set calls that have not been saved.
        /// </summary>
        public void Reload()
        {
            xmlConfig.Load(sXmlConfigFileName);
            xmlMainElement = xmlConfig.DocumentElement;
        }

        /// <summary>
        /// Paths are relative to the root, for example "Agent/Server". A missing node returns the
        /// default, an existing empty node returns an empty string, and an invalid XPath is caught
        /// and also returns the default.
        /// </summary>
        public string GetStringValue(string sNodeName, string sDefaultValue)
        {
            string retVal = sDefaultValue;
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    retVal = xmlMainElement.SelectSingleNode(sNodeName).InnerText;
                }
            }
            catch { retVal = sDefaultValue; }

            return retVal;
        }

        /// <summary>
        /// Text that is not a number, such as "abc", or that is out of range, such as "3000000000",
        /// returns the default.
        /// </summary>
        public int GetIntValue(string sNodeName, int iDefaultValue)
        {
            int retVal = iDefaultValue;
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    retVal = Convert.ToInt32(xmlMainElement.SelectSingleNode(sNodeName).InnerText);
                }
            }
            catch { retVal = iDefaultValue; }

            return retVal;
        }

        /// <summary>
        /// Works the same way as GetIntValue, but with a 64-bit range.
        /// </summary>
        public long GetInt64Value(string sNodeName, long iDefaultValue)
        {
            long retVal = iDefaultValue;
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    retVal = Convert.ToInt64(xmlMainElement.SelectSingleNode(sNodeName).InnerText);
                }
            }
            catch { retVal = iDefaultValue; }

            return retVal;
        }
        /// <summary>
        /// If the node exists, only its text is replaced. Otherwise the path is split on '/' and
        /// walked from the root, and each missing step is appended. Only the last step gets the
        /// value. For example, "A/B" with an existing A appends B under A with the value. Any
        /// error, such as an invalid element name, is swallowed, and nothing is written to disk
        /// until Save.
        /// </summary>
        public void SetIntValue(string sNodeName, int iDefaultValue)
        {
            try
            {
                //sNodeName pathnode
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    xmlMainElement.SelectSingleNode(sNodeName).InnerText = iDefaultValue.ToString();
                }
                else
                {
                    //create a new node
                    string[] sPathNode = sNodeName.Split('/');
                    XmlElement xmlElemToCreate = this.xmlMainElement;
                    for (int i = 0; i < sPathNode.Length; i++)
                    {
                        if (xmlElemToCreate.SelectSingleNode(sPathNode[i]) == null)
                        {
                            XmlElement newElement = xmlConfig.CreateElement(sPathNode[i]);
                            if (i == (sPathNode.Length - 1))
                            {
                                newElement.InnerText = iDefaultValue.ToString();
                            }
                            xmlElemToCreate.AppendChild(newElement);
                        }
                        // Selecting the step again after the append lets the next step descend
                        // into it, whether the element was already there or was just created.
                        xmlElemToCreate = (XmlElement)xmlElemToCreate.SelectSingleNode(sPathNode[i]);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same node-creation walk as SetIntValue, storing a long as text.
        /// </summary>
        public void SetInt64Value(string sNodeName, long iDefaultValue)
        {
            try
            {
                //sNodeName pathnode
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    xmlMainElement.SelectSingleNode(sNodeName).InnerText = iDefaultValue.ToString();
                }
                else
                {
                    //create a new node
                    string[] sPathNode = sNodeName.Split('/');
                    XmlElement xmlElemToCreate = this.xmlMainElement;
                    for (int i = 0; i < sPathNode.Length; i++)
                    {
                        if (xmlElemToCreate.SelectSingleNode(sPathNode[i]) == null)
                        {
                            XmlElement newElement = xmlConfig.CreateElement(sPathNode[i]);
                            if (i == (sPathNode.Length - 1))
                            {
                                newElement.InnerText = iDefaultValue.ToString();
                            }
                            xmlElemToCreate.AppendChild(newElement);
                        }
                        xmlElemToCreate = (XmlElement)xmlElemToCreate.SelectSingleNode(sPathNode[i]);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same walk as SetIntValue, storing the string as it is. An error's message is read but
        /// not reported.
        /// </summary>
        public void SetStringValue(string sNodeName, string sDefaultValue)
        {
            try
            {
                //sNodeName pathnode
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    xmlMainElement.SelectSingleNode(sNodeName).InnerText = sDefaultValue;
                }
                else
                {
                    //create a new node
                    string[] sPathNode = sNodeName.Split('/');
                    XmlElement xmlElemToCreate = this.xmlMainElement;
                    for (int i = 0; i < sPathNode.Length; i++)
                    {
                        if (xmlElemToCreate.SelectSingleNode(sPathNode[i]) == null)
                        {
                            XmlElement newElement = xmlConfig.CreateElement(sPathNode[i]);
                            if (i == (sPathNode.Length - 1))
                            {
                                newElement.InnerText = sDefaultValue;
                            }
                            xmlElemToCreate.AppendChild(newElement);
                        }
                        xmlElemToCreate = (XmlElement)xmlElemToCreate.SelectSingleNode(sPathNode[i]);
                    }
                }
            }
            catch(Exception e)
            {
                string strEx = e.Message;
            }
        }

        /// <summary>
        /// Boolean parsing accepts "True" or "false" in any case. Text such as "1" or "yes" fails
        /// to parse and returns the default.
        /// </summary>
        public bool GetBooleanValue(string sNodeName, bool bDefaultValue)
        {
            bool retVal = bDefaultValue;
            string strEx = string.Empty;
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    retVal = Convert.ToBoolean(xmlMainElement.SelectSingleNode(sNodeName).InnerText);
                }
            }
            catch { retVal = bDefaultValue; }

            return retVal;
        }
        /// <summary>
        /// Stores "True" or "False", which GetBooleanValue reads back.
        /// </summary>
        public void SetBooleanValue(string sNodeName, bool bDefaultValue)
        {
            try
            {
                //sNodeName pathnode
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    xmlMainElement.SelectSingleNode(sNodeName).InnerText = Convert.ToString(bDefaultValue);
                }
                else
                {
                    //create a new node
                    string[] sPathNode = sNodeName.Split('/');
                    XmlElement xmlElemToCreate = this.xmlMainElement;
                    for (int i = 0; i < sPathNode.Length; i++)
                    {
                        if (xmlElemToCreate.SelectSingleNode(sPathNode[i]) == null)
                        {
                            XmlElement newElement = xmlConfig.CreateElement(sPathNode[i]);
                            if (i == (sPathNode.Length - 1))
                            {
                                newElement.InnerText = Convert.ToString(bDefaultValue);
                            }
                            xmlElemToCreate.AppendChild(newElement);
                        }
                        xmlElemToCreate = (XmlElement)xmlElemToCreate.SelectSingleNode(sPathNode[i]);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Logs the request even when the node does not exist. Only the first node matching the
        /// path is removed, and a missing node changes nothing.
        /// </summary>
        public void DeleteNode(string sNodeName)
        {
            appTrace.Write(TypeTrace.Information, "Delete node: " + sNodeName);

            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    //Delete
                    XmlNode nTargetNode = xmlMainElement.SelectSingleNode(sNodeName);
                    nTargetNode.ParentNode.RemoveChild(nTargetNode);
                }
            }
            catch { }
        }

        /// <summary>
        /// Counts every child node, including text and comments, not only elements. For example,
        /// &lt;A&gt;5&lt;/A&gt; counts 1. A missing node or a failed lookup gives 0.
        /// </summary>
        public int GetNumberChildren(string sNodeName)
        {
            int iChildNumber = 0;

            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    //Count Number Of Clildren
                    XmlNode nNodeWithChildren = xmlMainElement.SelectSingleNode(sNodeName);
                    iChildNumber = nNodeWithChildren.ChildNodes.Count;
                }
                else
                {
                    iChildNumber = 0;
                }
            }
            catch (Exception e)
            {
                iChildNumber = 0;
                string strEx = e.Message;
            }

            return iChildNumber;
        }

        #endregion
    }
}
