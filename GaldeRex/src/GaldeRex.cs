/*
 * Keeps an agent's settings in an encrypted XML file next to the executing assembly and exposes
 * typed reads and writes of its values by XPath. The constructor loads the file. When the file is
 * missing, unreadable or decrypts to nothing, RestaureConfiguration copies back a backup from the
 * Config subfolder or writes a minimal new document, and the load is retried. Getters and setters
 * work only on the in-memory document under its root element. Save encrypts that document to the
 * live file, writes the optional backup copy, then reloads from disk. All activity is written to
 * the AppTrace trace started in the constructor.
 */
using System;
using System.IO;
using System.Xml;
using System.Net.Sockets;
using Quaberel.DataCollectionIntelligence.Functions;
using System.Reflection;

namespace QUABEREL.Config
{
    public class GaldeRex
    {
        /// <summary>
        /// Root element of the loaded document; every getter and setter resolves its path against
        /// it, and it is reassigned after each load so it never points into a replaced document.
        /// </summary>
        private XmlElement xmlMainElement;
        private string sConfigFile = "QUABERELAgent.config.xml";
        /// <summary>
        /// Folder of the executing assembly with any trailing backslash trimmed, so joining with
        /// "\\" yields exactly one separator.
        /// </summary>
        private string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        private string sLogFileName = string.Empty;
        /// <summary>
        /// Backup folder, set in the constructor to the assembly folder plus "\Config"; it holds a
        /// copy under the same file name as the live file.
        /// </summary>
        private string sPathConfig = string.Empty;
        private string sXmlConfigFileName = string.Empty;
        private XmlDocument xmlConfig = null;
        private string sLocalKey = "LOCAL_KEY_PLACEHOLDER";
        /// <summary>
        /// When true, the constructor creates the backup folder and Save writes a backup copy;
        /// RestaureConfiguration checks for a backup whatever this flag is.
        /// </summary>
        private bool bMustBackupFile = false;

        string versionProgramm = Assembly.GetExecutingAssembly().GetName().Version.Major + "." +
                            Assembly.GetExecutingAssembly().GetName().Version.Minor + "." +
                            Assembly.GetExecutingAssembly().GetName().Version.Build + "." +
                            Assembly.GetExecutingAssembly().GetName().Version.MinorRevision;

        AppTrace appTrace = new AppTrace();

        public GaldeRex(bool mustBackupFile, string logFilename)
        {
            sLogFileName = logFilename;
            // The trace is started first so every later step of the constructor, including
            // restores, is logged.
            appTrace.StartTrace(sPathLogFiles, sLogFileName, 0, false);
            appTrace.Write(TypeTrace.MSG_INFORMATION, "Version QUABEREL Config: " + versionProgramm);
            bMustBackupFile = mustBackupFile;
            sPathConfig = sAbsolutePath + "\\Config";
            // The folder is only created here; an existing backup from an earlier run is still
            // used by RestaureConfiguration even if this flag is false.
            if (bMustBackupFile)
            {
                if (!Directory.Exists(sPathConfig))
                {
                    appTrace.Write(TypeTrace.MSG_INFORMATION, "Create folder: " + sPathConfig);
                    Directory.CreateDirectory(sPathConfig);
                }
            }

            // Live file path, e.g. assembly folder D gives D\QUABERELAgent.config.xml.
            sXmlConfigFileName = sAbsolutePath + "\\" + sConfigFile;
            // A missing file is replaced before any read, either by the backup copy or by a new
            // minimal document.
            if (!File.Exists(sXmlConfigFileName))
            {
                appTrace.Write(TypeTrace.MSG_ERROR, "Config file does not exist");
                RestaureConfiguration();
            }

            xmlConfig = new XmlDocument();
            try
            {
                appTrace.Write(TypeTrace.MSG_INFORMATION, "Reading configuration file");
                XmlReader reader = SeltaVo.DecryptFileXml(sXmlConfigFileName, sLocalKey);
                // A null reader is treated as an empty file: restore once, then decrypt again.
                if (reader == null)
                {
                    appTrace.Write(TypeTrace.MSG_WARNING, "Config file is empty");
                    RestaureConfiguration();
                    reader = SeltaVo.DecryptFileXml(sXmlConfigFileName, sLocalKey);
                }
                xmlConfig.Load(reader);
            }
            catch (Exception e)
            {
                // Any failure while decrypting or parsing leads to one more restore and reload.
                // That retry sits outside the try, so a second failure propagates out of the
                // constructor.
                appTrace.Write(TypeTrace.MSG_EXCEPTION, "Error while reading configuration: " + e.Message);
                RestaureConfiguration();
                XmlReader reader = SeltaVo.DecryptFileXml(sXmlConfigFileName, sLocalKey);
                xmlConfig.Load(reader);
            }
            // Cached only after a successful load, so the accessors never see a half-loaded state
            // from this constructor.
            xmlMainElement = xmlConfig.DocumentElement;
        }

