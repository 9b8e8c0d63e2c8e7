/*
 * Builds a QuaberelHttpResponseMessage from an HTTP reply, either from an HttpResponseMessage or
 * from a status code and reason phrase given separately. The body is never read here: callers pass
 * the content text in, and duration defaults to 0 when not measured.
 */
using System.Net;
using System.Net.Http;
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Services
{
    public class QuaberelHttpResponseMessageMapper
    {
        public static QuaberelHttpResponseMessage MapFromHttpResponseMessage(HttpResponseMessage response, string content, long duration = 0)
        {
            QuaberelHttpResponseMessage result = new QuaberelHttpResponseMessage();
            // The enum is stored as its numeric value, so HttpStatusCode.NotFound becomes 404.
            result.StatusCode =  (int) response.StatusCode;
            result.StatusMessage = response.ReasonPhrase;
            result.Duration = duration;
            result.Content = content;
            return result;
        }

        public static QuaberelHttpResponseMessage MapFromLegacyDotnetFrameworkClients(HttpStatusCode statusCode, string content, string reasonPhrase, long duration=0)
        {
            QuaberelHttpResponseMessage result = new QuaberelHttpResponseMessage();
            result.StatusCode = (int)statusCode;
            result.StatusMessage= reasonPhrase;
            result.Duration = duration;
            result.Content = content;
            return result;
        }
    }
}
