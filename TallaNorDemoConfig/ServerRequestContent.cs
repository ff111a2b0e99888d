using System.Collections.Specialized;

namespace TallaNorDemoConfig
{
    public enum RequestPriority { High };

    /// <summary>
    /// Server response handler; runs on the thread that ServerConnector sends the request from.
    /// </summary>
    public delegate void ServerRespondedHandler(object sender, ServerRespondedArgs e);

    /// <summary>
    /// One request to the server: the method, its parameters, and the caller's additional info,
    /// which comes back with the response.
    /// </summary>
    public class ServerRequestContent
    {
        private string m_Method;
        private NameValueCollection m_Params;
        private object m_AdditionalInfo;

        public event ServerRespondedHandler ServerResponded;

        /// <summary>
        /// ServerConnector sends every request at once, so the priority is taken as given and not kept.
        /// </summary>
        public ServerRequestContent(string method, NameValueCollection parameters, RequestPriority priority, object additionalInfo)
        {
            m_Method = method;
            m_Params = parameters;
            m_AdditionalInfo = additionalInfo;
        }

        public string Method
        {
            get { return m_Method; }
        }

        public NameValueCollection Params
        {
            get { return m_Params; }
        }

        public object AdditionalInfo
        {
            get { return m_AdditionalInfo; }
        }

        internal void OnServerResponded(ServerRespondedArgs e)
        {
            if (ServerResponded != null)
                ServerResponded(this, e);
        }
    }
}