        /// <summary>
        /// Stops the trace started in the constructor; callers must invoke it themselves when done
        /// with the instance.
        /// </summary>
        public void Dispose()
        {
            appTrace.StopTrace();
        }

        /// <summary>
        /// Restauration de la sauvegarde ou création d'une nouvelle configuration de base
        /// </summary>
        public void RestaureConfiguration()
        {
            // The backup in the Config folder is preferred. The live file is deleted first and
            // then overwritten by the copy; a failure is only logged, and the caller then retries
            // decryption on whatever file remains.
            if (File.Exists(sPathConfig + "\\" + sConfigFile))
            {
                try
                {
                    if (File.Exists(sXmlConfigFileName))
                        File.Delete(sXmlConfigFileName);
                    appTrace.Write(TypeTrace.MSG_ERROR, "Restore backup config file");
                    File.Copy(sPathConfig + "\\" + sConfigFile, sXmlConfigFileName, true);
                }
                catch (Exception e)
                {
                    appTrace.Write(TypeTrace.MSG_EXCEPTION, "Error while restoring config file: " + e.Message);
                }
            }
            else
            {
                // Without a backup, a document holding only an XML declaration and an empty
                // configuration root is built. Its InnerXml is "<?xml version="1.0"
                // encoding="utf-8"?><configuration />", and it is encrypted to the live path.
                appTrace.Write(TypeTrace.MSG_INFORMATION, "Create new config file");
                XmlDocument doc = new XmlDocument();
                XmlProcessingInstruction pi = doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                // The processing instruction has no children, so Item(0) is null, and InsertBefore
                // with a null reference appends it; in the empty document it becomes the first
                // node.
                doc.InsertBefore(pi, pi.ChildNodes.Item(0));
                XmlElement CONFIGURATION = doc.CreateElement("configuration");
                doc.AppendChild(CONFIGURATION);
                string xmlContent = doc.InnerXml;

                // An empty result is only logged; the encryption call still runs with it.
                if(String.IsNullOrEmpty(xmlContent))
                {
                    appTrace.Write(TypeTrace.MSG_ERROR, "Before save, InnerXml is empty!");
                }

                SeltaVo.EncryptFile(xmlContent, sXmlConfigFileName, sLocalKey);
            }
        }
        /// <summary>
        /// Returns the in-memory document re-indented for display, or an empty string when no
        /// document exists; unsaved edits are included.
        /// </summary>
        public string GetXmlString()
        {
            string strUneCommande = string.Empty;
            if (xmlConfig != null)
            {
                return IndentXMLString(xmlConfig.InnerXml);
            }
            else
                return "";
        }

        /// <summary>
        /// Parses the string into a fresh document and writes it with indented formatting into a
        /// memory stream as UTF-16, then reads the stream back as text. Any parse or write error
        /// yields an empty string, so invalid XML and an empty result look the same to the caller.
        /// </summary>
        private string IndentXMLString(string xmlString)
        {
            string outXmlString = string.Empty;
            MemoryStream ms = new MemoryStream();

            // Create a XMLTextWriter that will send its output to a memory stream (file)
            XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.Unicode);
            // A separate document is used so formatting never alters the live configuration.
            XmlDocument doc = new XmlDocument();

