/*
 * Adds CORS response headers for requests that carry an Origin header. The inner handler runs
 * first, and its finished response gets wildcard allow-origin, allow-methods and allow-headers
 * values plus a 3600-second preflight cache age. Requests without Origin pass through unchanged.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace veltaren.Handler
{
    public class CorsHandler: DelegatingHandler
    {
        protected override System.Threading.Tasks.Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
        {
            // IsCorsAllowed returns true for every value, so the presence of the Origin header
            // alone decides which branch runs.
            if(request.Headers.Contains("Origin") && IsCorsAllowed(request.Headers.GetValues("Origin").FirstOrDefault()))
            {
                return base.SendAsync(request, cancellationToken)
                    .ContinueWith(task=> {
                        HttpResponseMessage response = task.Result;

                        response.Headers.Add("Access-Control-Allow-Origin", "*");
                        response.Headers.Add("Access-Control-Allow-Methods", "*");
                        response.Headers.Add("Access-Control-Allow-Headers", "*");
                        response.Headers.Add("Access-Control-Max-Age", "3600");
                        return response;
                    });
            }
            return base.SendAsync(request, cancellationToken);
        }

        private bool IsCorsAllowed(string origin)
        {
            return true;
        }
    }
}
