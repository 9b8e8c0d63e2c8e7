/*
 * Reads ink levels from a printer's web script. GetSuppliesLevel fetches /JS_MDL/model.js, takes
 * the ink names from the inkCOL array and the tank entries from the inktank lines, and writes a
 * percentage into the caller's colour entries. GetRessourceContent does the fetch and, with full
 * tracing, also saves the raw response to a file. PrinterIndex only labels log lines.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Canon
{
    public class RemoteUIWebsiteParser
    {
        private readonly bool canLog;
        private readonly AppTrace trace;
        private readonly bool fullTrace;

        public int PrinterIndex { get; set; }

        /// <summary>
        /// Maps the middle number of an inktank entry to a percentage in steps of ten, e.g. 3 gives
        /// 70 and 10 gives 0; numbers outside 0 to 10 have no entry and are ignored.
        /// </summary>
        private readonly Dictionary<int, int> levelMatching = new Dictionary<int, int>
        {
            {
                0, 100
            },
            {
                1, 90
            },
            {
                2, 80
            },
            {
                3, 70
            },
            {
                4, 60
            },
            {
                5, 50
            },
            {
                6, 40
            },
            {
                7, 30
            },
            {
                8, 20
            },
            {
                9, 10
            },
            {
                10, 0
            }
        };

        public RemoteUIWebsiteParser(AppTrace appTrace, bool withFullTrace)
        {
            trace = appTrace;
            canLog = trace != null;
            // Full tracing needs a trace object; with none, both logging and trace files are off.
            fullTrace = canLog && withFullTrace;
        }

        internal void GetSuppliesLevel(IApi api, Dictionary<string, Info_Int> colorMatching)
        {
            Dictionary<int, string> colors = new Dictionary<int, string>();

            string url = "/JS_MDL/model.js";
            if (canLog)
            {
                trace?.Log(TTraceLevel.INFO, $"[{PrinterIndex}] - [Canon] - [RemoteUIWebsiteParser.GetSuppliesLevel] - [GET {url}]");
            }

            // Nothing is changed when neither HTTP nor HTTPS returns content.
            string contentResponse = GetRessourceContent(api, url);
            if (string.IsNullOrEmpty(contentResponse))
            {
                return;
            }

            // inkCOL=['BLACK','PHOTO-BK','YELLOW','CYAN','MAGENTA','MATTE-BK','',''];
            Regex regex = new Regex("var inkCOL = \\[\\'(.*)\\'\\];", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // The pattern needs "var inkCOL = [" with exactly these spaces and captures everything
            // on that line between the opening [' and the closing '];.
            Match match = regex.Match(contentResponse);
            if (match.Success && match.Groups.Count >= 2)
            {
                // Names are separated by a quote, a comma, one or two spaces and a quote. Empty
                // names such as trailing '' slots are dropped, and each kept name is keyed by its
                // position in the split result.
                string[] inks = match.Groups[1].Value.Split(["',  '", "', '"], StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < inks.Length; i++)
                {
                    colors.Add(i, inks[i]);
                }
            }

            // inktank[0]=[255,100,65480];  .. inktank[7]=[65281,90,65478]
            Regex regex1 = new Regex("inktank\\[(\\d+)\\]=\\[(\\d+),(\\d+),(\\d+)\\];", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            MatchCollection matches1 = regex1.Matches(contentResponse);
            foreach (Match match1 in matches1)
            {
                // Match found results
                if (match1.Success && match1.Groups.Count >= 4 && int.TryParse(match1.Groups[1].Value, out int colorIndex) && colors.TryGetValue(colorIndex, out string colorValue) && int.TryParse(match1.Groups[3].Value, out int levelIndex) && colorMatching.ContainsKey(colorValue) && levelMatching.ContainsKey(levelIndex))
                {
                    colorMatching[colorValue].value = levelMatching[levelIndex];
                    colorMatching[colorValue].origin = Origin.SetHtmlOrigin(url);
                }
            }
        }

        private string GetRessourceContent(IApi api, string url)
        {
            string response = api.GetHTTPURI("", url) ?? api.GetHTTPSURI("", url);
            if (fullTrace)
            {
                // Saves the response, or an empty file when none came back, in a Traces folder
                // beside the assembly; /JS_MDL/model.js gives a file name ending in
                // JS_MDL_model.js after the timestamp.
                string tracesDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
                string traceFilename = $"Canon-{api.printerip}" + "-HTTP-GetHttp-RemoteUI-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "-" + url.Trim('/').Replace('/', '_');
                File.WriteAllText(tracesDir + "\\" + traceFilename, response ?? "");
            }

            return response;
        }
    }
}
