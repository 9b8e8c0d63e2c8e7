/*
 * Holds a nullable URL and JSON query string, both unset by default.
 */
namespace Quaberel.DataCollectionIntelligence.Models.Origins
{
    public class ApiOriginResult
    {
        public string? Url { get; set; }
        public string? JsonQuery { get; set; }
    }
}
