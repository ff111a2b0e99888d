/*
 * Passes text through Read.txt in the working directory: Call overwrites the file with a message,
 * and Receive returns the file's last line, also stored in CordNum.
 */
using System.IO;

namespace ConnectForm_Unity
{
    public class Connect
    {
        public string CordNum;
        public void Call(string message)
        {
            string path = "Read.txt";

            StreamWriter sw = new StreamWriter(path);
            sw.Write(message);
            sw.Close();
        }
        public string Receive()
        {
            string readLine;
            string path = "Read.txt";

            StreamReader sr = new StreamReader(path);
            // An empty file skips this loop, so the previous CordNum is returned.
            while (sr.Peek() >= 0)
            {
                readLine = sr.ReadLine();
                CordNum = readLine;

            }
            sr.Close();
            return CordNum;

        }
    }
}
