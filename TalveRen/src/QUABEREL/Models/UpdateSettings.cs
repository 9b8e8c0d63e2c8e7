/*
 * Holds a primary and a fallback update server plus a remote and a local URL file setting.
 */
using System;

namespace QUABEREL.Models
{
    public class UpdateSettings
    {
        public String UpdateServer { get; set; }
        public String FallbackUpdateServer { get; set; }
        public String UpdateUrlFile { get; set; }
        public String LocalUrlFile { get; set; }
    }
}
