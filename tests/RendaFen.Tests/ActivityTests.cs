/*
 * Tests activity and quiz loading against a fake activities server, ServerListener, which xUnit
 * shares across every test in the class. Each request test first sets server.Reply to a canned
 * JSON body, then triggers the request and waits up to 10 seconds on the completion event. It then
 * checks the form fields recorded in server.LastRequest and the models that were built. The
 * DeserializeQuiz tests skip the server and pass JSON from the Quiz helper straight to the parser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RendaFen.Tests
{
    public class ActivityTests : IClassFixture<ServerListener>
    {
        private readonly ServerListener server;

        public ActivityTests(ServerListener listener)
        {
            server = listener;
        }

        /// <summary>
        /// Builds an activity object with every value as a JSON string, the id included; its
        /// protocol field names a protocol by the p_number that Protocol writes.
        /// </summary>
        private static string Activity(int id, string protocol)
        {
            return "{\"id\":\"" + id + "\",\"name\":\"A" + id + "\",\"type\":\"t\",\"description\":\"d\",\"difficulty_level\":\"easy\",\"number_of_questions\":\"1\",\"protocol\":\"" + protocol + "\"}";
        }

        /// <summary>
        /// Builds a protocol whose p_number is what an activity's protocol field refers to; the
        /// name "N"+id lets a test see which protocol was matched.
        /// </summary>
        private static string Protocol(int id, string number)
        {
            return "{\"id\":\"" + id + "\",\"name\":\"N" + id + "\",\"p_number\":\"" + number + "\",\"description\":\"d\",\"first_protocol\":\"f\",\"first_trend\":\"up\",\"first_bands\":\"b\",\"first_filters\":\"x\",\"second_protocol\":\"s\",\"second_trend\":\"down\",\"second_bands\":\"b\",\"second_filters\":\"x\"}";
        }

        /// <summary>
        /// Builds a quiz with every value as a string under the keys the server uses, spelling of
        /// Treshold and Unity_Number included; type defaults to "unity3d".
        /// </summary>
        private static string Quiz(string id, string unityNumber, string time, string treshold, string secondsPerPoint, string meditation, string vr, string type = "unity3d")
        {
            return "{\"id\":\"" + id + "\",\"type\":\"" + type + "\",\"Unity_Number\":\"" + unityNumber + "\",\"Time\":\"" + time + "\",\"Treshold\":\"" + treshold +
                "\",\"Seconds_Per_Point\":\"" + secondsPerPoint + "\",\"Is_Meditation_Enabled\":\"" + meditation + "\",\"Is_VR_Enabled\":\"" + vr + "\"}";
        }

        /// <summary>
        /// Returns the list that BeginRequestActivities fills on the request object; the failed
        /// Assert after 10 seconds stops a missing reply from hanging the run.
        /// </summary>
        private List<ActivityModel> RequestActivities()
        {
            var request = new RequestActivitiesEventArgs();
            var returned = new ManualResetEventSlim();
            // Subscribed before the request starts, because a fast reply could otherwise raise the
            // event before anyone listens.
            request.ActivitiesReturned += (s, e) => returned.Set();

            ActivityHandler.BeginRequestActivities(request);

            Assert.True(returned.Wait(10000));
            return request.AllActivities;
        }

        [Fact]
        public void BeginRequestActivities_ReturnsActivitiesInOrderEachWithItsProtocol()
        {
            // The last activity's protocol matches none.
            server.Reply = form => "{\"status\":1,\"arr\":[" + Activity(5, "P2") + "," + Activity(3, "P1") + "," + Activity(8, "P2") + "," + Activity(4, "P9") +
                "],\"NFProtocol\":[" + Protocol(1, "P1") + "," + Protocol(2, "P2") + "]}";

            // The activities come back in the server's order 5, 3, 8, 4, not sorted by ID; each
            // Protocol is found by matching p_number, so P2 gives N2, P1 gives N1, and P9 matches
            // nothing and gives null.
            List<ActivityModel> activities = RequestActivities();

            Assert.Equal("AllActivities", server.LastRequest["method"]);
            Assert.Equal("7", server.LastRequest["groupLanguage"]);
            Assert.Equal(new[] { 5, 3, 8, 4 }, activities.Select(a => a.ID));
            Assert.Equal(new[] { "N2", "N1", "N2", null }, activities.Select(a => a.Protocol?.Name));
            Assert.Equal("A3", activities[1].Name);
        }

        [Fact]
        public void BeginRequestActivities_FailureStatusGivesAnEmptyList()
        {
            server.Reply = form => "{\"status\":0}";

            // The event is still raised on status 0, or RequestActivities would fail its wait; the
            // list is then empty.
            Assert.Empty(RequestActivities());
        }

        [Fact]
        public void LoadQuizes_DeserializesTheActivitysQuizzes_NextQuizHandsEachOutOnce()
        {
            server.Reply = form => "{\"status\":1,\"arr\":[" + Quiz("11", "1", "60", "40", "3", "no", "no") + "," + Quiz("12", "2", "90", "55", "2", "yes", "no") + "]}";
            var activity = new ActivityModel(42, "A", "t", "d", "easy", 2, null);
            var retrieved = new ManualResetEventSlim();
            activity.QuizesRetrieved += (s, e) => retrieved.Set();

            activity.LoadQuizes();

            Assert.True(retrieved.Wait(10000));
            Assert.Equal("GetActivityQuestions", server.LastRequest["method"]);
            Assert.Equal("42", server.LastRequest["activity_id"]);
            // The second quiz's strings "12", "90", "55", "2", "yes" become ID 12, Length 90,
            // PrecentageForScore 55, TimeForScore 2 and IsMeditation true.
            var second = (UnityQuizModel)activity.Quizes[1];
            Assert.Equal(new object[] { 12, 90, 55, 2, true }, new object[] { second.ID, second.Length, second.PrecentageForScore, second.TimeForScore, second.IsMeditation });
            var drawn = new[] { activity.NextQuiz, activity.NextQuiz };
            // The IDs are sorted before comparing, so the test pins only that each quiz is handed
            // out once, not in which order.
            Assert.Equal(new[] { 11, 12 }, drawn.Select(q => q.ID).OrderBy(id => id));
            // With both quizzes drawn, NextQuiz gives null.
            Assert.Null(activity.NextQuiz);
        }

        [Theory]
        [InlineData("3", "CityCar")]
        [InlineData("20", "PipeVR")]
        [InlineData("21", "Helicopter")]
        [InlineData("0", "Helicopter")]
        [InlineData("x", "Helicopter")]
        public void DeserializeQuiz_UnityNumberPicksExecutableOrFallsBackToTheFirst(string unityNumber, string folder)
        {
            // Unity_Number "3" picks CityCar and "20" picks PipeVR; "21", "0" and the unparsable
            // "x" all give Helicopter, the fallback.
            var quiz = (UnityQuizModel)QuizLogic.DeserializeQuiz(JObject.Parse(Quiz("1", unityNumber, "60", "40", "3", "no", "no")));

            // The executable's folder is the third segment of the backslash-separated path.
            Assert.Equal(folder, quiz.UnityExecutablePath.Split('\\')[2]);
        }

        [Fact]
        public void DeserializeQuiz_UnparsableNumbersTakeDefaults_OnlyExactYesEnables()
        {
            // "soon", "-" and "" cannot be parsed, so Length, PrecentageForScore and TimeForScore
            // take 120, 50 and 2; meditation "Yes" stays off while VR "yes" turns on.
            var defaults = (UnityQuizModel)QuizLogic.DeserializeQuiz(JObject.Parse(Quiz("2", "1", "soon", "-", "", "Yes", "yes")));

            Assert.Equal(new object[] { 120, 50, 2, false, true }, new object[] { defaults.Length, defaults.PrecentageForScore, defaults.TimeForScore, defaults.IsMeditation, defaults.IsVR });
        }

        [Theory]
        [InlineData("Unity3D", QuizType.UNITY)]
        [InlineData("video", QuizType.UNDEFINED)]
        public void DeserializeQuiz_TypeOtherThanUnity3dIsUndefined(string type, QuizType expected)
        {
            // "Unity3D" is expected to give UNITY, so the type is compared without regard to case;
            // the ID is parsed whatever the type.
            QuizModel quiz = QuizLogic.DeserializeQuiz(JObject.Parse(Quiz("3", "1", "60", "40", "3", "no", "no", type)));

            Assert.Equal(expected, quiz.Type);
            Assert.Equal(3, quiz.ID);
        }
    }
}
