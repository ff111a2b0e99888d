/*
 * Answers each request on a background thread, one at a time, with the body Reply returns for the
 * parsed form. Reply and LastRequest are plain fields shared between the test thread and that
 * thread without a lock. Dispose closes the listener; GetContext then throws HttpListenerException
 * and the thread returns.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace RendaFen.Tests
{
    /// <summary>
    /// Plays the activities server at the address in the tests' app.config: each request's form
    /// fields are recorded and answered by Reply.
    /// </summary>
    public sealed class ServerListener : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();

        /// <summary>
        /// Must be set before the code under test sends a request, since it is invoked for every
        /// request.
        /// </summary>
        public Func<NameValueCollection, string> Reply;
        /// <summary>
        /// Overwritten by each request, so it holds only the latest one.
        /// </summary>
        public NameValueCollection LastRequest;

        public ServerListener()
        {
            // HttpListener accepts only a prefix ending in '/', so the configured address must be
            // written that way.
            m_Listener.Prefixes.Add(TallaNorDemoConfig.Config.ServerAddress);
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    // Closing the listener in Dispose ends the loop here.
                    return;
                }
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    LastRequest = HttpUtility.ParseQueryString(reader.ReadToEnd());
                byte[] reply = Encoding.UTF8.GetBytes(Reply(LastRequest));
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }
}
