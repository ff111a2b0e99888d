using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace TallaNorDemoConfig
{
    /// <summary>
    /// Posts requests to the server at Config.ServerAddress as form fields: "method" and each
    /// parameter. The reply is a JSON object with a numeric "status".
    /// </summary>
    public static class ServerConnector
    {
        /// <summary>
        /// Sends the request on a background thread and raises the content's ServerResponded
        /// there. When the server cannot be reached, nothing is raised.
        /// </summary>
        public static void HttpRequestToServer(ServerRequestContent content)
        {
            Thread thread = new Thread(() => SendRequest(content));
            thread.IsBackground = true;
            thread.Start();
        }

        private static void SendRequest(ServerRequestContent content)
        {
            NameValueCollection values = new NameValueCollection();
            values["method"] = content.Method;
            if (content.Params != null)
                values.Add(content.Params);

            string reply;
            try
            {
                using (WebClient client = new WebClient())
                {
                    reply = Encoding.UTF8.GetString(client.UploadValues(Config.ServerAddress, "POST", values));
                }
            }
            catch (WebException)
            {
                return;
            }

            content.OnServerResponded(new ServerRespondedArgs(JObject.Parse(reply), content.AdditionalInfo));
        }
    }
}
