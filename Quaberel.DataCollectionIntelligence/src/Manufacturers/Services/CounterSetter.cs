/*
 * Reads one numeric SNMP value and either replaces or adds to a counter held in an Info_Int,
 * updating the counter's origin to name the OID. Both methods check their arguments, query IApi
 * with -1 as the fallback, and change the counter only when the OID exists and its value is not
 * negative. They return true when the counter was changed.
 */
using System;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    /*
    *   Class to handle snmp operations about work with counter values stored as numbers in this APP.
    */
    internal class CounterSetter
    {
        public bool SetCounterFromOid(IApi api, Info_Int printerInfoItem, string oid)
        {
            if (string.IsNullOrEmpty(oid))
            {
                throw new ArgumentNullException(nameof(oid));
            }

            if (printerInfoItem == null)
            {
                throw new ArgumentNullException(nameof(printerInfoItem));
            }

            // The -1 fallback is then rejected by the negative check below, so a missing or
            // unusable reading returns false and leaves both value and origin as they were.
            var oidValue = api.GetOidNumber(oid, -1, out SnmpStatus status);
            if (status != SnmpStatus.ExistOid)
            {
                return false;
            }

            if(oidValue < 0)
            {
                return false;
            }

            printerInfoItem.value = oidValue;
            printerInfoItem.origin = Origin.SetSnmpOrigin(oid);

            return true;
        }

        public bool AddToCounterFromOid(IApi api, Info_Int printerInfoItem, string oid)
        {
            if (string.IsNullOrEmpty(oid))
            {
                throw new ArgumentNullException(nameof(oid));
            }

            if (printerInfoItem == null)
            {
                throw new ArgumentNullException(nameof(printerInfoItem));
            }
            
            var oidValue = api.GetOidNumber(oid, -1, out SnmpStatus status);
            if (status != SnmpStatus.ExistOid)
            {
                return false;
            }

            if (oidValue < 0)
            {
                return false;
            }

            // Accumulates rather than replaces: a counter at 100 and a reading of 50 give 150, and
            // the origin keeps earlier sources while adding this OID.
            printerInfoItem.value += oidValue;
            printerInfoItem.origin = Origin.AddSnmpOrigin(printerInfoItem.origin, oid);

            return true;
        }
    }
}
