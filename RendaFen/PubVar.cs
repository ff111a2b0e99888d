/*
 * Static fields shared across the program without locking; EBUnityPlayer sets strUFileName and
 * strUMSG and passes strFileName to its connector.
 */
namespace RendaFen
{
    class PubVar
    {
        //unity exe file path
        public static string strPath;

        //unity exe file name
        public static string strFileName;
        //clsoe
        public static string strFileClose;

        //unity exe file name
        public static string strUFileName;

        //unity t send message
        public static string strUMSG;

        public static int i_BaseGB = 0;
        public static long i_Cnt = 0;


    }
}
