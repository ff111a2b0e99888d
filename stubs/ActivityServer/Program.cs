// Stand-in for the activities server (the maker's backend is not here). It serves HTTP on
// 127.0.0.1 at the port given, in the protocol of TallaNorDemoConfig.ServerConnector: a POST of
// form fields, "method" and its parameters, answered with a JSON object whose "status" is 1 for
// success and 0 for failure. The answers come from a JSON data file of activities, each with its
// quizzes, and protocols.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;

namespace ActivityServer
{
    public static class Program
    {
        private const int Success = 1;
        private const int Failure = 0;

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ActivityServer <port> <data file>");
                return 2;
            }
            JObject data = JObject.Parse(File.ReadAllText(args[1]));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Serving on http://127.0.0.1:" + args[0] + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                var form = HttpUtility.ParseQueryString(body);
                Console.WriteLine(form["method"] + " " + body);

                byte[] reply = Encoding.UTF8.GetBytes(Answer(data, form["method"], form["activity_id"]).ToString());
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        private static JObject Answer(JObject data, string method, string activityId)
        {
            switch (method)
            {
                case "AllActivities":
                    JArray activities = new JArray(data["activities"].Select(a =>
                    {
                        JObject activity = (JObject)a.DeepClone();
                        activity.Remove("quizzes");
                        return activity;
                    }));
                    return new JObject { { "status", Success }, { "arr", activities }, { "NFProtocol", data["protocols"] } };
                case "GetActivityQuestions":
                    JToken found = data["activities"].FirstOrDefault(a => (string)a["id"] == activityId);
                    if (found != null)
                        return new JObject { { "status", Success }, { "arr", found["quizzes"] } };
                    break;
            }
            return new JObject { { "status", Failure } };
        }
    }
}
