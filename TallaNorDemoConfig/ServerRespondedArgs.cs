using System;

namespace TallaNorDemoConfig
{
    /// <summary>
    /// The numbers that a reply's status carries.
    /// </summary>
    public enum ServerReturnStatus { Failure = 0, Success = 1 };

    /// <summary>
    /// A parsed server reply. Result is the reply's JSON read dynamically, so e.Result.arr[i].id.Value
    /// gives the string the server sent.
    /// </summary>
    public class ServerRespondedArgs : EventArgs
    {
        private dynamic m_Result;
        private ServerReturnStatus m_Status;
        private object m_AdditionalInfo;

        public ServerRespondedArgs(dynamic result, object additionalInfo)
        {
            m_Result = result;
            m_Status = (ServerReturnStatus)(int)result.status;
            m_AdditionalInfo = additionalInfo;
        }

        public dynamic Result
        {
            get { return m_Result; }
        }

        public ServerReturnStatus Status
        {
            get { return m_Status; }
        }

        public object AdditionalInfo
        {
            get { return m_AdditionalInfo; }
        }
    }
}
