using System;
using System.Collections.Generic;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    /*
    *   Class to handle snmp operations.
    *   RebaseOid: Given a base oid (eg: .1.3.6.1.2.1.43.11.1.1.6.1.1) and another oid (eg: 1.3.6.1.2.1.43.11.1.1.6.1.1.2.14.15) the result are three combined base + inner oids (z = base, y = inner: 1.3.6.1.2.1.43.11.1.1.6.1.1.z.y)
    */
    public static class SnmpHelper
    {
        /// <summary>
        /// The root's part count sets how many leading parts of the second OID are dropped; e.g.
        /// root "a.b.c.5" and "a.b.c.9.2.7" give "a.b.c.5.2.7". A leading dot in the root adds an
        /// empty part and so drops one more. The second OID must have at least as many parts as the
        /// root, otherwise GetRange throws.
        /// </summary>
        public static string RebaseOid(string rootBaseOid, string oidToRebase)
        {
            var baseOidParts = rootBaseOid.Split('.').Length;
            var oidToRebaseParts = oidToRebase.Split('.');
            var innerDynamicOid = new List<string>(oidToRebaseParts).GetRange(baseOidParts, oidToRebaseParts.Length - baseOidParts).ToArray();
            return rootBaseOid + "." + string.Join(".", innerDynamicOid);
        }
    }
}
