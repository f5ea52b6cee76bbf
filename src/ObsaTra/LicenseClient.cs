/*
 * Sends JSON POST requests to the licensing service and returns the reply as a Response<object>.
 * The three PostRequest overloads differ only in the payload type they serialize and in the
 * timeout: 45 seconds for Json and 50 seconds for the other two. Each call builds a fresh
 * HttpClient and picks either the caller's production address or the test address. Failures raised
 * inside the try reach callers as a Response carrying a generic connection message, not as an
 * exception.
 */
using ObsaTra.Models;
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace ObsaTra
{
    public static class LicenseClient
    {
        #region POST REQUEST
        /// <summary>
        /// apibase is resolved relative to mainapi (or to ApiTestServer outside production), so the
        /// base address needs a trailing "/" or Uri resolution replaces its last path segment.
        /// </summary>
        public static async Task<Response<object>> PostRequest(Json values, string apibase, string mainapi)
        {

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var urlserver = AppsVariables.ApiTestServer;
                    if (AppsVariables.AppProduction)
                        urlserver = mainapi;
                    // new Uri throws for a malformed address, and that exception lands in the
                    // catch below like any network error.
                    client.BaseAddress = new Uri(urlserver);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // Every request carries the configured authorization code in a header named
                    // Custom, next to a JSON Accept header.
                    client.DefaultRequestHeaders.Add("Custom", AppsVariables.ApiAuthorizationCode);
                    client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (compatible; AcmeInc/1.0)");
                    client.Timeout = TimeSpan.FromSeconds(45);
                    // A timeout surfaces as an exception, so it also ends in the catch branch.
                    HttpResponseMessage response = await client.PostAsJsonAsync(apibase, values);
                    if (response.IsSuccessStatusCode)
                    {
                        // A reply is passed through only when the status is a success and the
                        // deserialized body is non-null; a failure status or an empty body falls
                        // to the generic reply with "Error" as its last argument.
                        Response<object> resp = await response.Content.ReadAsAsync<Response<object>>();
                        if (resp != null)
                            return resp;
                    }
                    return new Response<object>(null, "Error : Please check your internet connection and try again.", "Error");
                }
                catch (Exception ex)
                {
                    // Here the last argument carries the exception's message instead of the fixed
                    // "Error" text.
                    return new Response<object>(null, "Error : Please check your internet connection and try again.", ex.Message);
                }
            }


        }

        /// <summary>
        /// Same flow as the Json overload, for FeedJson payloads, with a 50-second timeout.
        /// </summary>
        public static async Task<Response<object>> PostRequest(FeedJson values, string apibase, string mainapi)
        {


            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var urlserver = AppsVariables.ApiTestServer;
                    if (AppsVariables.AppProduction)
                        urlserver = mainapi;
                    client.BaseAddress = new Uri(urlserver);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("Custom", AppsVariables.ApiAuthorizationCode);
                    client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (compatible; AcmeInc/1.0)");
                    client.Timeout = TimeSpan.FromSeconds(50);
                    HttpResponseMessage response = await client.PostAsJsonAsync(apibase, values);
                    if (response.IsSuccessStatusCode)
                    {
                        Response<object> resp = await response.Content.ReadAsAsync<Response<object>>();
                        if (resp != null)
                            return resp;
                    }
                    return new Response<object>(null, "Error : Please check your internet connection and try again.", "Error");
                }
                catch (Exception ex)
                {
                    return new Response<object>(null, "Error : Please check your internet connection and try again.", ex.Message);
                }
            }


        }

        /// <summary>
        /// Same flow again for AppJson payloads; UpdateDialog uses this overload for its update
        /// checks.
        /// </summary>
        public static async Task<Response<object>> PostRequest(AppJson values, string apibase, string mainapi)
        {

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var urlserver = AppsVariables.ApiTestServer;
                    if (AppsVariables.AppProduction)
                        urlserver = mainapi;
                    client.BaseAddress = new Uri(urlserver);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("Custom", AppsVariables.ApiAuthorizationCode);
                    client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (compatible; AcmeInc/1.0)");
                    client.Timeout = TimeSpan.FromSeconds(50);
                    HttpResponseMessage response = await client.PostAsJsonAsync(apibase, values);
                    if (response.IsSuccessStatusCode)
                    {
                        Response<object> resp = await response.Content.ReadAsAsync<Response<object>>();
                        if (resp != null)
                            return resp;
                    }
                    return new Response<object>(null, "Error : Please check your internet connection and try again.", "Error");
                }
                catch (Exception ex)
                {
                    return new Response<object>(null, "Error : Please check your internet connection and try again.", ex.Message);
                }
            }

        }

        #endregion
    }
}
