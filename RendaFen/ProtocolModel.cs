/*
 * Holds one protocol's identity and description plus two parallel groups of settings, a first and
 * a second. Each group is made of protocol, trend, bands and filters strings. Values are set only
 * through the constructors and exposed through read-only properties, so an instance does not
 * change after construction.
 */
using System;
namespace RendaFen
{
    public class ProtocolModel
    {
        string m_Name;
        string m_description;
        string m_protocol_number;
        string m_firstProtocol;
        string m_firstTrend;
        string m_firstBands;
        string m_firstFilters;
        string m_secondProtocol;
        string m_secondTrend;
        string m_secondBands;
        string m_secondFilters;
        int m_ID;
        static private Random _Rand = new Random();
        /// <summary>
        /// Full form: every argument is stored as given, with no checks, so null or empty strings
        /// reach the properties unchanged. In the argument order, protocolNumber comes before
        /// description.
        /// </summary>
        public ProtocolModel(int id, string name, string protocolNumber, string description, string firstProtocol, string firstTrend, string firstBands, string firstFilters, string secondProtocol, string secondTrend, string secondBands, string secondFilters)
        {
            m_Name = name;
            m_ID = id;
            m_protocol_number = protocolNumber;
            m_description = description;
            m_firstProtocol = firstProtocol;
            m_firstTrend = firstTrend;
            m_firstBands = firstBands;
            m_firstFilters = firstFilters;
            m_secondProtocol = secondProtocol;
            m_secondTrend = secondTrend;
            m_secondBands = secondBands;
            m_secondFilters = secondFilters;

        }
        /// <summary>
        /// Short form stores only the two protocol names. ID stays 0 and every other string
        /// property returns null.
        /// </summary>
        public ProtocolModel(string firstProtocol, string secondProtocol)
        {
            m_firstProtocol = firstProtocol;
            m_secondProtocol = secondProtocol;
        }
        /// <summary>
        /// Zero for instances built with the two-argument constructor.
        /// </summary>
        public int ID
        {
            get { return m_ID; }
        }
        public string Name
        {
            get { return m_Name; }
        }
        public string Description
        {
            get { return m_description; }
        }
        public string FirstProtocol
        {
            get { return m_firstProtocol; }
        }
        public string FirstBands
        {
            get { return m_firstBands; }
        }
        public string FirstFilters
        {
            get { return m_firstFilters; }
        }
        public string FirstTrend
        {
            get { return m_firstTrend; }
        }
        public string SecondProtocol
        {
            get { return m_secondProtocol; }
        }
        public string SecondBands
        {
            get { return m_secondBands; }
        }
        public string SecondFilters
        {
            get { return m_secondFilters; }
        }
        public string SecondTrend
        {
            get { return m_secondTrend; }
        }

    }
}
