using System;
using System.Linq;
using System.Xml;
using System.Globalization;
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class HP
    {
        #region "Private Methods"

        #region "Lecture des valeurs dans les fichiers XML"

        /// <summary>
        /// Vérifier si la valeur lue sur le champ demandé est valide ou pas.
        /// Par exemple, si on demande l'adresse MAC et le point d'entrée n'existe pas ou la
        /// valeur est vide ou inconnu alors la fonction va retourner False
        /// </summary>
        /// <param name="xmlDoc">Le fichier XML complet</param>
        /// <param name="xmlRoot">Noeud maître</param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry">Entrée de XML</param>
        /// <param name="xmlPath1"></param>
        /// <returns></returns>
        private bool XMLSupplyValid(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry, string xmlPath1)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return false;
            }
            // Retourner une valeur
            bool cRes = false;
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                // An empty node list leaves the result at false.
                XmlNodeList nodes = xmlRoot.SelectNodes(xmlEntry, nsmgr);
                foreach (XmlNode nodeItem in nodes)
                {
                    XmlNode nodeSupplyType = nodeItem.SelectSingleNode(xmlPath1, nsmgr);
                    // Each matching entry must have this child node, or the lookup throws and the
                    // method returns false.
                    if (nodeSupplyType.InnerText.ToString().ToUpper() == "unknown".ToUpper())
                    {
                        cRes = false;
                        break;
                    }
                }
            }
            catch
            {
                cRes = false;
            }
            return cRes;
        }

        /// <summary>
        /// Méthode permettant de vérifier si un noeud existe ou pas.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <returns></returns>
        private bool XMLExistNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return false;
            }
            // Par défaut false
            bool cRes = false;
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                // Any XPath or namespace error is treated as the node not existing.
                XmlNode nodeItem = xmlRoot.SelectSingleNode(xmlEntry, nsmgr);
                // Vérifier si le noeud est null ou pas
                if (nodeItem != null)
                {
                    cRes = true;
                }
            }
            catch
            {
                cRes = false;
            }
            return cRes;
        }

        /// <summary>
        /// Lecture avec changement de type de valeur pour un entier
        /// </summary>
        /// <param name="nodeItem">Le noeud à partir duquel on lit</param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry">Le chemin de la valeur à lire sur le noeud</param>
        /// <returns></returns>
        private int ReadIntFromNode(XmlNode nodeItem, XmlNamespaceManager nsmgr, string xmlEntry)
        {
            // Vérifier si le noeud est null
            int iRes = -1;
            if (nodeItem == null)
            {
                return iRes;
            }
            // Lire la valeur à partir du noeud
            try
            {
                // Noeud fils
                XmlNode nodeMemory = nodeItem.SelectSingleNode(xmlEntry, nsmgr);
                if (nodeMemory != null)
                {
                    // A missing child node and an unparsable value both return -1, so -1 is the
                    // only failure marker for this overload.
                    iRes = Int32.Parse(nodeMemory.InnerText.ToString());
                }
            }
            catch
            {
                iRes = -1;
            }
            return iRes;
        }

        /// <summary>
        /// Lecture des valeurs dans les fichiers XML au niveau des noeuds
        /// </summary>
        /// <param name="xmlDoc">Le fichier XML de référence</param>
        /// <param name="xmlRoot">Noeud maître</param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry">Entrée dans de XML</param>
        /// <returns></returns>
        private Info_String ReadStringFromNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return new Info_String();
            }
            // Retourner une valeur
            Info_String oSource = new Info_String();
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                XmlNode nodeFrom = xmlRoot.SelectSingleNode(xmlEntry, nsmgr);
                if (nodeFrom != null)
                {
                    oSource.value = nodeFrom.InnerText;
                    // The origin records the XPath and the document URI and is set only when the
                    // node exists. A missing node keeps the Info_String defaults.
                    oSource.origin = Origin.SetWSOrigin(xmlEntry, xmlDoc.BaseURI);
                }
            }
            catch
            {
                // On an XPath error the value is forced empty and the origin reset.
                oSource.value = String.Empty;
                oSource.origin = Origin.ResetOrigine();
            }
            return oSource;
        }

        /// <summary>
        /// Lecture des informations sur les alertes au niveau du fichier XMl
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <param name="xmlPath1"></param>
        /// <param name="xmlPath2"></param>
        /// <returns></returns>
        private Info_String ReadAlertFromNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry, string xmlPath1, string xmlPath2)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return new Info_String();
            }
            // Retourner une valeur
            Info_String oSource = new Info_String();
            // Used for get alerts
            string sAlertsValue = String.Empty;
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                XmlNodeList nodes = xmlRoot.SelectNodes(xmlEntry, nsmgr);
                foreach (XmlNode nodeItem in nodes)
                {
                    // Vérifier si c'est une alerte ou pas
                    XmlNode nodeInner = nodeItem.SelectSingleNode(xmlPath2, nsmgr);
                    // Status text containing "ERROR" in any case marks the item as an alert. An
                    // item without this node throws and the whole result becomes empty.
                    if (nodeInner.InnerText.ToString().ToUpper().Contains("Error".ToUpper()))
                    {
                        XmlNode nodeAlert = nodeItem.SelectSingleNode(xmlPath1, nsmgr);
                        if (nodeAlert != null)
                        {
                            if (!String.IsNullOrEmpty(sAlertsValue))
                            {
                                // Alerts are joined with " - " in document order. The origin is
                                // set even when no alert is found and the value is empty.
                                sAlertsValue += " - ";
                            }
                            sAlertsValue += nodeAlert.InnerText.ToString();
                        }
                    }
                }
                oSource.value = sAlertsValue;
                // Set origine
                oSource.origin = Origin.SetWSOrigin(xmlPath1, xmlRoot.BaseURI); ;
            }
            catch
            {
                sAlertsValue = String.Empty;
                oSource.value = sAlertsValue;
                // Set origine
                oSource.origin = Origin.ResetOrigine();
            }
            return oSource;
        }

        /// <summary>
        /// Lecture des valeurs dans les fichiers XML au niveau des noeuds
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <returns></returns>
        private int ReadIntFromNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                // This overload returns 0 for a missing root, missing node or bad value, unlike
                // the -1 of the node-based overload.
                return 0;
            }
            // Retourner une valeur
            bool bIntValue = false;
            Double dblRes = 0;
            int iRes = 0;
            // Lire la valeur à partir du noeud
            try
            {
                // Noeud fils
                XmlNode nodeInner = xmlRoot.SelectSingleNode(xmlEntry, nsmgr);
                if (nodeInner != null)
                {
                    // Test en tant que valeur int
                    try
                    {
                        // A plain integer is tried first. Only when it fails are the decimal
                        // formats tried.
                        iRes = Int32.Parse(nodeInner.InnerText);
                        bIntValue = true;
                    }
                    catch
                    {
                        bIntValue = false;
                    }
                    // Vérification avec le format (.) (,)
                    if (!bIntValue)
                    {
                        // Tester avec point
                        if (nodeInner.InnerText.Contains("."))
                        {
                            try
                            {
                                // LCID 1033 is en-US, where '.' is the decimal separator. For
                                // example "12.5" becomes 12.5 and rounds to 13 because midpoints
                                // round away from zero.
                                dblRes = Convert.ToDouble(nodeInner.InnerText, new System.Globalization.CultureInfo(1033));
                                dblRes = Math.Round(dblRes, 0, MidpointRounding.AwayFromZero);
                                iRes = Convert.ToInt32(dblRes);
                            }
                            catch
                            {
                                iRes = 0;
                            }
                        }
                        // Test avec format d'espace pour 000,000
                        if (nodeInner.InnerText.Contains(","))
                        {
                            try
                            {
                                // LCID 1036 is fr-FR, where ',' is the decimal separator. For
                                // example "12,5" becomes 12.5 and rounds to 13.
                                dblRes = Convert.ToDouble(nodeInner.InnerText, new System.Globalization.CultureInfo(1036));
                                dblRes = Math.Round(dblRes, 0, MidpointRounding.AwayFromZero);
                                iRes = Convert.ToInt32(dblRes);
                            }
                            catch
                            {
                                iRes = 0;
                            }
                        }
                    }
                }
            }
            catch
            {
                iRes = 0;
            }
            return iRes;
        }

        /// <summary>
        /// Lire une information sur le type Integer à partir d'un chemin du fichier XML
        /// </summary>
        /// <param name="xmlDoc">Le fichier XML pour extraction d'information</param>
        /// <param name="xmlRoot">Noeud maître</param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry">Le chemin d'accès à une information en particulier</param>
        /// <returns></returns>
        private Info_Int ReadInfoIntFromNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return new Info_Int();
            }
            // Retourner une valeur
            Info_Int iRes = new Info_Int();
            // Test de transformation
            bool bIntValue = false;
            Double dblRes = 0;
            int iValue = 0;
            // Lire la valeur à partir du noeud
            try
            {
                // Noeud fils
                XmlNode nodeInner = xmlRoot.SelectSingleNode(xmlEntry, nsmgr);
                if (nodeInner != null)
                {
                    // Test en tant que valeur int
                    try
                    {
                        iValue = Int32.Parse(nodeInner.InnerText);
                        iRes.value = iValue;
                        iRes.origin = Origin.SetWSOrigin(xmlEntry, xmlRoot.BaseURI);
                        bIntValue = true;
                    }
                    catch
                    {
                        bIntValue = false;
                    }
                    // Vérification avec le format (.) (,)
                    if (!bIntValue)
                    {
                        // Tester avec point
                        if (nodeInner.InnerText.Contains("."))
                        {
                            try
                            {
                                dblRes = Convert.ToDouble(nodeInner.InnerText, new System.Globalization.CultureInfo(1033));
                                dblRes = Math.Round(dblRes, 0, MidpointRounding.AwayFromZero);
                                iValue = Convert.ToInt32(dblRes);
                                // Affections des valeurs
                                iRes.value = iValue;
                                iRes.origin = Origin.SetWSOrigin(xmlEntry, xmlRoot.BaseURI);
                            }
                            catch
                            {
                                // Réinitialiser l'origine
                                iValue = 0;
                                iRes.value = 0;
                                iRes.origin = Origin.ResetOrigine();
                            }
                        }
                        // Test avec format d'espace pour 000,000
                        if (nodeInner.InnerText.Contains(","))
                        {
                            try
                            {
                                dblRes = Convert.ToDouble(nodeInner.InnerText, new System.Globalization.CultureInfo(1036));
                                dblRes = Math.Round(dblRes, 0, MidpointRounding.AwayFromZero);
                                iValue = Convert.ToInt32(dblRes);
                                // Affections des valeurs
                                iRes.value = iValue;
                                iRes.origin = Origin.SetWSOrigin(xmlEntry, xmlRoot.BaseURI);
                            }
                            catch
                            {
                                // Réinitialiser l'origine
                                iValue = 0;
                                iRes.value = 0;
                                iRes.origin = Origin.ResetOrigine();
                            }
                        }
                    }
                }
            }
            catch
            {
                // Vider la valeur
                iValue = 0;
                // Supprime l'Origin
                iRes.value = 0;
                iRes.origin = Origin.ResetOrigine();
            }
            return iRes;
        }

        /// <summary>
        /// Tester le format double (xxx.xxx ou xxx,xxx)
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <returns></returns>
        private int ReadDoubleFromNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                // -1 marks both a missing root and a missing or unparsable node.
                return -1;
            }
            // Retourner une valeur
            int iRes = -1;
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                // Noeud fils
                XmlNode nodeInner = xmlRoot.SelectSingleNode(xmlEntry, nsmgr);
                if (nodeInner != null)
                {
                    // Test en tant double
                    Double dReadMono = Double.Parse(nodeInner.InnerText, new CultureInfo("en-US"));
                    // The value is rounded half away from zero before truncating to int. For
                    // example 7.5 gives 8 and -7.5 gives -8.
                    iRes = (int)Math.Round(dReadMono, 0, MidpointRounding.AwayFromZero);
                }
            }
            catch
            {
                iRes = -1;
            }
            return iRes;
        }

        /// <summary>
        /// Tester le format double (xxx.xxx ou xxx,xxx)
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <returns></returns>
        private Info_Int ReadInfoIntFromNodeDouble(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                // A missing root yields -1. A missing node leaves the Info_Int default value and
                // origin, which differs from the parse-failure result of -1.
                return new Info_Int(-1);
            }
            // Retourner une valeur
            Info_Int iRes = new Info_Int();
            // Par défaut -1
            int iTempValue = -1;
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                // Noeud fils
                XmlNode nodeInner = xmlRoot.SelectSingleNode(xmlEntry, nsmgr);
                if (nodeInner != null)
                {
                    // Test en tant double
                    Double dReadMono = Double.Parse(nodeInner.InnerText, new CultureInfo("en-US"));
                    // Transition
                    iTempValue = (int)Math.Round(dReadMono, 0, MidpointRounding.AwayFromZero);
                    // Valeur + Origine
                    iRes.value = iTempValue;
                    iRes.origin = Origin.SetWSOrigin(xmlEntry, xmlRoot.BaseURI);
                }
            }
            catch
            {
                // Valeur par défaut
                iRes.value = -1;
                // Supprimer l'origine
                iRes.origin = Origin.ResetOrigine();
            }
            return iRes;
        }

        /// <summary>
        /// Conversion de l'adresse Mac en chaine de caractère
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <returns></returns>
        private Info_String ReadMacAddressFromNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return new Info_String();
            }
            // Tempo
            Info_String oSource = ReadStringFromNode(xmlDoc, xmlRoot, nsmgr, xmlEntry);
            string cTemp = "";
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                if (!String.IsNullOrEmpty(oSource.value))
                {
                    // Supprimer les 24 premiers caractères
                    oSource.value = oSource.value.Substring(24).ToUpper();
                    // Two hex characters are taken per step and joined with ':'. For example
                    // "001122AABBCC" gives "00:11:22:AA:BB:CC".
                    for (int i = 0; i < oSource.value.Length; i++, i++)
                    {
                        // An odd number of remaining characters makes the last Substring throw.
                        // The catch then returns an empty value with the origin reset.
                        cTemp += oSource.value.Substring(i, 2) + ":";
                    }
                    // This removes the trailing ':' added after the last pair.
                    cTemp = cTemp.Substring(0, cTemp.Length - 1);
                }
            }
            catch
            {
                cTemp = String.Empty;
                oSource.origin = Origin.ResetOrigine();
            }
            // Mettre à jour la nouvelle valeur
            oSource.value = cTemp;
            // Retourner une valeur
            return oSource;
        }

        /// <summary>
        /// Convertir la date d'installation
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <returns></returns>
        private Info_String ReadInstalledDateFromNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return new Info_String();
            }
            // Tempo
            Info_String oSource = ReadStringFromNode(xmlDoc, xmlRoot, nsmgr, xmlEntry);
            string cTemp = "";
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                // "00000" means no date was recorded. It is skipped, leaving an empty value but
                // keeping the origin from the read. A value shorter than 5 characters or
                // non-numeric throws and clears both.
                if ((!String.IsNullOrEmpty(oSource.value)) && (oSource.value != "00000"))
                {
                    // Format AABBB : AA = année à partir de 1990, BBB = jour
                    string cYear = (int.Parse(oSource.value.Substring(0, 2)) + 1990).ToString("0000");
                    // The stored value is two digits of years counted from 1990 followed by three
                    // digits of day in the year, and months are treated as 30 days each. For
                    // example "25045" gives year 2015 and day 45, so 45 % 30 = 15 leaves month 2,
                    // day 15, and the result is "02/15/2015".
                    string cMonth = int.Parse(oSource.value.Substring(2, 3)) % 30 > 0 ? (int.Parse(oSource.value.Substring(2, 3)) / 30 + 1).ToString("00") : (int.Parse(oSource.value.Substring(2, 3)) / 30).ToString("00");
                    // A day that is an exact multiple of 30 becomes day 30 of the previous month
                    // rather than day 0. For example day 60 gives month 02 and day 30.
                    string cDay = int.Parse(oSource.value.Substring(2, 3)) % 30 > 0 ? (int.Parse(oSource.value.Substring(2, 3)) % 30).ToString("00") : "30";
                    // The output is ordered month/day/year, so consumers expect MM/DD/YYYY.
                    cTemp = cMonth + "/" + cDay + "/" + cYear;
                }
            }
            catch
            {
                cTemp = String.Empty;
                oSource.origin = Origin.ResetOrigine();
            }
            // Mettre à jour la nouvelle valeur
            oSource.value = cTemp;
            // Retourner une valeur
            return oSource;
        }

        /// <summary>
        /// Obtenir les infos sur couleur
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <returns></returns>
        private Info_String ReadSupportColorFromNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return new Info_String();
            }
            // Tempo
            Info_String oSource = new Info_String();
            Info_String oColor = ReadStringFromNode(xmlDoc, xmlRoot, nsmgr, xmlEntry);
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                // An empty or missing node leaves the Info_String defaults, so there is neither
                // "Yes" nor "No".
                if (!String.IsNullOrEmpty(oColor.value))
                {
                    // Only the exact word "disabled", in any case, means no colour. Any other
                    // non-empty text reports colour support.
                    if (oColor.value.ToUpper() == "disabled".ToUpper())
                    {
                        oSource.value = "No";
                        // Set origine
                        oSource.origin = Origin.SetWSOrigin(xmlEntry, xmlDoc.BaseURI);
                    }
                    else
                    {
                        oSource.value = "Yes";
                        // Set origine
                        oSource.origin = Origin.SetWSOrigin(xmlEntry, xmlDoc.BaseURI);
                    }
                }
            }
            catch
            {
                oSource.value = String.Empty;
                oSource.origin = Origin.ResetOrigine();
            }
            return oSource;
        }

        /// <summary>
        /// Obtenir les infos sur grand format
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <returns></returns>
        private Info_String ReadLargeSupportFromNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return new Info_String();
            }
            // Tempo
            Info_String oSource = new Info_String();
            // Par défaut
            oSource.value = "No";
            // "No" with a static origin is the default, so a missing node list, no match or an
            // error all report no large-format support.
            oSource.origin = Origin.SetStaticOrigin();
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                XmlNodeList nlList = xmlRoot.SelectNodes(xmlEntry, nsmgr);
                foreach (XmlNode nodeLargeSupport in nlList)
                {
                    // Any listed media name containing "ISO_A3" is enough to report large-format
                    // support. The search stops at the first hit.
                    if (nodeLargeSupport.InnerText.ToString().ToUpper().Contains("ISO_A3"))
                    {
                        // Yes in value
                        oSource.value = "Yes";
                        // Set origine
                        oSource.origin = Origin.SetWSOrigin(xmlEntry, xmlDoc.BaseURI);
                        break;
                    }
                }
            }
            catch
            {
                oSource.value = "No";
                oSource.origin = Origin.SetStaticOrigin();
            }
            return oSource;
        }

        /// <summary>
        /// Obtenir le niveau d'encre actuel
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <param name="xmlPath1"></param>
        /// <param name="xmlPath2"></param>
        /// <param name="supply"></param>
        /// <returns></returns>
        private Info_Int ReadSupplyFromNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry, string xmlPath1, string xmlPath2, string supply)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return new Info_Int(-1);
            }
            // Source
            Info_Int oSource = new Info_Int(-1);
            // Par défaut
            int iLevel = -1;
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                XmlNodeList nodes = xmlRoot.SelectNodes(xmlEntry, nsmgr);
                foreach (XmlNode nodeItem in nodes)
                {
                    // Vérifier si c'est la couleur qu'il faut ou pas
                    XmlNode nodeTonner = nodeItem.SelectSingleNode(xmlPath1, nsmgr);
                    // The match is a case-insensitive substring test, so the first entry whose
                    // name contains the supply text wins. A short key can therefore match a longer
                    // name.
                    if (nodeTonner.InnerText.ToString().ToUpper().Contains(supply.ToUpper()))
                    {
                        XmlNode nodeTonnerLevel = nodeItem.SelectSingleNode(xmlPath2, nsmgr);
                        if (nodeTonnerLevel != null)
                        {
                            // A non-integer level throws, and the catch reports -1 while keeping
                            // any origin already set.
                            iLevel = System.Int32.Parse(nodeTonnerLevel.InnerText.ToString());
                            // Negative levels reported by the device are clamped to 0, so -1 from
                            // this method always means not found or unreadable.
                            if (iLevel < 0)
                            {
                                iLevel = 0;
                            }
                            // Set origine
                            oSource.origin = Origin.SetWSOrigin(xmlEntry + "/" + xmlPath2, xmlRoot.BaseURI);
                            break;
                        }
                    }
                }
            }
            catch
            {
                iLevel = -1;
            }
            oSource.value = iLevel;
            return oSource;
        }

        /// <summary>
        /// Lecture d'une information sur un consommable
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <param name="xmlPath1"></param>
        /// <param name="xmlPath2"></param>
        /// <param name="supply"></param>
        /// <returns></returns>
        private string ReadSupplyInfo(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry, string xmlPath1, string xmlPath2, string supply)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return "";
            }
            // Retourner une valeur
            string cTonner = "";
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                XmlNodeList nodes = xmlRoot.SelectNodes(xmlEntry, nsmgr);
                foreach (XmlNode nodeItem in nodes)
                {
                    // Vérifier si c'est la couleur qu'il faut ou pas
                    XmlNode nodeTonner = nodeItem.SelectSingleNode(xmlPath1, nsmgr);
                    // The match uses the same case-insensitive substring rule as the level reader.
                    // An entry without the name node aborts the search and returns an empty
                    // string.
                    if (nodeTonner.InnerText.ToString().ToUpper().Contains(supply.ToUpper()))
                    {
                        XmlNode nodeLevel = nodeItem.SelectSingleNode(xmlPath2, nsmgr);
                        if (nodeLevel != null)
                        {
                            cTonner = nodeLevel.InnerText.ToString();
                            break;
                        }
                    }
                }
            }
            catch
            {
                cTonner = "";
            }
            return cTonner;
        }

        /// <summary>
        /// Somme des compteurs lus sur les noeuds indiqués
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="nsmgr"></param>
        /// <param name="xmlEntry"></param>
        /// <param name="xmlPath1"></param>
        /// <returns></returns>
        private double ReadPlotterMeterFromNode(XmlDocument xmlDoc, XmlElement xmlRoot, XmlNamespaceManager nsmgr, string xmlEntry, string xmlPath1)
        {
            // Vérifier si le fichier XML existe ou pas
            if (xmlRoot == null)
            {
                return 0;
            }
            // Retourner une valeur
            double dRes = 0;
            double dRead = 0;
            bool bRead = false;
            // Obtenir la valeur de l'entrée indiquée
            try
            {
                // An empty node list returns 0, which cannot be told apart from a real total of
                // zero.
                XmlNodeList nodes = xmlRoot.SelectNodes(xmlEntry, nsmgr);
                foreach (XmlNode nodeItem in nodes)
                {
                    // An item missing this node throws. The catch then returns only the sum
                    // gathered so far, not 0.
                    XmlNode nodeMarker = nodeItem.SelectSingleNode(xmlPath1, nsmgr);
                    // Values are summed as invariant-style en-US floats. A marker that cannot be
                    // parsed is skipped and adds nothing.
                    bRead = double.TryParse(nodeMarker.InnerText, System.Globalization.NumberStyles.Float, new CultureInfo("en-US"), out dRead);
                    if (!bRead)
                    {
                        bRead = double.TryParse(nodeMarker.InnerText.ToString(new CultureInfo("en-US")), System.Globalization.NumberStyles.Float, new CultureInfo("en-US"), out dRead);
                    }
                    if (bRead)
                    {
                        dRes += dRead;
                    }
                }
            }
            catch
            {
                dRead = 0;
            }
            return dRes;
        }

        #endregion

        #endregion
    }
}
