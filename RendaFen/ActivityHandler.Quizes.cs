using TallaNorDemoConfig;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace RendaFen
{
    /// <summary>
    /// Activity model class to handle data that is therefore used.
    /// </summary>
    internal partial class ActivityHandler
    {
        /// <summary>
        /// Get the related Quizes for the specified activity.
        /// </summary>
        /// <param name="activity">ActivityModel object that contains the specified activity</param>
        public static void BeginGetActivityQuizes(ActivityModel activity)
        {
            NameValueCollection requestParams = new NameValueCollection();
            requestParams["activity_id"] = activity.ID.ToString();

            // The activity travels with the request as its additional info, so the callback knows
            // which activity receives the quizzes.
            ServerRequestContent requestContent = 
                new ServerRequestContent("GetActivityQuestions", requestParams, RequestPriority.High, activity);

            // Subscribe before sending so the callback is attached when the response arrives.
            requestContent.ServerResponded += new ServerRespondedHandler(GetActivityQuizesCallback);

            ServerConnector.HttpRequestToServer(requestContent);
        }

        /// <summary>
        /// Callback for the get activity Quizes http request.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Server response arguments</param>
        private static void GetActivityQuizesCallback(object sender, ServerRespondedArgs e)
        {
            List<QuizModel> data = new List<QuizModel>();

            ActivityModel activity = e.AdditionalInfo as ActivityModel;
            // Without the activity there is nowhere to attach the quizzes, so the response is
            // dropped.
            if (activity == null)
            {
                return;    //end
            }

            // switch the server response (status code)
            switch (e.Status)
            {
                // QUIZ REQUEST SUCCESS
                case ServerReturnStatus.Success:

                     // deserialize response into a list of activity quizes
                    for (int i = 0; i < e.Result.arr.Count; i++)
                    {
                        data.Add(QuizLogic.DeserializeQuiz(e.Result.arr[i]));
                    }

                    // The whole list is replaced and only on success; any other status leaves
                    // Quizes unchanged. An empty array yields an empty list.
                    activity.Quizes = data;     // set list items

                    break;
            }
        }
    }
}
