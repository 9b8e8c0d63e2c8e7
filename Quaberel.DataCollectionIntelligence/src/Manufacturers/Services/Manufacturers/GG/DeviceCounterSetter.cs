/*
 * Derives page counters for one vendor's devices from a single engine-count SNMP value and from
 * counters already on AuditInfo. The constructor fixes the IApi and AuditInfo that every method
 * shares. SetEngineCount must run before SetMonoTotal, which reuses EngineCount for two model
 * groups, and TotalCopyMono must already be filled before the copy adjustment. The detail setters
 * mostly fill counters that are still zero or negative, so values set earlier in a run are kept.
 */
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.GG
{
    internal class DeviceCounterSetter
    {
        
        private readonly IApi api;
        private readonly AuditInfo printerInfo;

        public DeviceCounterSetter(IApi api, AuditInfo printerInfo)
        {
            this.api = api;
            this.printerInfo = printerInfo;
        }

        public void SetEngineCount(DeviceModels deviceModel)
        {
            var engineCountOid = "1.3.6.1.4.1.40093.1.1.3.12";
            // -1 is the fallback when the read fails. A missing OID or any negative value leaves
            // EngineCount untouched.
            var engineCount = api.GetOidNumber(engineCountOid, -1, out SnmpStatus status);

            if (status != SnmpStatus.ExistOid || engineCount <= -1) return;

            printerInfo.EngineCount.value = engineCount;
            printerInfo.EngineCount.origin = Origin.SetSnmpOrigin(engineCountOid);

            if (deviceModel != DeviceModels.GM3310Models) return;
            // For this model group, copies are added on top: 1000 engine pages plus 200 mono
            // copies gives 1200.
            printerInfo.EngineCount.value += printerInfo.TotalCopyMono.value;
            printerInfo.EngineCount.origin = Origin.AddOrigin(printerInfo.EngineCount.origin, "TotalCopyMono");
        }

        public void SetMonoTotal(DeviceModels deviceModel)
        {
            if (deviceModel == DeviceModels.GM3310Models || deviceModel == DeviceModels.GP3300Models)
            {
                // TotalMono is added to rather than replaced, so any earlier TotalMono value stays
                // in the sum. TotalNormal and NormalMono are overwritten.
                printerInfo.TotalMono.value += printerInfo.EngineCount.value;
                printerInfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
                
                printerInfo.TotalNormal.value = printerInfo.EngineCount.value;
                printerInfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                
                printerInfo.NormalMono.value = printerInfo.EngineCount.value;
                printerInfo.NormalMono.origin = Origin.SetCalcOrigin("EngineCount");
                return;
            }

            // Other models read the same engine-count OID directly into TotalMono.
            var engineCountOid = "1.3.6.1.4.1.40093.1.1.3.12";
            var engineCount = api.GetOidNumber(engineCountOid, -1, out SnmpStatus status);

            if (status != SnmpStatus.ExistOid || engineCount <= -1) return;

            printerInfo.TotalMono.value = engineCount;
            printerInfo.TotalMono.origin = Origin.SetSnmpOrigin(engineCountOid);
        }

        public void SetMonoTotalPrint()
        {
            // This is the same OID as the engine count, stored here as the mono print total.
            var monoTotalPrintOid = "1.3.6.1.4.1.40093.1.1.3.12";
            var monoTotalPrint = api.GetOidNumber(monoTotalPrintOid, -1, out SnmpStatus status);

            if (status != SnmpStatus.ExistOid || monoTotalPrint <= -1) return;

            printerInfo.TotalPrintMono.value = monoTotalPrint;
            printerInfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(monoTotalPrintOid);

            // On devices without color support every print is mono, so TotalPrint mirrors
            // TotalPrintMono.
            if (printerInfo.ColorSupport.value == "No")
            {
                printerInfo.TotalPrint.value = printerInfo.TotalPrintMono.value;
                printerInfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
            }
        }

        public void SetPrintDetailCounters()
        {
            // Only devices reported without large-format support get the normal-size counters.
            if (printerInfo.LargeSupport.value == "No")
            {
                if (printerInfo.NormalMono.value <= 0)
                {
                    printerInfo.NormalMono.value = printerInfo.TotalPrintMono.value;
                    printerInfo.NormalMono.origin = Origin.SetCalcOrigin("TotalPrintMono");
                }

                if (printerInfo.ColorSupport.value == "No")
                {
                    // NormalPrint is overwritten unconditionally here, unlike the guarded fields
                    // around it.
                    printerInfo.NormalPrint.value = printerInfo.TotalPrintMono.value;
                    printerInfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                }

                // This runs after NormalMono is filled. With TotalPrintMono at 500 and both normal
                // counters at 0, NormalMono and then TotalNormal become 500.
                if (printerInfo.TotalNormal.value <= 0)
                {
                    printerInfo.TotalNormal.value = printerInfo.NormalMono.value + printerInfo.NormalColor.value;
                    printerInfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                }

                if (printerInfo.PrintMonoNormal.value <= 0)
                {
                    printerInfo.PrintMonoNormal.value = printerInfo.TotalPrintMono.value;
                    printerInfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                }
            }
        }

        public void SetCopyDetailCounters()
        {
            // Copy detail is only derived for mono devices that reported some mono copies.
            if (printerInfo.TotalCopyMono.value > 0 && printerInfo.ColorSupport.value == "No")
            {
                if (printerInfo.TotalCopy.value <= 0)
                {
                    printerInfo.TotalCopy.value = printerInfo.TotalCopyMono.value;
                    printerInfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                }

                if (printerInfo.NormalCopy.value <= 0 && printerInfo.LargeSupport.value == "No")
                {
                    printerInfo.NormalCopy.value = printerInfo.TotalCopyMono.value;
                    printerInfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                }
            }
        }
    }
}
