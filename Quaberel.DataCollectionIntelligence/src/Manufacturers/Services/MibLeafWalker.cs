using System;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    internal class MibLeafWalker
    {
        /// <summary>
        /// Counts rows from index 1 until the first value that is zero or unreadable, so a gap or a
        /// zero-valued row ends the count early. Each row costs a separate request.
        /// </summary>
        public int GetMaxDefinedOidIndexInTable(IApi api, string tableOid)
        {
            // It doesn't chech a value if oid table is undefined
            // This method not suitable for Hp or other large mib, only small mibs like some Konica models (ex: 2 mfps and 3 printers).

            tableOid = FormatTableOid(tableOid);
            bool maxIndexFound = false;
            var maxIndex = 0;
            var nextIndex = 1;

            while (!maxIndexFound)
            {
                string oidToCheck = $"{tableOid}.{nextIndex}";
                int nextIndexOid = api.GetOidNumber(oidToCheck, 0);
                 
                if (nextIndexOid == 0)
                {
                    maxIndexFound = true;
                }
                else
                {
                    maxIndex++;
                }
                nextIndex++;
           }
            return maxIndex;
        }

        private string FormatTableOid(string tableOid)
        {
            // An oid table must not end with .
            return tableOid.TrimEnd('.');
        }
    }
}
