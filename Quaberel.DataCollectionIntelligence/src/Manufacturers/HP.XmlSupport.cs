/*
 * Probes an HP printer for its XML device-management interface by loading DiscoveryTree.xml over
 * HTTP first and, only if that throws, over HTTPS. For the HTTPS attempt the api's SSL status is
 * switched on and then switched off again. SetXmlSupplies separately copies supply data from
 * jsonSupplyRoot into the audit record as a string. Both methods use instance state set elsewhere
 * in the class: withFullTrace, ipIndex and logManufacturer for tracing, and jsonSupplyRoot for
 * supplies.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using System;
using System.Net.Http;
using System.Xml;
using System.Xml.Serialization;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class HP
    {
  
        /// <summary>
        /// When has_supplies is false, printerinfo.XmlSupplies is left unchanged; the trace is
        /// written only for a non-empty string.
        /// </summary>
        private void SetXmlSupplies(AuditInfo printerinfo)
        {
            if (jsonSupplyRoot.has_supplies)
            {
                printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                {
                    TTrace.Log(
                       TTraceLevel.INFO,
                       string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies));
                }
            }
        }

        /// <summary>
        /// Returns true if either load succeeds; any exception from a load counts as no support,
        /// and only its message is traced.
        /// </summary>
        public bool XMLSupport(IApi api)
        {
            if (withFullTrace)
            {
                TTrace.Log(
                   TTraceLevel.INFO,
                   string.Format("[{0}] - [{1}] - [{2}] - [{3}]",
                   ipIndex, logManufacturer,
                   "HP_XMLSupport",
                   "Start"));
            }
            bool XMLSupport = false;
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                // Any failure here, such as an unreachable host or a response that is not valid
                // XML, is caught and leads to the HTTPS retry below.
                xmlDocument.Load("http://" + api.printerip + "/DevMgmt/DiscoveryTree.xml");
                XMLSupport = true;
            }
            catch (Exception ex)
            {
                if (withFullTrace)
                {
                    TTrace.Log(
                       TTraceLevel.INFO,
                       string.Format("[{0}] - [{1}] - [{2}] - [{3}]",
                       ipIndex, logManufacturer,
                       "HP_XMLSupport",
                       ex.Message));
                }
                XMLSupport = false;
            }
            if (!XMLSupport)
            {
                try
                {
                    // The finally block turns SSL off whether the HTTPS load succeeds or throws.
                    api.SSLStatusOn();
                    xmlDocument.Load("https://" + api.printerip + "/DevMgmt/DiscoveryTree.xml");
                    XMLSupport = true;
                }
                catch (Exception ex)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(
                           TTraceLevel.INFO,
                           string.Format("[{0}] - [{1}] - [{2}] - [{3}]",
                           ipIndex, logManufacturer,
                           "HP_XMLSupport",
                           ex.Message));
                    }
                    XMLSupport = false;
                }
                finally
                {
                    api.SSLStatusOff();
                }
            }
            // The closing trace includes the final result.
            if (withFullTrace)
            {
                TTrace.Log(
                   TTraceLevel.INFO,
                   string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]",
                   ipIndex, logManufacturer,
                   "HP_XMLSupport",
                   "End",
                   XMLSupport));
            }
            return XMLSupport;
        }
    }
}
