/*
 * Fills AuditInfo billing counters over SNMP. Each child of the counter-type table is parsed to a
 * type number, mapped to a counter by BillingCounterTypeInterpreter, and read from the matching
 * row of the counter table through CounterSetter. A final pass fills TotalMono from a fixed row
 * when the loop left it at zero.
 */
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm.Counters
{
    internal class StandardBillingCounterParser
    {
        private const string BaseCountersOid = "1.3.6.1.4.1.297.1.111.1.42.1.1.2";
        private const string BaseCounterTypesOid = "1.3.6.1.4.1.297.1.111.1.42.1.1.3";
        private const string MonoCounterTypeIndex = "17";
        private readonly CounterSetter _counterSetter = new CounterSetter();
        private readonly BillingCounterTypeInterpreter _counterTypeInterpreter = new BillingCounterTypeInterpreter();

        public void SetBillingCounters(IApi api, Models.AuditInfo printerinfo)
        {
            // The base OID has 14 components, and both bases have the same length, so skipping
            // that many components of a type OID leaves the row suffix. Example: a child OID equal
            // to BaseCounterTypesOid + ".3" gives suffix "3" and reads BaseCountersOid + ".3".
            int counterIndex = BaseCountersOid.Split('.').Length;
            List<CSnmp.Vb> counterTypes = api.GetOidChildren(BaseCounterTypesOid);
            foreach (CSnmp.Vb sub in counterTypes)
            {
                if (!int.TryParse(sub.Value.ToString(), out int counterType))
                {
                    continue;
                }

                Models.Info_Int counter = _counterTypeInterpreter.GetCounterFromTypeIndex(printerinfo, counterType);
                if (counter == null)
                {
                    continue;
                }

                string[] individualCounterTypeStrings = sub.Oid.ToString().Split('.');
                var subIndexStringList = new List<string>(individualCounterTypeStrings).GetRange(counterIndex, individualCounterTypeStrings.Length - counterIndex);
                string[] subIndexStrings = subIndexStringList.ToArray();

                string counterOid = BaseCountersOid + "." + string.Join(".", subIndexStrings);
                _counterSetter.SetCounterFromOid(api, counter, counterOid);
            }

            SetTotalMono(api, printerinfo);
        }

        private void SetTotalMono(IApi api, Models.AuditInfo printerinfo)
        {
            // Runs only when TotalMono is still zero, and reads the fixed row only if that row's
            // type is 2, the type the interpreter maps to TotalMono.
            if (printerinfo.TotalMono.value == 0)
            {
                int monoCounterType = api.GetOidNumber(BaseCounterTypesOid + "." + MonoCounterTypeIndex);
                if (monoCounterType == 2)
                {
                    _counterSetter.SetCounterFromOid(api, printerinfo.TotalMono, BaseCountersOid + "." + MonoCounterTypeIndex);
                }
            }
        }
    }
}
