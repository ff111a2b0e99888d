/*
 * Builds a high-priority "AllActivities" request from the selected language ID and fixed group and
 * category filters, sends it to the server, and routes the reply to AllActivitiesCallback.
 */
#region "Imports"
using System.Collections.Specialized;
using TallaNorDemoConfig;
#endregion

namespace RendaFen
{
    internal partial class ActivityHandler
    {
        public static void BeginRequestActivities(RequestActivitiesEventArgs e)
        {
            NameValueCollection _params = new NameValueCollection();
            // The ID is converted to a string because NameValueCollection holds only string
            // values.
            _params["groupLanguage"] = Config.GetSelectedLanguage().ID.ToString();
            _params["groupData"] = "Activity Package-Neurofeedback + Activity Package-נוירופידבק";
            _params["groupType"] = "נוירופידבק";
            _params["category"] = "מתקדם";

            ServerRequestContent request = new ServerRequestContent("AllActivities", _params, RequestPriority.High, e);
            // The callback is attached before the request is sent, so it is already registered
            // when the response arrives.
            request.ServerResponded += new ServerRespondedHandler(AllActivitiesCallback);
            ServerConnector.HttpRequestToServer(request);
        }
    }
}