            try
            {
                // Load the unformatted XML text string into an instance
                // of the XML Document Object Model (DOM)
                doc.LoadXml(xmlString);

                // Set the formatting property of the XML Text Writer to indented
                // the text writer is where the indenting will be performed
                xtw.Formatting = Formatting.Indented;

                // write dom xml to the xmltextwriter
                doc.WriteContentTo(xtw);

                // flush the contents of the text writer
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
                // The exception message is captured but not logged or returned.
                string exStr = ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Only the bare file name is returned, not the full path under the assembly folder.
        /// </summary>
        public string GetConfigFileName()
        {
            return this.sConfigFile;
        }

        /// <summary>
        /// Méthode qui enregistre le fichier physique avec les paramètres actuels de configuration
        /// </summary>
        public void Save()
        {
            // The serialized snapshot is taken once, so the live file and the backup receive
            // identical content.
            string sTempXmlConfig = xmlConfig.InnerXml;
            // Empty content is never written, so an existing live file is not overwritten with
            // nothing.
            if (string.IsNullOrEmpty(sTempXmlConfig))
            {
                appTrace.Write(TypeTrace.MSG_WARNING, "XML content is empty, save config file is not possible!");
            }
            else
            {
                SeltaVo.EncryptFile(sTempXmlConfig, sXmlConfigFileName, sLocalKey);
            }

            if (bMustBackupFile)
            {
                try
                {
                    // The backup is only replaced when there is content, which keeps the last good
                    // backup; any error during backup is swallowed without a trace entry.
                    if(!string.IsNullOrEmpty(sTempXmlConfig))
                    {
                        if (File.Exists(sPathConfig + "\\" + sConfigFile))
                            File.Delete(sPathConfig + "\\" + sConfigFile);
                        appTrace.Write(TypeTrace.MSG_INFORMATION, "Backup config file");
                        SeltaVo.EncryptFile(sTempXmlConfig, sPathConfig + "\\" + sConfigFile, sLocalKey);
                    }
                }
                catch
                { }
            }
            // Reloading from disk makes the in-memory document exactly what decrypts from the
            // saved file.
            Reload();
        }

        /// <summary>
        /// Méthode qui recharge en mémoire
        /// </summary>
        public void Reload()
        {
            // Discards any in-memory changes not yet saved. A null reader triggers one restore and
            // one retry, as in the constructor.
            appTrace.Write(TypeTrace.MSG_INFORMATION, "Reload config file");
            XmlReader reader = SeltaVo.DecryptFileXml(sXmlConfigFileName, sLocalKey);
            if (reader == null)
            {
                appTrace.Write(TypeTrace.MSG_ERROR, "Config file is empty, try to restore old one");
                RestaureConfiguration();
                reader = SeltaVo.DecryptFileXml(sXmlConfigFileName, sLocalKey);
            }
            xmlConfig.Load(reader);
            xmlMainElement = xmlConfig.DocumentElement;
        }

        /// <summary>
        /// sNodeName is an XPath evaluated relative to the root, and the first match's InnerText is
        /// returned. That text joins the text of all descendants. A missing node or an invalid
        /// expression returns the default.
        /// </summary>
        public string GetStringValue(string sNodeName, string sDefaultValue)
        {
            string returnValue = sDefaultValue;
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    returnValue = xmlMainElement.SelectSingleNode(sNodeName).InnerText;
                }
            }
            catch
            {
                returnValue = sDefaultValue;
            }

            return returnValue;
        }
        
