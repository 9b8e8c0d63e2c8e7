/*
 * Collects identity data, page counters, supply details and per-media usage for one device from
 * six XML documents fetched through the api, and writes them into the AuditInfo passed in.
 * ReadXmlFiles fetches each document, retrying once when the fetch returns null, and builds a
 * namespace manager for each one it got. It then runs XPath queries through helpers such as
 * ReadStringFromNode and ReadInfoIntFromNode, and prefix checks on the model name choose which
 * nodes are read and which values are derived. Supply details go to the shared jsonSupplyRoot
 * field, and the shared stopCollecte field decides whether supply levels are read. The supply
 * loops and the media loop catch their own failures so later sections still run; any other
 * exception ends the method, leaves the fields already written in place, and is logged only when
 * withFullTrace is on.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Interfaces;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Newtonsoft.Json;
using System;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class HP
    {
        /// <summary>
        /// Fills printerinfo in place and returns nothing. Every branch after the model step keys
        /// off printerinfo.PrinterModel.value and calls ToUpper on it directly, so that value must
        /// be non-null by then, whether it was set here or by the caller. Reads and writes the
        /// instance fields withFullTrace, ipIndex, logManufacturer, stopCollecte and
        /// jsonSupplyRoot.
        /// </summary>
        private void ReadXmlFiles(IApi api, AuditInfo printerinfo, bool findModel)
        {
            // withFullTrace gates the step markers written throughout this method, while
            // api.withTrace separately gates dumping each fetched document's full XML text.
            if (withFullTrace)
            {
                // Each trace line carries the [ipIndex] - [logManufacturer] prefix, so lines from
                // several devices in one log can be told apart.
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [Start]");
            }
            try
            {
                XmlDocument productConfDyn = new XmlDocument();
                XmlDocument productConfCap = new XmlDocument();
                XmlDocument mediaCap = new XmlDocument();
                XmlDocument productUsageDyn = new XmlDocument();
                XmlDocument productStatusDyn = new XmlDocument();
                XmlDocument consumableConfigDyn = new XmlDocument();
                //PRODUCT CONFIG DYN
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [ProductConfigDyn]");
                }
                // The null checks show that ReadXmlFile can return null, and a null result
                // triggers exactly one more request for the same path. A document that is still
                // null after the second attempt stays null for the rest of the method.
                productConfDyn = ReadXmlFile(api, "/DevMgmt/ProductConfigDyn.xml");
                if (productConfDyn == null) //SECOND TRY
                {
                    productConfDyn = ReadXmlFile(api, "/DevMgmt/ProductConfigDyn.xml");
                }
                // The dump runs only for a non-null document, since ConvertXmlToString is handed
                // the document itself.
                if (api.withTrace && productConfDyn != null)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [ProductConfigDyn.xml]{Environment.NewLine}{ConvertXmlToString(productConfDyn)}");
                }
                //PRODUCT CONFIG CAP
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [ProductConfigCap]");
                }
                // Same two-attempt pattern as above. In this method the capability document feeds
                // only the color printing flag read further down.
                productConfCap = ReadXmlFile(api, "/DevMgmt/ProductConfigCap.xml");
                if (productConfCap == null) //SECOND TRY
                {
                    productConfCap = ReadXmlFile(api, "/DevMgmt/ProductConfigCap.xml");
                }
                if (api.withTrace && productConfCap != null)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [ProductConfigCap.xml]{Environment.NewLine}{ConvertXmlToString(productConfCap)}");
                }
                //MEDIACAP
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [MediaCap]");
                }
                // The media capability document feeds only the large-format support value that
                // ReadLargeSupportFromNode produces.
                mediaCap = ReadXmlFile(api, "/DevMgmt/MediaCap.xml");
                if (mediaCap == null) //SECOND TRY
                {
                    mediaCap = ReadXmlFile(api, "/DevMgmt/MediaCap.xml");
                }
                if (api.withTrace && mediaCap != null)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [MediaCap.xml]{Environment.NewLine}{ConvertXmlToString(mediaCap)}");
                }
                //PRODUCTUSAGEDYN
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [ProductUsageDyn]");
                }
                // The usage document is the source of almost every counter, the scan total, the
                // plotter values, the supply levels and the per-media breakdown. If both attempts
                // fail, most of the later sections have nothing to read.
                productUsageDyn = ReadXmlFile(api, "/DevMgmt/ProductUsageDyn.xml");
                if (productUsageDyn == null) //SECOND TRY
                {
                    productUsageDyn = ReadXmlFile(api, "/DevMgmt/ProductUsageDyn.xml");
                }
                if (api.withTrace && productUsageDyn != null)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [ProductUsageDyn.xml]{Environment.NewLine}{ConvertXmlToString(productUsageDyn)}");
                }
                //PRODUCTSTATUSDYN
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [ProductStatusDyn]");
                }
                // The status document supplies only the front panel text and the alert list.
                productStatusDyn = ReadXmlFile(api, "/DevMgmt/ProductStatusDyn.xml");
                if (productStatusDyn == null) //SECOND TRY
                {
                    productStatusDyn = ReadXmlFile(api, "/DevMgmt/ProductStatusDyn.xml");
                }
                if (api.withTrace && productStatusDyn != null)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [ProductStatusDyn.xml]{Environment.NewLine}{ConvertXmlToString(productStatusDyn)}");
                }
                //CONSUMABLECONFIGDYN
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [ConsumableConfigDyn]");
                }
                // The consumable configuration document is read only by the second supply loop,
                // which fills part numbers, capacities, dates and descriptions.
                consumableConfigDyn = ReadXmlFile(api, "/DevMgmt/ConsumableConfigDyn.xml");
                if (consumableConfigDyn == null) //SECOND TRY
                {
                    consumableConfigDyn = ReadXmlFile(api, "/DevMgmt/ConsumableConfigDyn.xml");
                }
                if (api.withTrace && consumableConfigDyn != null)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [ConsumableConfigDyn.xml]{Environment.NewLine}{ConvertXmlToString(consumableConfigDyn)}");
                }
                // Root elements stay null unless their document was fetched. Each XPath query
                // below runs relative to its root, which is why the paths start with a child name
                // such as prdcfgdyn:ProductInformation and not with a slash.
                XmlElement? xmlProductConfDyn = null;
                XmlElement? xmlProductConfCap = null;
                XmlElement? xmlMediaCap = null;
                XmlElement? xmlProductUsageDyn = null;
                XmlElement? xmlProductStatusDyn = null;
                XmlElement? xmlConsumableConfigDyn = null;
                if (productConfDyn != null) { xmlProductConfDyn = productConfDyn.DocumentElement; }
                if (productConfCap != null) { xmlProductConfCap = productConfCap.DocumentElement; }
                if (mediaCap != null) { xmlMediaCap = mediaCap.DocumentElement; }
                if (productUsageDyn != null) { xmlProductUsageDyn = productUsageDyn.DocumentElement; }
                if (productStatusDyn != null) { xmlProductStatusDyn = productStatusDyn.DocumentElement; }
                if (consumableConfigDyn != null) { xmlConsumableConfigDyn = consumableConfigDyn.DocumentElement; }
                // A namespace manager exists only for a fetched document. XPath prefixes are not
                // taken from the document: every prefix used in a query must be registered on the
                // manager passed with it, or evaluation throws for an undefined prefix.
                XmlNamespaceManager? nsProductConfDyn = null;
                XmlNamespaceManager? nsProductConfCap = null;
                XmlNamespaceManager? nsMediaCap = null;
                XmlNamespaceManager? nsProductUsageDyn = null;
                XmlNamespaceManager? nsProductStatusDyn = null;
                XmlNamespaceManager? nsConsumableConfigDyn = null;
                if (productConfDyn != null)
                {
                    // The manager is built on the document's own NameTable, so its names match
                    // those of the document being queried. prdcfgdyn and prdcfgdyn2 are bound to
                    // two different namespace URIs, and the queries below mix them: the location
                    // path goes through prdcfgdyn2:ProductSettings and then
                    // prdcfgdyn:DeviceInformation.
                    nsProductConfDyn = new XmlNamespaceManager(productConfDyn.NameTable);
                    nsProductConfDyn.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
                    nsProductConfDyn.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
                    nsProductConfDyn.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                }
                if (productConfCap != null)
                {
                    // Both the dyn and cap prefixes are registered on this manager, and the color
                    // printing query below goes through prdcfgcap2.
                    nsProductConfCap = new XmlNamespaceManager(productConfCap.NameTable);
                    nsProductConfCap.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
                    nsProductConfCap.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
                    nsProductConfCap.AddNamespace("prdcfgcap", "http://www.hp.com/schemas/imaging/con/ledm/productconfigcap/2007/11/05");
                    nsProductConfCap.AddNamespace("prdcfgcap2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigcap/2009/03/16");
                    nsProductConfCap.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                }
                if (mediaCap != null)
                {
                    // The large-support query below uses the mediacap and dd prefixes from this
                    // manager.
                    nsMediaCap = new XmlNamespaceManager(mediaCap.NameTable);
                    nsMediaCap.AddNamespace("mediacap", "http://www.hp.com/schemas/imaging/con/ledm/mediacap/2007/12/13");
                    nsMediaCap.AddNamespace("mediacap2", "http://www.hp.com/schemas/imaging/con/ledm/mediacap/2009/05/21");
                    nsMediaCap.AddNamespace("ledm", "http://www.hp.com/schemas/imaging/con/ledm/2007/09/21");
                    nsMediaCap.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                }
                if (productUsageDyn != null)
                {
                    // dd2 is needed for the plotter ink and cartridge count paths, which go
                    // through dd2:CumulativeMarkingAgentUsed and dd2:CumulativeConsumableCount.
                    // pudyn covers the subunit elements and dd covers the counter leaves.
                    nsProductUsageDyn = new XmlNamespaceManager(productUsageDyn.NameTable);
                    nsProductUsageDyn.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                    nsProductUsageDyn.AddNamespace("dd2", "http://www.hp.com/schemas/imaging/con/dictionaries/2008/10/10");
                    nsProductUsageDyn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
                }
                if (productStatusDyn != null)
                {
                    // ad qualifies the alert id and severity children read from each psdyn:Alert
                    // entry.
                    nsProductStatusDyn = new XmlNamespaceManager(productStatusDyn.NameTable);
                    nsProductStatusDyn.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                    nsProductStatusDyn.AddNamespace("ad", "http://www.hp.com/schemas/imaging/con/ledm/alertdetails/2007/10/31");
                    nsProductStatusDyn.AddNamespace("psdyn", "http://www.hp.com/schemas/imaging/con/ledm/productstatusdyn/2007/10/31");
                }
                if (consumableConfigDyn != null)
                {
                    // Queries over the ConsumableInfo entries use ccdyn for the entry itself and
                    // dd for its children.
                    nsConsumableConfigDyn = new XmlNamespaceManager(consumableConfigDyn.NameTable);
                    nsConsumableConfigDyn.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                    nsConsumableConfigDyn.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");
                }
                // With findModel false this block is skipped, and the model already in printerinfo
                // drives every prefix check below.
                if (findModel)
                {
                    Info_String? result = new Info_String();
                    // MakeAndModel is tried first, and MakeAndModelBase is read only when that
                    // gives a null or empty value.
                    result = ReadStringFromNode(productConfDyn, xmlProductConfDyn, nsProductConfDyn, "prdcfgdyn:ProductInformation/dd:MakeAndModel");
                    if (string.IsNullOrEmpty(result.value)) { result = ReadStringFromNode(productConfDyn, xmlProductConfDyn, nsProductConfDyn, "prdcfgdyn:ProductInformation/dd:MakeAndModelBase"); }
                    // The result is copied only when it is non-empty, so a model already in
                    // printerinfo survives a device that reports neither node.
                    if (!string.IsNullOrEmpty(result.value))
                    {
                        // Value and origin are copied one by one into the existing PrinterModel
                        // object instead of replacing the object.
                        printerinfo.PrinterModel.value = result.value;
                        printerinfo.PrinterModel.origin = result.origin;
                    }
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [ReadData]");
                }
                // Both sides are upper-cased, so these prefix checks ignore case, and every model
                // test below uses the same idiom. For the four listed prefixes MacAddress keeps
                // whatever value it had.
                if (!printerinfo.PrinterModel.value.ToUpper().StartsWith("Color LaserJet Pro MFP M478".ToUpper())
                        && !printerinfo.PrinterModel.value.ToUpper().StartsWith("Color LaserJet Pro MFP M479".ToUpper())
                        && !printerinfo.PrinterModel.value.ToUpper().StartsWith("LaserJet Pro M404".ToUpper())
                        && !printerinfo.PrinterModel.value.ToUpper().StartsWith("LaserJet Pro M405".ToUpper()))
                {
                    // The UUID path is handed to ReadMacAddressFromNode, and its result replaces
                    // the whole MacAddress field.
                    printerinfo.MacAddress = ReadMacAddressFromNode(productConfDyn, xmlProductConfDyn, nsProductConfDyn, "prdcfgdyn:ProductInformation/dd:UUID");
                }
                // Each ReadStringFromNode call replaces the whole Info_String, value and origin
                // together, with what it read from the given path.
                printerinfo.PrinterSerialNumber = ReadStringFromNode(productConfDyn, xmlProductConfDyn, nsProductConfDyn, "prdcfgdyn:ProductInformation/dd:SerialNumber");
                printerinfo.FirmwareVersion = ReadStringFromNode(productConfDyn, xmlProductConfDyn, nsProductConfDyn, "prdcfgdyn:ProductInformation/dd:Version/dd:Revision");
                // When Revision is empty, the firmware version falls back to the Date node with
                // every dash removed. For example, a Date of x-y-z becomes xyz. The origin then
                // points at the Date read, not at Revision.
                if (string.IsNullOrEmpty(printerinfo.FirmwareVersion.value))
                {
                    printerinfo.FirmwareVersion = ReadStringFromNode(productConfDyn, xmlProductConfDyn, nsProductConfDyn, "prdcfgdyn:ProductInformation/dd:Version/dd:Date");
                    printerinfo.FirmwareVersion.value = printerinfo.FirmwareVersion.value.Replace("-", "");
                }
                // ProductNumber fills PrinterModelNumber, which is separate from the model name
                // used in the prefix checks.
                printerinfo.PrinterModelNumber = ReadStringFromNode(productConfDyn, xmlProductConfDyn, nsProductConfDyn, "prdcfgdyn:ProductInformation/dd:ProductNumber");
                // The install date comes from the ServiceID node through its own reader,
                // ReadInstalledDateFromNode.
                printerinfo.InstallDate = ReadInstalledDateFromNode(productConfDyn, xmlProductConfDyn, nsProductConfDyn, "prdcfgdyn:ProductInformation/dd:ServiceID");
                printerinfo.PrinterLocation = ReadStringFromNode(productConfDyn, xmlProductConfDyn, nsProductConfDyn, "prdcfgdyn2:ProductSettings/prdcfgdyn:DeviceInformation/dd:DeviceLocation");
                // DuplexUnit is normalized: 'installed' in any case becomes Yes, and every other
                // value, including an empty read, becomes an empty string. That empty string is
                // what triggers the second source below.
                printerinfo.DuplexSupport = ReadStringFromNode(productConfDyn, xmlProductConfDyn, nsProductConfDyn, "prdcfgdyn:ProductInformation/dd:DuplexUnit");
                if (printerinfo.DuplexSupport.value.ToUpper() == "INSTALLED") { printerinfo.DuplexSupport.value = "Yes"; } else { printerinfo.DuplexSupport.value = ""; }
                if (printerinfo.DuplexSupport.value == "")
                {
                    // Fallback source: a non-empty Duplex setting maps to Yes when it reads
                    // 'enabled' in any case, and to No otherwise. An empty read is left unchanged.
                    printerinfo.DuplexSupport = ReadStringFromNode(productConfDyn, xmlProductConfDyn, nsProductConfDyn, "prdcfgdyn2:ProductSettings/dd:Duplex");
                    if (!string.IsNullOrEmpty(printerinfo.DuplexSupport.value))
                    {
                        if (printerinfo.DuplexSupport.value.ToUpper() == "ENABLED") { printerinfo.DuplexSupport.value = "Yes"; } else { printerinfo.DuplexSupport.value = "No"; }
                    }
                }
                // ColorSupport's value is later compared with the exact string Yes before the
                // color print total is derived, so the text ReadSupportColorFromNode returns
                // matters there.
                printerinfo.ColorSupport = ReadSupportColorFromNode(productConfCap, xmlProductConfCap, nsProductConfCap, "prdcfgcap2:ProductInformationCap/prdcfgcap2:ColorPrinting");
                // LargeSupport is decided from the MediaSizeName entries of the media capability
                // document.
                printerinfo.LargeSupport = ReadLargeSupportFromNode(mediaCap, xmlMediaCap, nsMediaCap, "mediacap:MediaSizeNameSupport/dd:MediaSizeName");
                // FrontPanel takes the LocString text of the current status element.
                printerinfo.FrontPanel = ReadStringFromNode(productStatusDyn, xmlProductStatusDyn, nsProductStatusDyn, "psdyn:Status/psdyn:LocString");
                // Each psdyn:Alert entry is read with its ad:ProductStatusAlertID and ad:Severity
                // children to build the Alert value.
                printerinfo.Alert = ReadAlertFromNode(productStatusDyn, xmlProductStatusDyn, nsProductStatusDyn, "psdyn:AlertTable/psdyn:Alert", "ad:ProductStatusAlertID", "ad:Severity");
                // The counter source is chosen by the first rule that matches. The first three
                // prefixes read the plain PrinterSubunit counters, and the next two read
                // monochrome only. Otherwise the A4-equivalent counters are used when their total
                // exists, and the plain counters are the last resort. The first and last branches
                // read the same nodes, so the first only decides that these prefixes skip the
                // A4-equivalent check.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Officejet 6500".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("Officejet 7500".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("Officejet 7510".ToUpper()))
                {
                    // These reads use ReadInfoIntFromNode on the plain PrinterSubunit counters,
                    // not on the A4-equivalent ones.
                    printerinfo.EngineCount = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:TotalImpressions");
                    printerinfo.TotalMono = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:MonochromeImpressions");
                    printerinfo.TotalColor = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:ColorImpressions");
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("LaserJet Pro M404".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("LaserJet Pro M405".ToUpper()))
                {
                    // For these prefixes EngineCount and TotalMono both come from
                    // MonochromeImpressions. TotalColor is not assigned here, so it keeps whatever
                    // printerinfo already held.
                    printerinfo.EngineCount = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:MonochromeImpressions");
                    printerinfo.TotalMono = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:MonochromeImpressions");
                }
                else if (XMLExistNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:A4EquivalentImpressions/dd:TotalImpressions"))
                {
                    // The A4-equivalent nodes are read with ReadInfoIntFromNodeDouble.
                    // XMLExistNode checked only the TotalImpressions node, so the mono and color
                    // reads go ahead even when their own nodes are absent.
                    printerinfo.EngineCount = ReadInfoIntFromNodeDouble(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:A4EquivalentImpressions/dd:TotalImpressions");
                    printerinfo.TotalMono = ReadInfoIntFromNodeDouble(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:A4EquivalentImpressions/dd:MonochromeImpressions");
                    printerinfo.TotalColor = ReadInfoIntFromNodeDouble(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:A4EquivalentImpressions/dd:ColorImpressions");
                }
                else
                {
                    // Last resort when no A4-equivalent total exists; it reads the same plain
                    // counters as the first branch.
                    printerinfo.EngineCount = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:TotalImpressions");
                    printerinfo.TotalMono = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:MonochromeImpressions");
                    printerinfo.TotalColor = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:ColorImpressions");
                }

                //DUPLEX SIMPLEX
                printerinfo.TotalSimplex = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:SimplexSheets");
                // Both sheet counts are read before the derivation below, which needs TotalDuplex
                // as the device reported it.
                printerinfo.TotalDuplex = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/dd:DuplexSheets");
                // When the simplex count reads zero, it is derived from the engine total. Example:
                // EngineCount 1000 and DuplexSheets 150 give TotalDuplex 300 and TotalSimplex 1000
                // - 300 = 700. TotalDuplex keeps its doubled value afterwards, and its origin is
                // not changed.
                if (printerinfo.TotalSimplex.value == 0)
                {
                    printerinfo.TotalDuplex.value = printerinfo.TotalDuplex.value * 2; //Duplex sheet = 2 pages
                    printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                    // SetCalcOrigin records the formula text instead of a document path, which
                    // marks the value as computed.
                    printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                }

                //PRINT COPY FAX
                if (XMLExistNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrintApplicationSubunit/pudyn:A4EquivalentImpressions/dd:TotalImpressions"))
                {
                    // Each of the seven application counters prefers the A4-equivalent node, read
                    // as a double through ReadInfoIntFromNodeDouble, and falls back to the plain
                    // impressions node when the A4 one is absent. Under the application subunits
                    // the A4EquivalentImpressions element carries the pudyn prefix, unlike the dd
                    // prefix used under PrinterSubunit, so each path must keep the prefix the
                    // device uses at that level.
                    printerinfo.TotalPrint = ReadInfoIntFromNodeDouble(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrintApplicationSubunit/pudyn:A4EquivalentImpressions/dd:TotalImpressions");
                }
                else
                {
                    printerinfo.TotalPrint = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrintApplicationSubunit/dd:TotalImpressions");
                }
                if (XMLExistNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrintApplicationSubunit/pudyn:A4EquivalentImpressions/dd:MonochromeImpressions"))
                {
                    printerinfo.TotalPrintMono = ReadInfoIntFromNodeDouble(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrintApplicationSubunit/pudyn:A4EquivalentImpressions/dd:MonochromeImpressions");
                }
                else
                {
                    printerinfo.TotalPrintMono = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrintApplicationSubunit/dd:MonochromeImpressions");
                }
                if (XMLExistNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrintApplicationSubunit/pudyn:A4EquivalentImpressions/dd:ColorImpressions"))
                {
                    printerinfo.TotalPrintColor = ReadInfoIntFromNodeDouble(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrintApplicationSubunit/pudyn:A4EquivalentImpressions/dd:ColorImpressions");
                }
                else
                {
                    printerinfo.TotalPrintColor = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrintApplicationSubunit/dd:ColorImpressions");
                }
                // Copy counters follow the same preference order as print, read from
                // CopyApplicationSubunit.
                if (XMLExistNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:CopyApplicationSubunit/pudyn:A4EquivalentImpressions/dd:TotalImpressions"))
                {
                    printerinfo.TotalCopy = ReadInfoIntFromNodeDouble(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:CopyApplicationSubunit/pudyn:A4EquivalentImpressions/dd:TotalImpressions");
                }
                else
                {
                    printerinfo.TotalCopy = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:CopyApplicationSubunit/dd:TotalImpressions");
                }
                if (XMLExistNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:CopyApplicationSubunit/pudyn:A4EquivalentImpressions/dd:MonochromeImpressions"))
                {
                    printerinfo.TotalCopyMono = ReadInfoIntFromNodeDouble(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:CopyApplicationSubunit/pudyn:A4EquivalentImpressions/dd:MonochromeImpressions");
                }
                else
                {
                    printerinfo.TotalCopyMono = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:CopyApplicationSubunit/dd:MonochromeImpressions");
                }
                if (XMLExistNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:CopyApplicationSubunit/pudyn:A4EquivalentImpressions/dd:ColorImpressions"))
                {
                    printerinfo.TotalCopyColor = ReadInfoIntFromNodeDouble(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:CopyApplicationSubunit/pudyn:A4EquivalentImpressions/dd:ColorImpressions");
                }
                else
                {
                    printerinfo.TotalCopyColor = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:CopyApplicationSubunit/dd:ColorImpressions");
                }
                if (XMLExistNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:FaxApplicationSubunit/pudyn:A4EquivalentImpressions/dd:TotalImpressions"))
                {
                    printerinfo.TotalFax = ReadInfoIntFromNodeDouble(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:FaxApplicationSubunit/pudyn:A4EquivalentImpressions/dd:TotalImpressions");
                }
                else
                {
                    // Fax has only a total counter; no mono or color split is read for it.
                    printerinfo.TotalFax = ReadInfoIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:FaxApplicationSubunit/dd:TotalImpressions");
                }
                // Print mono is derived only when its read value is zero: TotalMono minus the copy
                // mono count minus the whole fax total. Example: 800 - 100 - 20 gives 680. All
                // three inputs must already be set, which is why this comes after the fax read.
                if (printerinfo.TotalPrintMono.value == 0)
                {
                    printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value - printerinfo.TotalCopyMono.value - printerinfo.TotalFax.value;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono-TotalCopyMono-TotalFax");
                }
                // The color print total is derived only when ColorSupport is exactly Yes and the
                // read value is zero. Example: TotalColor 500 and TotalCopyColor 120 give 380. Fax
                // is not subtracted on the color side.
                if (printerinfo.ColorSupport.value == "Yes" && printerinfo.TotalPrintColor.value == 0)
                {
                    printerinfo.TotalPrintColor.value = printerinfo.TotalColor.value - printerinfo.TotalCopyColor.value;
                    printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("TotalColor-TotalCopyColor");
                }
                // TotalScan is reset first because the two reads below are added to it. Example:
                // 120 ADF images plus 30 flatbed images give 150. When the usage document is
                // missing, TotalScan stays 0 and its origin is not set.
                printerinfo.TotalScan.value = 0;
                if (productUsageDyn != null)
                {
                    printerinfo.TotalScan.value = printerinfo.TotalScan.value + ReadIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ScannerEngineSubunit/dd:AdfImages");
                    printerinfo.TotalScan.value = printerinfo.TotalScan.value + ReadIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ScannerEngineSubunit/dd:FlatbedImages");
                    // Because the total comes from two nodes, the origin joins both element names
                    // with a plus sign, and it takes the BaseURI of the root element.
                    printerinfo.TotalScan.origin = Origin.SetWSOrigin("dd:AdfImages+dd:FlatbedImages", xmlProductUsageDyn.BaseURI);
                }

                // For this one prefix, HPEngineCycle is read from TotalImpressions under the pudyn
                // prefix. That is a different element from the dd:TotalImpressions used for
                // EngineCount.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T520".ToUpper()))
                {
                    if (productUsageDyn != null)
                    {
                        printerinfo.HPEngineCycle.value = ReadIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/pudyn:TotalImpressions");
                        printerinfo.HPEngineCycle.origin = Origin.SetWSOrigin("pudyn:PrinterSubunit/pudyn:TotalImpressions", xmlProductUsageDyn.BaseURI);
                    }
                }
                //PLOTTER
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T120".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T520".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T730".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T830".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T920".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T1600".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet XL 3600".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 5000".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 5100".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 8000".ToUpper()))
                {
                    // For the listed wide-format prefixes, ink consumption is read from the
                    // cumulative marking agent ValueFloat, and its origin records that same path.
                    if (productUsageDyn != null)
                    {
                        printerinfo.PlotterInkConsumtion.value = ReadIntFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/pudyn:UsageByMarkingAgent/dd2:CumulativeMarkingAgentUsed/dd:ValueFloat");
                        printerinfo.PlotterInkConsumtion.origin = Origin.SetWSOrigin("pudyn:PrinterSubunit/pudyn:UsageByMarkingAgent/dd2:CumulativeMarkingAgentUsed/dd:ValueFloat", xmlProductUsageDyn.BaseURI);
                    }
                }

                // stopCollecte is an instance field, and it is assigned here only for models that
                // ModelMatcher.ModelEquals does not match against specialModels. A matched model
                // keeps the value left by earlier code, so for those models supply levels are read
                // only if that value is already false.
                string[] specialModels = { "OfficeJet Pro 8020 series" };
                if (!ModelMatcher.ModelEquals(printerinfo, specialModels))
                {
                    stopCollecte = XMLSupplyValid(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ConsumableSubunit/pudyn:Consumable", "dd:ConsumableState");
                }
                if (!stopCollecte)
                {
                    // Each call gets the consumable list path, the MarkerColor child, the raw
                    // percentage child and a color name, and its result replaces the whole color
                    // field, value and origin.
                    printerinfo.Black = ReadSupplyFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ConsumableSubunit/pudyn:Consumable", "dd:MarkerColor", "dd:ConsumableRawPercentageLevelRemaining", "Black");

                    // For this prefix Black is read a second time with MatteBlack, and that read
                    // overwrites the first one.
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet XL 3600".ToUpper()))
                    {
                        printerinfo.Black = ReadSupplyFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ConsumableSubunit/pudyn:Consumable", "dd:MarkerColor", "dd:ConsumableRawPercentageLevelRemaining", "MatteBlack");
                    }
                    printerinfo.Cyan = ReadSupplyFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ConsumableSubunit/pudyn:Consumable", "dd:MarkerColor", "dd:ConsumableRawPercentageLevelRemaining", "Cyan");
                    printerinfo.Magenta = ReadSupplyFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ConsumableSubunit/pudyn:Consumable", "dd:MarkerColor", "dd:ConsumableRawPercentageLevelRemaining", "Magenta");
                    printerinfo.Yellow = ReadSupplyFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ConsumableSubunit/pudyn:Consumable", "dd:MarkerColor", "dd:ConsumableRawPercentageLevelRemaining", "Yellow");
                }

                // This block has its own try, so a failure here is logged and the remaining
                // sections still run.
                try
                {
                    string pagesRemaining = string.Empty;
                    string pagesRemainingSymbol = string.Empty;
                    string serial = string.Empty;
                    string totalImpressions = string.Empty;
                    XmlNode nodeSearch = null;
                    XmlNode node = null;
                    if (xmlProductUsageDyn != null)
                    {
                        // SelectNodes runs relative to the usage root with the usage namespace
                        // manager, so each item is one pudyn:Consumable element.
                        XmlNodeList nodeList = xmlProductUsageDyn.SelectNodes("pudyn:ConsumableSubunit/pudyn:Consumable", nsProductUsageDyn);
                        foreach (XmlNode item in nodeList)
                        {
                            //Init var
                            pagesRemaining = string.Empty;
                            // These are reset for every entry, so an entry missing a child sends
                            // an empty string and not the previous entry's value.
                            pagesRemainingSymbol = string.Empty;
                            serial = string.Empty;
                            totalImpressions = string.Empty;
                            // nodeSearch holds the MarkerColor element used for matching; the
                            // counters come from other children of the same entry.
                            nodeSearch = item.SelectSingleNode("dd:MarkerColor", nsProductUsageDyn);
                            node = item.SelectSingleNode("dd:EstimatedPagesRemaining", nsProductUsageDyn);
                            if (node != null) { pagesRemaining = node.InnerText.ToString(); }
                            node = item.SelectSingleNode("dd:ApproximatePagesRemainingSymbol", nsProductUsageDyn);
                            if (node != null) { pagesRemainingSymbol = node.InnerText.ToString(); }
                            node = item.SelectSingleNode("dd:SupplySerialNumber", nsProductUsageDyn);
                            if (node != null) { serial = node.InnerText.ToString(); }
                            node = item.SelectSingleNode("dd:TotalImpressions", nsProductUsageDyn);
                            if (node != null) { totalImpressions = node.InnerText.ToString(); }
                            // Matching uses Contains on upper-cased text. A marker name holding
                            // one of the four words, such as MatteBlack, feeds that color, and a
                            // name holding two of them feeds both. When several entries match one
                            // color, the last one in document order wins.
                            if (nodeSearch != null)
                            {
                                if (nodeSearch.InnerText.ToString().ToUpper().Contains("Black".ToUpper()))
                                {
                                    jsonSupplyRoot.SetBlackPagesRemaining(pagesRemaining);
                                    jsonSupplyRoot.SetBlackPagesRemainingSymbol(pagesRemainingSymbol);
                                    jsonSupplyRoot.SetBlackSerial(serial);
                                    jsonSupplyRoot.SetBlackPagesPrinted(totalImpressions);
                                }
                                if (nodeSearch.InnerText.ToString().ToUpper().Contains("Cyan".ToUpper()))
                                {
                                    jsonSupplyRoot.SetCyanPagesRemaining(pagesRemaining);
                                    jsonSupplyRoot.SetCyanPagesRemainingSymbol(pagesRemainingSymbol);
                                    jsonSupplyRoot.SetCyanSerial(serial);
                                    jsonSupplyRoot.SetCyanPagesPrinted(totalImpressions);
                                }
                                if (nodeSearch.InnerText.ToString().ToUpper().Contains("Magenta".ToUpper()))
                                {
                                    jsonSupplyRoot.SetMagentaPagesRemaining(pagesRemaining);
                                    jsonSupplyRoot.SetMagentaPagesRemainingSymbol(pagesRemainingSymbol);
                                    jsonSupplyRoot.SetMagentaSerial(serial);
                                    jsonSupplyRoot.SetMagentaPagesPrinted(totalImpressions);
                                }
                                if (nodeSearch.InnerText.ToString().ToUpper().Contains("Yellow".ToUpper()))
                                {
                                    jsonSupplyRoot.SetYellowPagesRemaining(pagesRemaining);
                                    jsonSupplyRoot.SetYellowPagesRemainingSymbol(pagesRemainingSymbol);
                                    jsonSupplyRoot.SetYellowSerial(serial);
                                    jsonSupplyRoot.SetYellowPagesPrinted(totalImpressions);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logged only with full trace; otherwise the failure passes silently, and
                    // whatever was set in jsonSupplyRoot before it stays.
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [{ex.Message}]");
                    }
                }

                //JSON CONSUMABLE V2
                try
                {
                    // This second pass runs after the first, so its serial setters overwrite the
                    // serials taken from the usage document. A matching entry without SerialNumber
                    // overwrites with an empty string.
                    string serialNumber = string.Empty;
                    string lastUse = string.Empty;
                    string lastLeft = string.Empty;
                    string productNumber = string.Empty;
                    string capacity = string.Empty;
                    string desc = string.Empty;
                    string partDesc = string.Empty;
                    XmlNode nodeSearch = null;
                    XmlNode node = null;
                    if (xmlConsumableConfigDyn != null)
                    {
                        // Each ConsumableInfo entry is matched on ConsumableFamilyName, in the
                        // same way as the first pass. Installation/Date goes to the First setter
                        // and ConsumableLastUsedDate to the Last setter.
                        XmlNodeList nodeList = xmlConsumableConfigDyn.SelectNodes("ccdyn:ConsumableInfo", nsConsumableConfigDyn);
                        foreach (XmlNode item in nodeList)
                        {
                            //Init var
                            serialNumber = string.Empty;
                            lastUse = string.Empty;
                            lastLeft = string.Empty;
                            productNumber = string.Empty;
                            capacity = string.Empty;
                            desc = string.Empty;
                            partDesc = string.Empty;
                            nodeSearch = item.SelectSingleNode("dd:ConsumableFamilyName", nsConsumableConfigDyn);
                            node = item.SelectSingleNode("dd:SerialNumber", nsConsumableConfigDyn);
                            if (node != null) { serialNumber = node.InnerText.ToString(); }
                            node = item.SelectSingleNode("dd:ConsumableLastUsedDate", nsConsumableConfigDyn);
                            if (node != null) { lastUse = node.InnerText.ToString(); }
                            // The nested path dd:Installation/dd:Date is evaluated relative to the
                            // current entry.
                            node = item.SelectSingleNode("dd:Installation/dd:Date", nsConsumableConfigDyn);
                            if (node != null) { lastLeft = node.InnerText.ToString(); }
                            node = item.SelectSingleNode("dd:ProductNumber", nsConsumableConfigDyn);
                            if (node != null) { productNumber = node.InnerText.ToString(); }
                            // Capacity is the ValueInt inside ConsumableEstimatedPages, passed on
                            // as text.
                            node = item.SelectSingleNode("dd:ConsumableEstimatedPages/dd:ValueInt", nsConsumableConfigDyn);
                            if (node != null) { capacity = node.InnerText.ToString(); }
                            // FamilyName and ProductNumber are each read a second time into desc
                            // and partDesc, and these are joined with a space for the description.
                            // Example: family Black Cartridge and product number X1 give Black
                            // Cartridge X1. With both missing, the description is a single space.
                            node = item.SelectSingleNode("dd:ConsumableFamilyName", nsConsumableConfigDyn);
                            if (node != null) { desc = node.InnerText.ToString(); }
                            node = item.SelectSingleNode("dd:ProductNumber", nsConsumableConfigDyn);
                            if (node != null) { partDesc = node.InnerText.ToString(); }
                            if (nodeSearch != null)
                            {
                                if (nodeSearch.InnerText.ToString().ToUpper().Contains("Black".ToUpper()))
                                {
                                    jsonSupplyRoot.SetBlackSerial(serialNumber);
                                    jsonSupplyRoot.SetBlackLast(lastUse);
                                    jsonSupplyRoot.SetBlackFirst(lastLeft);
                                    jsonSupplyRoot.SetBlackPartNumber(productNumber);
                                    jsonSupplyRoot.SetBlackCapacity(capacity);
                                    jsonSupplyRoot.SetBlackDescription(desc + " " + partDesc);
                                }
                                if (nodeSearch.InnerText.ToString().ToUpper().Contains("Cyan".ToUpper()))
                                {
                                    jsonSupplyRoot.SetCyanSerial(serialNumber);
                                    jsonSupplyRoot.SetCyanLast(lastUse);
                                    jsonSupplyRoot.SetCyanFirst(lastLeft);
                                    jsonSupplyRoot.SetCyanPartNumber(productNumber);
                                    jsonSupplyRoot.SetCyanCapacity(capacity);
                                    jsonSupplyRoot.SetCyanDescription(desc + " " + partDesc);
                                }
                                if (nodeSearch.InnerText.ToString().ToUpper().Contains("Magenta".ToUpper()))
                                {
                                    jsonSupplyRoot.SetMagentaSerial(serialNumber);
                                    jsonSupplyRoot.SetMagentaLast(lastUse);
                                    jsonSupplyRoot.SetMagentaFirst(lastLeft);
                                    jsonSupplyRoot.SetMagentaPartNumber(productNumber);
                                    jsonSupplyRoot.SetMagentaCapacity(capacity);
                                    jsonSupplyRoot.SetMagentaDescription(desc + " " + partDesc);
                                }
                                if (nodeSearch.InnerText.ToString().ToUpper().Contains("Yellow".ToUpper()))
                                {
                                    jsonSupplyRoot.SetYellowSerial(serialNumber);
                                    jsonSupplyRoot.SetYellowLast(lastUse);
                                    jsonSupplyRoot.SetYellowFirst(lastLeft);
                                    jsonSupplyRoot.SetYellowPartNumber(productNumber);
                                    jsonSupplyRoot.SetYellowCapacity(capacity);
                                    jsonSupplyRoot.SetYellowDescription(desc + " " + partDesc);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Same handling as the first supply pass: the error is logged only with full
                    // trace, and processing continues.
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [{ex.Message}]");
                    }
                }
                //PLOTTER
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T120".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T520".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T730".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T830".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T920".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T1600".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet XL 3600".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 5000".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 5100".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 8000".ToUpper()))
                {
                    //T1600 no black
                    if (!printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T1600".ToUpper()))
                    {
                        // The prefix excluded just above skips the cartridge counts entirely but
                        // still gets the area meters below.
                        if (productUsageDyn != null)
                        {
                            // Each ReadSupplyInfo call returns the CumulativeConsumableCount text
                            // for the color it is given. For the MatteBlack prefix, the black
                            // value is replaced by the MatteBlack entry's count.
                            string blackCartridge = ReadSupplyInfo(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ConsumableSubunit/pudyn:Consumable", "dd:MarkerColor", "dd2:CumulativeConsumableCount", "Black");
                            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet XL 3600".ToUpper()))
                            {
                                blackCartridge = ReadSupplyInfo(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ConsumableSubunit/pudyn:Consumable", "dd:MarkerColor", "dd2:CumulativeConsumableCount", "MatteBlack");
                            }
                            string cyanCartridge = ReadSupplyInfo(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ConsumableSubunit/pudyn:Consumable", "dd:MarkerColor", "dd2:CumulativeConsumableCount", "Cyan");
                            string magentaCartridge = ReadSupplyInfo(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ConsumableSubunit/pudyn:Consumable", "dd:MarkerColor", "dd2:CumulativeConsumableCount", "Magenta");
                            string yellowCartridge = ReadSupplyInfo(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:ConsumableSubunit/pudyn:Consumable", "dd:MarkerColor", "dd2:CumulativeConsumableCount", "Yellow");
                            // The four strings go into the JSON object without quotes, so each
                            // must already be JSON number text. The doubled braces are
                            // string.Format escapes for literal braces. Example: counts 3, 2, 2
                            // and 1 give black 3, cyan 2, magenta 2 and yellow 1, followed by a
                            // fixed last_check literal.
                            printerinfo.PlotterNumberCartridge.value = string.Format("{{\"black\": {0}, \"cyan\": {1}, \"magenta\": {2}, \"yellow\": {3}, \"last_check\": \"1900-01-01T00:00:00\"}}", blackCartridge, cyanCartridge, magentaCartridge, yellowCartridge);
                            // The origin takes BaseURI from the document itself, not from the root
                            // element used by the other origins.
                            printerinfo.PlotterNumberCartridge.origin = Origin.SetWSOrigin("pudyn:ConsumableSubunit/pudyn:Consumable/dd2:CumulativeConsumableCount", productUsageDyn.BaseURI);
                        }
                    }
                    // dblTotal stays 0 when nothing is read, and that leaves both area fields
                    // unset below.
                    double dblTotal = 0;
                    // These five prefixes read TotalAreaUsed under the UsageByMediaKey entries;
                    // the other plotter prefixes read TotalImpressions under the
                    // UsageByMediaSourceTypeAndPrintQuality entries.
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet T1600".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("DesignJet XL 3600".ToUpper())
                            || printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 5000".ToUpper())
                            || printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 5100".ToUpper())
                            || printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 8000".ToUpper()))
                    {
                        dblTotal = ReadPlotterMeterFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/pudyn:UsageByMediaKey", "pudyn:TotalAreaUsed/dd:ValueFloat");
                    }
                    else
                    {
                        dblTotal = ReadPlotterMeterFromNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrinterSubunit/pudyn:UsageByMediaSourceTypeAndPrintQuality", "dd:TotalImpressions");
                    }
                    // The productUsageDyn check guards the BaseURI reads in the origins below.
                    if (dblTotal > 0 && productUsageDyn != null)
                    {
                        // Both areas come from the same total divided by fixed divisors, rounded
                        // to two decimals with midpoints rounded away from zero. Example: a total
                        // of 3100 gives 3100 / 1550 = 2.00 for PlotterSquareMeter, and 3100 / 144
                        // = 21.527..., rounded to 21.53, for PlotterSquareFeet.
                        printerinfo.PlotterSquareMeter.value = Math.Round(dblTotal / 1550, 2, MidpointRounding.AwayFromZero);
                        printerinfo.PlotterSquareMeter.origin = Origin.SetWSOrigin("pudyn:PrinterSubunit/pudyn:UsageByMediaSourceTypeAndPrintQuality/dd:TotalImpressions", productUsageDyn.BaseURI);
                        printerinfo.PlotterSquareFeet.value = Math.Round(dblTotal / 144, 2, MidpointRounding.AwayFromZero);
                        printerinfo.PlotterSquareFeet.origin = Origin.SetWSOrigin("pudyn:PrinterSubunit/pudyn:UsageByMediaSourceTypeAndPrintQuality/dd:TotalImpressions", productUsageDyn.BaseURI);
                    }
                }
                //TEMPORARY RESET VALUE
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 5000".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 5100".ToUpper())
                        || printerinfo.PrinterModel.value.ToUpper().StartsWith("PageWide XL 8000".ToUpper()))
                {
                    // For the three listed prefixes, every page counter read or derived above is
                    // replaced by a fresh Info_Int, which drops both values and origins. This must
                    // stay after the simplex and print-mono derivations, because moving it earlier
                    // would let them refill the fields.
                    printerinfo.EngineCount = new Info_Int();
                    printerinfo.TotalMono = new Info_Int();
                    printerinfo.TotalColor = new Info_Int();
                    printerinfo.TotalPrint = new Info_Int();
                    printerinfo.TotalPrintMono = new Info_Int();
                    printerinfo.TotalPrintColor = new Info_Int();
                    printerinfo.TotalCopy = new Info_Int();
                    printerinfo.TotalCopyMono = new Info_Int();
                    printerinfo.TotalCopyColor = new Info_Int();
                    printerinfo.TotalSimplex = new Info_Int();
                    printerinfo.TotalDuplex = new Info_Int();
                }
                //MEDIA
                if (XMLExistNode(productUsageDyn, xmlProductUsageDyn, nsProductUsageDyn, "pudyn:PrintApplicationSubunit/pudyn:UsageByMedia"))
                {
                    // -1 marks a bucket that no UsageByMedia entry has reached yet. Only buckets
                    // above -1 are copied into printerinfo at the end, so a bucket left at -1
                    // keeps printerinfo's existing field.
                    int iNormalPrinting = -1;
                    int iMediumPrinting = -1;
                    int iNormalPrintingMono = -1;
                    int iMediumPrintingMono = -1;
                    int iNormalPrintingColor = -1;
                    int iMediumPrintingColor = -1;
                    int iNormalCopying = -1;
                    int iMediumCopying = -1;
                    int iNormalCopyingMono = -1;
                    int iMediumCopyingMono = -1;
                    int iNormalCopyingColor = -1;
                    int iMediumCopyingColor = -1;
                    int tempTotal = 0;
                    int tempMono = 0;
                    int tempColor = 0;

                    try
                    {
                        XmlNode node = null;
                        string mediaSizename = string.Empty;
                        if (xmlProductUsageDyn != null)
                        {
                            // Print usage: each UsageByMedia entry under PrintApplicationSubunit
                            // is sorted into a bucket by its MediaSizeName.
                            XmlNodeList nodeList = xmlProductUsageDyn.SelectNodes("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", nsProductUsageDyn);
                            foreach (XmlNode item in nodeList)
                            {
                                //Init var
                                mediaSizename = string.Empty;
                                // Entries without a MediaSizeName are skipped. The name is
                                // lower-cased so the size tokens below match in any case.
                                node = item.SelectSingleNode("dd:MediaSizeName", nsProductUsageDyn);
                                if (node != null)
                                {
                                    mediaSizename = node.InnerText.ToString().ToLower();
                                    // The node overload of ReadIntFromNode reads each counter
                                    // relative to the current entry. A read of -1 or lower adds
                                    // nothing, because the ternary puts 0 in its place.
                                    tempTotal = ReadIntFromNode(item, nsProductUsageDyn, "dd:TotalImpressions");
                                    tempMono = ReadIntFromNode(item, nsProductUsageDyn, "dd:MonochromeImpressions");
                                    tempColor = ReadIntFromNode(item, nsProductUsageDyn, "dd:ColorImpressions");
                                    // A name containing any of these tokens counts as large media,
                                    // and every other name counts as normal. Example: a name
                                    // containing legal goes to the large buckets, and one
                                    // containing only letter goes to the normal ones.
                                    if (mediaSizename.Contains("legal")
                                            || mediaSizename.Contains("a3")
                                            || mediaSizename.Contains("a2")
                                            || mediaSizename.Contains("a1")
                                            || mediaSizename.Contains("a0")
                                            || mediaSizename.Contains("8k")
                                            || mediaSizename.Contains("b4")
                                            || mediaSizename.Contains("b3")
                                            || mediaSizename.Contains("b2")
                                            || mediaSizename.Contains("b1")
                                            || mediaSizename.Contains("b0")
                                            || mediaSizename.Contains("ledger"))
                                    {
                                        //LARGE
                                        iMediumPrinting = Math.Max(iMediumPrinting, 0) + ((tempTotal > -1) ? tempTotal : 0);
                                        // Math.Max turns the -1 start into 0 on the first matching
                                        // entry, and then the entry's count is added. Example:
                                        // large entries of 40 and 60 take iMediumPrinting from -1
                                        // to 40 and then to 100. A single entry reading 0 still
                                        // lifts the bucket to 0, so that bucket is reported.
                                        iMediumPrintingMono = Math.Max(iMediumPrintingMono, 0) + ((tempMono > -1) ? tempMono : 0);
                                        iMediumPrintingColor = Math.Max(iMediumPrintingColor, 0) + ((tempColor > -1) ? tempColor : 0);
                                    }
                                    else
                                    {
                                        //NORMAL
                                        iNormalPrinting = Math.Max(iNormalPrinting, 0) + ((tempTotal > -1) ? tempTotal : 0);
                                        iNormalPrintingMono = Math.Max(iNormalPrintingMono, 0) + ((tempMono > -1) ? tempMono : 0);
                                        iNormalPrintingColor = Math.Max(iNormalPrintingColor, 0) + ((tempColor > -1) ? tempColor : 0);
                                    }
                                }
                            }
                        }
                        if (xmlProductUsageDyn != null)
                        {
                            // Copy usage runs the same sorting into the copy buckets, reusing
                            // node, mediaSizename and the temp counters.
                            XmlNodeList nodeList = xmlProductUsageDyn.SelectNodes("pudyn:CopyApplicationSubunit/pudyn:UsageByMedia", nsProductUsageDyn);
                            foreach (XmlNode item in nodeList)
                            {
                                //Init var
                                mediaSizename = string.Empty;
                                node = item.SelectSingleNode("dd:MediaSizeName", nsProductUsageDyn);
                                if (node != null)
                                {
                                    mediaSizename = node.InnerText.ToString().ToLower();
                                    tempTotal = ReadIntFromNode(item, nsProductUsageDyn, "dd:TotalImpressions");
                                    tempMono = ReadIntFromNode(item, nsProductUsageDyn, "dd:MonochromeImpressions");
                                    tempColor = ReadIntFromNode(item, nsProductUsageDyn, "dd:ColorImpressions");
                                    // Same token list as the print loop. A change to one list
                                    // belongs in both, or print and copy would sort the same size
                                    // differently.
                                    if (mediaSizename.Contains("legal")
                                            || mediaSizename.Contains("a3")
                                            || mediaSizename.Contains("a2")
                                            || mediaSizename.Contains("a1")
                                            || mediaSizename.Contains("a0")
                                            || mediaSizename.Contains("8k")
                                            || mediaSizename.Contains("b4")
                                            || mediaSizename.Contains("b3")
                                            || mediaSizename.Contains("b2")
                                            || mediaSizename.Contains("b1")
                                            || mediaSizename.Contains("b0")
                                            || mediaSizename.Contains("ledger"))
                                    {
                                        //LARGE
                                        iMediumCopying = Math.Max(iMediumCopying, 0) + ((tempTotal > -1) ? tempTotal : 0);
                                        iMediumCopyingMono = Math.Max(iMediumCopyingMono, 0) + ((tempMono > -1) ? tempMono : 0);
                                        iMediumCopyingColor = Math.Max(iMediumCopyingColor, 0) + ((tempColor > -1) ? tempColor : 0);
                                    }
                                    else
                                    {
                                        //NORMAL
                                        iNormalCopying = Math.Max(iNormalCopying, 0) + ((tempTotal > -1) ? tempTotal : 0);
                                        iNormalCopyingMono = Math.Max(iNormalCopyingMono, 0) + ((tempMono > -1) ? tempMono : 0);
                                        iNormalCopyingColor = Math.Max(iNormalCopyingColor, 0) + ((tempColor > -1) ? tempColor : 0);
                                    }
                                }
                            }
                        }

                    }
                    catch
                    {
                        // Any exception in either loop throws away both the print and the copy
                        // totals collected so far, so no media field is written at all instead of
                        // a partial set.
                        iNormalPrinting = -1;
                        iMediumPrinting = -1;
                        iNormalPrintingMono = -1;
                        iMediumPrintingMono = -1;
                        iNormalPrintingColor = -1;
                        iMediumPrintingColor = -1;
                        iNormalCopying = -1;
                        iMediumCopying = -1;
                        iNormalCopyingMono = -1;
                        iMediumCopyingMono = -1;
                        iNormalCopyingColor = -1;
                        iMediumCopyingColor = -1;
                    }

                    // Each bucket is copied only when it has left the -1 sentinel, and its origin
                    // is the PrintApplicationSubunit UsageByMedia path on the usage document.
                    if (iNormalPrinting > -1)
                    {
                        printerinfo.NormalPrint.value = iNormalPrinting;
                        printerinfo.NormalPrint.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                    if (iMediumPrinting > -1)
                    {
                        printerinfo.LargePrint.value = iMediumPrinting;
                        printerinfo.LargePrint.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                    if (iNormalPrintingMono > -1)
                    {
                        printerinfo.PrintMonoNormal.value = iNormalPrintingMono;
                        printerinfo.PrintMonoNormal.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                    if (iMediumPrintingMono > -1)
                    {
                        printerinfo.PrintMonoLarge.value = iMediumPrintingMono;
                        printerinfo.PrintMonoLarge.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                    if (iNormalPrintingColor > -1)
                    {
                        printerinfo.PrintColorNormal.value = iNormalPrintingColor;
                        printerinfo.PrintColorNormal.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                    if (iMediumPrintingColor > -1)
                    {
                        printerinfo.PrintColorLarge.value = iMediumPrintingColor;
                        printerinfo.PrintColorLarge.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                    // The copy buckets follow the same rule, each written only when it has left
                    // -1.
                    if (iNormalCopying > -1)
                    {
                        printerinfo.NormalCopy.value = iNormalCopying;
                        printerinfo.NormalCopy.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                    if (iMediumCopying > -1)
                    {
                        printerinfo.LargeCopy.value = iMediumCopying;
                        printerinfo.LargeCopy.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                    if (iNormalCopyingMono > -1)
                    {
                        printerinfo.CopyMonoNormal.value = iNormalCopyingMono;
                        printerinfo.CopyMonoNormal.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                    if (iMediumCopyingMono > -1)
                    {
                        printerinfo.CopyMonoLarge.value = iMediumCopyingMono;
                        printerinfo.CopyMonoLarge.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                    if (iNormalCopyingColor > -1)
                    {
                        printerinfo.CopyColorNormal.value = iNormalCopyingColor;
                        printerinfo.CopyColorNormal.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                    if (iMediumCopyingColor > -1)
                    {
                        printerinfo.CopyColorLarge.value = iMediumCopyingColor;
                        printerinfo.CopyColorLarge.origin = Origin.SetWSOrigin("pudyn:PrintApplicationSubunit/pudyn:UsageByMedia", productUsageDyn.BaseURI);
                    }
                }

                if (withFullTrace)
                {
                    // End marker of the normal path. The catch below writes the same marker, so a
                    // full trace shows an End line on both paths.
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [End]");
                }
            }
            catch (Exception ex)
            {
                // The outer catch ends the whole method without rethrowing: fields assigned before
                // the exception keep their new values, and the rest keep the values printerinfo
                // came in with. The exception is logged only under full trace, followed by the
                // same End marker the normal path writes.
                string error = ex.Message;
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [{ex.Message}]");
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [XML_XMLReadFiles] - [End]");
                }
            }
        }
    }
}
