using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Pantum
{
    /// <summary>
    /// The Pantum OM API allows us to retrieve counters that are not available
    /// in the SNMP API.
    /// The OM API returns an HTML page containing the counters as java instructions.
    /// All the data we need are returned in 6 distinct HTML pages, one per counter
    /// type we want to request.
    /// </summary>
    public class PantumOmApiClient
    {
        /// <summary>
        /// canLog and fullTrace are fixed at construction: no logging at all when no trace is
        /// given, and file dumps only when logging is possible as well.
        /// </summary>
        private readonly bool canLog;
        private readonly AppTrace trace;
        private readonly bool fullTrace;

        public PantumOmApiClient(AppTrace appTrace, bool withFullTrace)
        {
            trace = appTrace;
            canLog = trace != null;
            fullTrace = canLog && withFullTrace;
        }

        /// <summary>
        /// Fills the counters listed in pantumApiCounters from the six OM pages. Keys found are
        /// removed from that dictionary, so the caller's dictionary is changed and ends up holding
        /// only the counters that were not found.
        /// </summary>
        internal void GetDataFromOmApi(IApi api, Dictionary<string,Info_Int> pantumApiCounters)
        {
            string omUrl = "/shtml/omDB.shtml";
            // The empty entry requests the page with no type after "?", which is kept as a page of
            // its own.
            string[] omTypes = new[] { "", "INFO", "DEVICE", "SCANINFO", "COPYINFO", "PRINTINFO" };
            string traceFolder = null;
            // Values are collected across all pages before being written, because one counter can
            // appear on several pages and must be summed once at the end.
            var counterAccumulator = new Dictionary<Info_Int, List<Info_Int>>();

            foreach(var omCounterType in omTypes)
            {
                var url = $"{omUrl}?{omCounterType}";

                // A failure on one page is logged and the loop goes on, so the other pages still
                // contribute.
                try
                {
                    string result = api.GetHTTPURI("", url, 65001);

                    if(fullTrace)
                    {
                        // The trace folder path is built once and reused for the remaining pages;
                        // it is a Windows-style path next to the running assembly.
                        traceFolder ??= Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
                        File.WriteAllText($@"{traceFolder}\Pantum-{api.printerip}-HTTP-GetHttp-OmApi-{omCounterType}-{DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")}.shtml", result ?? "");
                    }

                    if (!string.IsNullOrEmpty(result))
                    {
                        ParseApiResponse(result, pantumApiCounters, url, ref counterAccumulator);
                    }
                }
                catch(Exception ex)
                {
                    if(canLog)
                    {
                        trace.Log(TTraceLevel.ERROR, $"Unmanaged error occur in GetDataFromOmApi with URL {url}: {ex}");
                    }
                }
            }

            // Runs even when every request failed; with an empty accumulator no counter is
            // touched.
            SumSameCounters(counterAccumulator);
        }

        private void ParseApiResponse(string response, Dictionary<string, Info_Int> pantumCounters, string url, ref Dictionary<Info_Int, List<Info_Int>> counterAccumulator)
        {
            // Splits statements onto separate lines so that the greedy "(.+)" in the pattern
            // cannot run from one OM entry into the next one on the same line.
            response = response.Replace("; ", ";" + Environment.NewLine);
            // Group 1 is the base64 encoded value and group 2 the counter key, as in new
            // OM('value', 'key'.
            var yourRegex = new Regex(@"new OM\('(.+)', '(\w+)'", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            var matchCollection = yourRegex.Matches(response);

            foreach(Match match in matchCollection)
            {
                // non-matching
                if(match.Groups.Count != 3)
                {
                    return;
                }

                // get the key, ignore unknown key
                string key;
                Info_Int intProp;
                int value;

                // Entries whose key is not in the dictionary, or whose value does not decode to an
                // integer, are skipped without a message.
                if(TryGetKey(match.Groups[2], out key)
                    && pantumCounters.TryGetValue(key, out intProp)
                    && TryGetIntValue(match.Groups[1], out value))
                {
                    // add the value to the accumulator
                    if(counterAccumulator.ContainsKey(intProp))
                    {
                        counterAccumulator[intProp].Add(new Info_Int { origin = new Origin { code = OriginCode.Ws, url = url.Trim('/'), info = key }, value = value });
                    }
                    else
                    {
                        counterAccumulator.Add(intProp, new List<Info_Int> { new Info_Int { origin = new Origin { code = OriginCode.Ws, url = url.Trim('/'), info = key }, value = value } });
                    }

                    // remove the key from the dictionary of capabilities
                    // to prevent duplicate OID reporting on consecutive
                    // requests
                    pantumCounters.Remove(key);
                }
            }
        }

        /// <summary>
        /// The Pantum OM API returns multiple values for a same counter.
        /// Ie (mono-function and color-function).
        /// This method is in charge to sum those counter together to
        /// report a uniq amount of counter.
        /// </summary>
        private void SumSameCounters(Dictionary<Info_Int, List<Info_Int>> counterAccumulator)
        {
            // Writes the collected values into the Info_Int instances used as keys, so the caller
            // sees the results through the objects it put in its own dictionary.
            foreach(var counter in counterAccumulator)
            {
                if(counter.Value.Count == 1)
                {
                    // only one value. We simply assign it
                    // to the right counter
                    counter.Key.value = counter.Value[0].value;
                    counter.Key.origin = counter.Value[0].origin;
                }
                else if(counter.Value.Count > 1)
                {
                    // The value is reset before summing, e.g. values 120 and 30 give 150, and the
                    // origin lists both sources joined by "+".
                    counter.Key.value = 0;
                    counter.Key.origin = null;
                    List<string> origins = new List<string>();

                    // multiple values, we add the counters together
                    foreach(var accumulator in counter.Value)
                    {
                        counter.Key.value = counter.Key.value + accumulator.value;
                        origins.Add($"({accumulator.origin})");
                    }

                    counter.Key.origin = Origin.SetCalcOrigin(string.Join("+", origins.ToArray()));
                }
            }
        }

        private bool TryGetKey(Group group, out string key)
        {
            key = null;

            if(group.Success && group.Length > 0)
            {
                key = group.Value;
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// The value is base64 text that must decode to a decimal integer. A decode failure is
        /// logged; text that is not an integer returns false without a log.
        /// </summary>
        private bool TryGetIntValue(Group group, out int value)
        {
            value = 0;
            
            if(group.Success && group.Length > 0)
            {
                try
                {
                    var data = Convert.FromBase64String(group.Value);
                    if(int.TryParse(Encoding.UTF8.GetString(data), out value))
                    {
                        return true;
                    }
                }
                catch(Exception ex)
                {
                    if(canLog)
                    {
                        trace.Log(TTraceLevel.ERROR, $"Unmanaged error occur in TryGetIntValue: {ex}");
                    }
    
                    return false;
                }
            }

            return false;
        }
    }
}
