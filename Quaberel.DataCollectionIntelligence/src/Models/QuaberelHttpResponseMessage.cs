/*
 * Holds one HTTP response as plain data: its headers (each name mapped to an array of values),
 * status code and message, body text and a duration.
 */
using System.Collections.Generic;


namespace Quaberel.DataCollectionIntelligence.Models
{
    public class QuaberelHttpResponseMessage
    {
        public Dictionary<string, string[]>? Headers { get; set; }
        public int StatusCode { get; set; }
        public string? StatusMessage { get; set; }
        public string? Content { get; set; }
        public long Duration { get; set; }
    }
}
