/*
 * Turns a dynamically typed quiz object from the server into a model. It reads the id and type,
 * and for the "unity3d" type it collects the meditation and VR flags, a one-based activity number
 * looked up in a fixed table of executable paths, and the time, threshold and seconds-per-point
 * values, each with a default when parsing fails. Before returning the Unity model it stops any
 * running "vlc" processes. Any other type gives a plain model marked UNDEFINED.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace RendaFen
{
    /// <summary>
    /// This class takes as input, the quiz which was received from the servr side.
    /// And its job is to find the appropriate activity to play in the corresponding quiz and deserialize the quiz and return an activity.
    /// </summary>
    class QuizLogic
    {
        /// <summary>
        /// This function takes the quiz which was received as input, returns an activity to play back.
        /// </summary>
        /// <param name="quiz">Quiz received from the server side</param>
        /// <returns></returns>
        public static QuizModel DeserializeQuiz(dynamic quiz)
        {
            // Unlike the other numeric fields, the id has no fallback, so int.Parse throws if the
            // value is not a number.
            int id = int.Parse(quiz.id.Value);
            // Lowercasing lets "Unity3D" or "UNITY3D" match the case label.
            string quizType = ((string)quiz.type.Value).ToLower();

            switch(quizType)
            {
                case "unity3d":
                    bool isMeditationEnabled = false;
                    bool isVirtualRealityEnabled = false;
                    // A flag becomes true only when the field is present and its value is exactly
                    // "yes". The comparison is case-sensitive, so "Yes" or a missing field leaves
                    // it false.
                    if(quiz.Is_Meditation_Enabled != null && ((string)quiz.Is_Meditation_Enabled.Value).Equals("yes"))
                    {
                        isMeditationEnabled = true;
                    }
                    if (quiz.Is_VR_Enabled != null && ((string)quiz.Is_VR_Enabled.Value).Equals("yes"))
                    {
                        isVirtualRealityEnabled = true;
                    }
                    int number;
                    // An unparsable activity number defaults to 1, which becomes index 0 after the
                    // decrement below.
                    if (!Int32.TryParse(quiz.Unity_Number.Value, out number))
                    {
                        number = 1;
                    }
                    // Converts the one-based number to a zero-based index, for example 3 becomes
                    // 2, which selects the Car-City path.
                    number--;
                    // Out-of-range indexes fall back to the first entry. For example, 0 becomes -1
                    // and 25 becomes 24, and with 20 entries both are reset to 0.
                    if (number < 0 || number >= m_UnityActivitiesPathes.Length)
                    {
                        number = 0;
                    }

                    int time;
                    // An unparsable time defaults to 120.
                    if (!Int32.TryParse(quiz.Time.Value, out time))
                    {
                        time = 120;
                    }

                    int treshold;
                    // An unparsable threshold defaults to 50.
                    if (!Int32.TryParse(quiz.Treshold.Value, out treshold))
                    {
                        treshold = 50;
                    }

                    int seconds_per_point;
                    // An unparsable seconds-per-point value defaults to 2.
                    if(!Int32.TryParse(quiz.Seconds_Per_Point.Value, out seconds_per_point))
                    {
                        seconds_per_point = 2;
                    }

                    // Only the Unity branch stops VLC, and it does so before the model is
                    // returned.
                    StopVlcProcess();     

                    // The argument order is time, seconds per point, threshold, which differs from
                    // the order in which they were parsed.
                    return new UnityQuizModel(id, m_UnityActivitiesPathes[number], time, seconds_per_point, treshold, isMeditationEnabled, isVirtualRealityEnabled);
            }

            // Reached for every type other than "unity3d". No flags or paths are read in that
            // case.
            return new QuizModel(id, QuizType.UNDEFINED, false);
        }

        /// <summary>
        /// Twenty relative paths, so they resolve against the process's current working directory.
        /// The trailing numbers mark each zero-based index used above.
        /// </summary>
        private static string[] m_UnityActivitiesPathes = {      ".\\UnityExecutables\\Helicopter\\Helicopter.exe"                      //0
                                                                ,".\\UnityExecutables\\Cinema3D\\Cinema3D.exe"                          //1
                                                                ,".\\UnityExecutables\\CityCar\\Car-City.exe"                           //2
                                                                ,".\\UnityExecutables\\DayTime\\daytimeactivity.exe"                    //3
                                                                ,".\\UnityExecutables\\CubeActivity\\CubeActivity.exe"                  //4
                                                                ,".\\UnityExecutables\\WindmillActivity\\WindMillActivity.exe"          //5
                                                                ,".\\UnityExecutables\\AtomActivity\\AtomActivity.exe"                  //6
                                                                ,".\\UnityExecutables\\fractalActivity\\FractleActivity.exe"            //7
                                                                ,".\\UnityExecutables\\CaltropActivity\\Cross.exe"                      //8
                                                                ,".\\UnityExecutables\\SwirlyPipeActivity\\PipeActivity.exe"            //9
                                                                ,".\\UnityExecutables\\MatrixActivity\\MatrixActivity.exe"              //10
                                                                ,".\\UnityExecutables\\ForestRun\\Forest-Run.exe"                       //11
                                                                ,".\\UnityExecutables\\Winter\\Rain-Snow.exe"                           //12
                                                                ,".\\UnityExecutables\\CityHelicopter\\CityHelicopter.exe"              //13
                                                                ,".\\UnityExecutables\\CampFire\\CampFire.exe"                          //14
                                                                ,".\\UnityExecutables\\Rain\\Rain 2.0.exe"                              //15
                                                                ,".\\UnityExecutables\\Birds\\Birds.exe"                                //16
                                                                ,".\\UnityExecutables\\HelicopterVR\\helcipterVR.exe"                   //17
                                                                ,".\\UnityExecutables\\CityCarVR\\Car-CityVR.exe"                       //18
                                                                ,".\\UnityExecutables\\PipeVR\\PipeVR.exe"                              //19
        };


        /// <summary>
        /// Kills every process named "vlc". WaitForExit blocks until each one has ended before
        /// moving on, and Dispose releases the process handle.
        /// </summary>
        public static void StopVlcProcess()
        {
            // Stopping the vlc process for the current quiz in case
            // if it is running.
            foreach (var process in Process.GetProcessesByName("vlc"))
            {
                process.Kill();
                process.WaitForExit();
                process.Dispose();
            }

        }
    }
}
