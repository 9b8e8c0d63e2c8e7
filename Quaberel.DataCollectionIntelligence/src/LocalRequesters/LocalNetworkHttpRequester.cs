using Quaberel.DataCollectionIntelligence.Exceptions;
using Quaberel.DataCollectionIntelligence.Interfaces;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Services;
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Text;

namespace Quaberel.DataCollectionIntelligence.LocalRequesters;

/// <summary>
/// Provides HTTP requesting functionality for local network devices.
/// </summary>
public class LocalNetworkHttpRequester : IHttpRequester
{
    private HttpClient httpClient;
    /// <summary>
    /// Initializes a new instance of the <see cref="LocalNetworkHttpRequester"/> class.
    /// </summary>
    /// <param name="httpClient">The HTTP client used for requests.</param>
    public LocalNetworkHttpRequester(HttpClient httpClient)
    {
        this.httpClient = httpClient;
    }
    /// <summary>
    /// Performs an HTTP GET request with SSL to the specified IP and URL with the given encoding.
    /// </summary>
    /// <param name="ip">The IP address of the target device.</param>
    /// <param name="url">The URL path to request.</param>
    /// <param name="encoding">The encoding to use for the request (default is 65001).</param>
    /// <returns>The HTTP response as a <see cref="QuaberelHttpResponseMessage"/>.</returns>
    /// <exception cref="QuaberelHttpRequestException">Thrown when the HTTP request fails.</exception>
	public QuaberelHttpResponseMessage GetWithSSL(string ip, string url, int encoding = 65001)
    {
        // A null url yields a trailing slash only, so the device root is requested; a leading
        // slash is stripped to avoid a double slash after the host.
        string urlRequest = $"https://{ip}/{url?.TrimStart('/')}";
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();
        HttpResponseMessage response;
        string responseContent;
        try
        {
            // Blocks on the async call, so each request holds the calling thread until the
            // response body is read.
            response = httpClient.GetAsync(urlRequest).Result;
            responseContent = Encoding.GetEncoding(encoding).GetString(response.Content.ReadAsByteArrayAsync().Result);
        }
        catch (Exception ex)
        {
            // Any failure, including timeout or certificate rejection, surfaces as this one
            // exception type; the outer exception itself is not kept as the inner one.
            throw new QuaberelHttpRequestException(ex.Message, ex.InnerException);
        }
        finally
        {
            // Runs on success and failure alike, but only the success path reads the elapsed time.
            stopwatch.Stop();
        }
        // Elapsed time covers both the request and reading the whole body as a string.
        return QuaberelHttpResponseMessageMapper.MapFromHttpResponseMessage(response, responseContent, stopwatch.ElapsedMilliseconds);
	}
    /// <summary>
    /// Performs an HTTP GET request to the specified IP and URL with the given encoding.
    /// </summary>
    /// <param name="ip">The IP address of the target device.</param>
    /// <param name="url">The URL path to request.</param>
    /// <param name="encoding">The encoding to use for the request (default is 65001).</param>
    /// <returns>The HTTP response as a <see cref="QuaberelHttpResponseMessage"/>.</returns>
    /// <exception cref="QuaberelHttpRequestException">Thrown when the HTTP request fails.</exception>
	public QuaberelHttpResponseMessage Get(string ip, string url, int encoding = 65001)
    {
        // Same URL rule as the secure variant, over plain http.
        string urlRequest = $"http://{ip}/{url?.TrimStart('/')}";
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();
        HttpResponseMessage response;
        string responseContent;
        try
        {
            response = httpClient.GetAsync(urlRequest).Result;
            responseContent = Encoding.GetEncoding(encoding).GetString(response.Content.ReadAsByteArrayAsync().Result);
        }
        catch (Exception ex)
        {
            throw new QuaberelHttpRequestException(ex.Message, ex.InnerException);
        }
        finally
        {
            stopwatch.Stop();
        }
        return QuaberelHttpResponseMessageMapper.MapFromHttpResponseMessage(response, responseContent, stopwatch.ElapsedMilliseconds);
	}
}
