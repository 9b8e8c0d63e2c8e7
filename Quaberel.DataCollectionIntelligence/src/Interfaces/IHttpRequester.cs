/*
 * Contract for synchronous HTTP GETs returning a QuaberelHttpResponseMessage, in plain and SSL
 * forms, with encoding passed as an int that defaults to 65001.
 */
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Interfaces
{
    public interface IHttpRequester
    {
        QuaberelHttpResponseMessage Get(string ip, string uri, int encoding = 65001);
        QuaberelHttpResponseMessage GetWithSSL(string ip, string uri, int encoding = 65001);
    }
}
