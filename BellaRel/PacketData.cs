/*
 * Fields of one JSON packet from the connector, which HeadsetData.ParseJSON maps by field name.
 */
namespace BellaRel
{

    public class PacketData
    {
        public string status = string.Empty;
        public int poorSignalLevel = 0;
        public int rawEeg = 0;
        public int blinkStrength = 0;
        public SenseData eSense = null;
    }
}
