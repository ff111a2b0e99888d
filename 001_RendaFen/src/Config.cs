using System.Configuration;

namespace TallaNorDemoConfig
{
    /// <summary>
    /// The program's settings, read from appSettings in the application's configuration file.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// The language that activities are requested in, from the LanguageID setting.
        /// </summary>
        public static Language GetSelectedLanguage()
        {
            return new Language(int.Parse(ConfigurationManager.AppSettings["LanguageID"]));
        }

        /// <summary>
        /// Base address of the activities server, from the ServerAddress setting.
        /// </summary>
        public static string ServerAddress
        {
            get { return ConfigurationManager.AppSettings["ServerAddress"]; }
        }
    }

    public class Language
    {
        private int m_ID;

        public Language(int id)
        {
            m_ID = id;
        }

        public int ID
        {
            get { return m_ID; }
        }
    }
}
