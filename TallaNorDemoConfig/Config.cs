using System.Collections.Specialized;
using System.Configuration;

namespace TallaNorDemoConfig
{
    /// <summary>
    /// The program's settings, read once from appSettings in the application's configuration file
    /// when Config is first used.
    /// </summary>
    public static class Config
    {
        private static readonly NameValueCollection Settings = new NameValueCollection(ConfigurationManager.AppSettings);

        /// <summary>
        /// The language that activities are requested in, from the LanguageID setting.
        /// </summary>
        public static Language GetSelectedLanguage()
        {
            return new Language(int.Parse(Settings["LanguageID"]));
        }

        /// <summary>
        /// Base address of the activities server, from the ServerAddress setting.
        /// </summary>
        public static string ServerAddress
        {
            get { return Settings["ServerAddress"]; }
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