        /// <summary>
        /// "42" gives 42. Empty text, "abc" or a value beyond Int32 such as "3000000000" makes
        /// Convert.ToInt32 throw, so the default is returned.
        /// </summary>
        public int GetIntValue(string sNodeName, int iDefaultValue)
        {
            int returnValue = iDefaultValue;
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    returnValue = Convert.ToInt32(xmlMainElement.SelectSingleNode(sNodeName).InnerText);
                }
            }
            catch
            {
                returnValue = iDefaultValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Same rules as GetIntValue with the Int64 range; "3000000000" parses here.
        /// </summary>
        public long GetInt64Value(string sNodeName, long iDefaultValue)
        {
            long returnValue = iDefaultValue;
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    returnValue = Convert.ToInt64(xmlMainElement.SelectSingleNode(sNodeName).InnerText);
                }
            }
            catch
            {
                returnValue = iDefaultValue;
            }

            return returnValue;
        }
        
        /// <summary>
        /// Replaces the text of an existing node. Otherwise the path is split on '/' and walked
        /// from the root, creating each missing step as a child element, and only the last step
        /// receives the value. For example, "Network/Port" with 8080 on an empty configuration
        /// creates &lt;Network&gt;&lt;Port&gt;8080&lt;/Port&gt;&lt;/Network&gt;. Changes stay in
        /// memory until Save.
        /// </summary>
        public void SetIntValue(string sNodeName, int iDefaultValue)
        {
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    xmlMainElement.SelectSingleNode(sNodeName).InnerText = iDefaultValue.ToString();
                }
                else
                {
                    //----------------------------------------------------------------
                    // Le node n'existe pas, on en fait la creation
                    //----------------------------------------------------------------
                    string[] sTab = sNodeName.Split('/');
                    XmlElement xmlTmpElement = xmlMainElement;
                    for(int k=0; k<sTab.Length; k++)
                    {                      
                        // Steps that are not plain element names, such as predicates or
                        // attributes, make CreateElement throw. The catch then ends the walk
                        // silently, and elements created in earlier steps remain.
                        if (xmlTmpElement.SelectSingleNode(sTab[k]) == null) // si le node n'existe pas, on le crée
                        {
                            XmlElement xmlTmpNode = xmlConfig.CreateElement(sTab[k]);
                            if (k == (sTab.Length - 1)) // Il s'agit du dernier node de l'expresion
                            {
                                xmlTmpNode.InnerText = iDefaultValue.ToString();
                            }
                            xmlTmpElement.AppendChild(xmlTmpNode);
                        }
                        // The step is selected again so the next segment is searched under the
                        // element just found or created; the cast assumes the step matched an
                        // element.
                        xmlTmpElement = (XmlElement)xmlTmpElement.SelectSingleNode(sTab[k]);
                    }
                }
            }
            catch
            { }
        }  

        /// <summary>
        /// Same find-or-create walk as SetIntValue, storing the Int64 value as its decimal text.
        /// </summary>
        public void SetInt64Value(string sNodeName, long iDefaultValue)
        {
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    xmlMainElement.SelectSingleNode(sNodeName).InnerText = iDefaultValue.ToString();
                }
                else
                {
                    //----------------------------------------------------------------
                    // Le node n'existe pas, on en fait la creation
                    //----------------------------------------------------------------
                    string[] sTab = sNodeName.Split('/');
                    XmlElement xmlTmpElement = xmlMainElement;
                    for (int k = 0; k < sTab.Length; k++)
                    {
                        if (xmlTmpElement.SelectSingleNode(sTab[k]) == null) // si le node n'existe pas, on le crée
                        {
                            XmlElement xmlTmpNode = xmlConfig.CreateElement(sTab[k]);
                            if (k == (sTab.Length - 1)) // Il s'agit du dernier node de l'expresion
                            {
                                xmlTmpNode.InnerText = iDefaultValue.ToString();
                            }
                            xmlTmpElement.AppendChild(xmlTmpNode);
                        }
                        xmlTmpElement = (XmlElement)xmlTmpElement.SelectSingleNode(sTab[k]);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Same find-or-create walk, storing the string unchanged. A null value on an existing node
        /// leaves it with empty text; the exception message is captured and dropped.
        /// </summary>
        public void SetStringValue(string sNodeName, string sDefaultValue)
        {
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    xmlMainElement.SelectSingleNode(sNodeName).InnerText = sDefaultValue;
                }
                else
                {
                    //----------------------------------------------------------------
                    // Le node n'existe pas, on en fait la creation
                    //----------------------------------------------------------------
                    string[] sTab = sNodeName.Split('/');
                    XmlElement xmlTmpElement = xmlMainElement;
                    for (int k = 0; k < sTab.Length; k++)
                    {
                        if (xmlTmpElement.SelectSingleNode(sTab[k]) == null) // si le node n'existe pas, on le crée
                        {
                            XmlElement xmlTmpNode = xmlConfig.CreateElement(sTab[k]);
                            if (k == (sTab.Length - 1)) // Il s'agit du dernier node de l'expresion
                            {
                                xmlTmpNode.InnerText = sDefaultValue;
                            }
                            xmlTmpElement.AppendChild(xmlTmpNode);
                        }
                        xmlTmpElement = (XmlElement)xmlTmpElement.SelectSingleNode(sTab[k]);
                    }
                }
            }
            catch(Exception ex)
            {
                string strTmp = ex.Message;
            }
        }
        
        /// <summary>
        /// Convert.ToBoolean accepts "true" or "false" in any letter case, surrounding whitespace
        /// allowed; "1", "yes" or empty text throw and return the default.
        /// </summary>
        public bool GetBooleanValue(string sNodeName, bool bDefaultValue)
        {
            bool returnValue = bDefaultValue;
            string booleanValue = string.Empty;
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    returnValue = Convert.ToBoolean(xmlMainElement.SelectSingleNode(sNodeName).InnerText);
                }
            }
            catch
            {
                returnValue = bDefaultValue;
            }

            return returnValue;
        }
        
        /// <summary>
        /// Values are written as "True" or "False", which GetBooleanValue reads back, using the
        /// same find-or-create walk as the other setters.
        /// </summary>
        public void SetBooleanValue(string sNodeName, bool bDefaultValue)
        {
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    xmlMainElement.SelectSingleNode(sNodeName).InnerText = Convert.ToString(bDefaultValue);
                }
                else
                {
                    //----------------------------------------------------------------
                    // Le node n'existe pas, on en fait la creation
                    //----------------------------------------------------------------
                    string[] sTab = sNodeName.Split('/');
                    XmlElement xmlTmpElement = xmlMainElement;
                    for (int k = 0; k < sTab.Length; k++)
                    {
                        if (xmlTmpElement.SelectSingleNode(sTab[k]) == null) // si le node n'existe pas, on le crée
                        {
                            XmlElement xmlTmpNode = xmlConfig.CreateElement(sTab[k]);
                            if (k == (sTab.Length - 1)) // Il s'agit du dernier node de l'expresion
                            {
                                xmlTmpNode.InnerText = Convert.ToString(bDefaultValue);
                            }
                            xmlTmpElement.AppendChild(xmlTmpNode);
                        }
                        xmlTmpElement = (XmlElement)xmlTmpElement.SelectSingleNode(sTab[k]);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Only the first node matching the path is removed, together with its subtree; a missing
        /// node does nothing, and errors are swallowed after the trace entry.
        /// </summary>
        public void DeleteNode(string sNodeName)
        {
            appTrace.Write(TypeTrace.MSG_INFORMATION, "Delete node: " + sNodeName);
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    XmlNode xmlNodeInformationA = xmlMainElement.SelectSingleNode(sNodeName);
                    xmlNodeInformationA.ParentNode.RemoveChild(xmlNodeInformationA);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Counts every child node, text nodes included, so &lt;Port&gt;8080&lt;/Port&gt; gives 1
        /// and an empty element gives 0. A missing node or an invalid path also gives 0.
        /// </summary>
        public int GetNumberChildren(string sNodeName)
        {
            int iNbChildren = 0;
            try
            {
                if (xmlMainElement.SelectSingleNode(sNodeName) != null)
                {
                    XmlNode xmlNodeInformationA = xmlMainElement.SelectSingleNode(sNodeName);

                    iNbChildren = xmlNodeInformationA.ChildNodes.Count;
                }
                else
                {
                    iNbChildren = 0;
                }
            }
            catch (Exception ex)
            {
                iNbChildren = 0;
                string strTmp = ex.Message;
            }

            return iNbChildren;

        }
    }
}
