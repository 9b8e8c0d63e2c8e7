/*
 * SNMPv3 credentials held as plain strings. SeltaVo serializes an instance to JSON and encrypts
 * it, and hands out a fresh default instance when reading it back fails.
 */
using Quaberel.DataCollectionIntelligence.Enums;

namespace Quaberel.DataCollectionIntelligence.Functions
{
    public class QUABERELSnmpSecurity
    {        
        public string username { get; set; }
        public string authentication { get; set; }
        public string password1 { get; set; }
        public string protocol { get; set; }
        public string password2 { get; set; }
        public string contextname { get; set; }

        /// <summary>
        /// authentication and protocol default to "None", the spelling the ConvertToExisting
        /// methods return, and the other fields start empty.
        /// </summary>
        public QUABERELSnmpSecurity()
        {
            authentication = "None";
            password1 = string.Empty;
            protocol = "None";
            username = string.Empty;
            password2 = string.Empty;
            contextname = string.Empty;
        }
    }
}
