using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Web;

namespace ObdeRen.GrammarChecker
{
    /// <summary>
    /// This class allows for interaction directly with AtD proxy serivce
    /// </summary>
    internal static class AtDProxy
    {
        private static string proxyLocation;

        /// <summary>
        /// Interprets the call being made. ENums were found to be case sensative
        /// </summary>
        private enum CallType
        {
            data,
            score
        }
        
        static AtDProxy()
        {
            // Fallback used only when the setting is absent. An empty setting still replaces it,
            // since only null falls back.
            proxyLocation = "http://127.0.0.1:1049";
            
            proxyLocation = ConfigurationManager.AppSettings["AtDProxyUrl"] ?? proxyLocation;
        }

        /// <summary>
        /// Pulls the ATD response as an array of strings (containing an xml response)
        /// </summary>
        /// <param name="statement">The statement to grade.</param>
        /// <param name="callAction">The AtD method to call.</param>
        /// <returns>The AtD XML response.</returns>
        private static string AtDParse(string statement, string callAction)
        {

            // callAction becomes the last path segment of the service URL.
            string uri = string.Format("{0}/{1}", proxyLocation, callAction);
            HttpWebRequest request = BuildAtdRequest(uri, statement);

            string resultString;
            try
            {

                // GetResponse throws on a failed connection or an error status, so callers see an
                // exception rather than an empty string.
                using (var resultObj = request.GetResponse() as HttpWebResponse)
                {


                    if (resultObj != null)
                    {
                        var sr = new StreamReader(resultObj.GetResponseStream());
                        resultString = sr.ReadToEnd();
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
            }
            catch (Exception e)
            {
				throw e;
            }

            return resultString;
        }

        /// <summary>
        /// AtDs the data parse.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns></returns>
        internal static string AtDDataParse(string statement)
        {
            return AtDParse(statement, "checkDocument");
        }

        /// <summary>
        /// Pulls the score.
        /// </summary>
        /// <param name="statement">Statement being evaluated</param>
        /// <returns>The xml string</returns>
        /// <remarks>
        /// Occasionally, we'll get null values back from the proxy. When this occurs, try calling it again.
        /// </remarks>
        internal static string AtDScoreParse(string statement)
        {
            var resultString = AtDParse(statement, "stats");

            // Only one retry is made. A second empty result is returned as is, and it will throw
            // when parsed as XML.
            if (string.IsNullOrEmpty(resultString))
                resultString = AtDParse(statement, "stats");

            return resultString;
        }

        /// <summary>
        /// Build an HTTP request which will handle the AtD check
        /// </summary>
        /// <param name="uri">The URI of the query</param>
        /// <param name="data">The data to handle</param>
        /// <returns></returns>
        private static HttpWebRequest BuildAtdRequest(string uri, string data)
        {
            string encodedData = HttpUtility.UrlEncode(data);
            
            // The text travels URL-encoded in the query string while the POST body stays empty, so
            // long texts produce long URLs.
            Uri queryUri = new Uri(string.Format("{0}?data={1}", uri, encodedData));
            var request = WebRequest.Create(queryUri) as HttpWebRequest;

            request.Method = "POST";
            request.ProtocolVersion = new Version(1, 1);
            // This is a process-wide setting, so it affects every later request made through
            // ServicePointManager, not just this one.
            ServicePointManager.Expect100Continue = false;

            request.ContentType = "application/x-www-form-urlencoded";
            request.UserAgent = "AtD/0.1";
            request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
            // Each call opens and closes its own connection.
            request.KeepAlive = false;
            request.ContentLength = 0;
            request.Expect = null;

            return request;

        }
    }
}
