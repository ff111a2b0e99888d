/*
 * Eight float EEG band powers, with a low and a high part for each band above theta, held by
 * SenseData.eegPower.
 */
namespace BellaRel
{
    public class PowerData
    {
        public float delta = 0;
        public float theta = 0;
        public float lowAlpha = 0;
        public float highAlpha = 0;
        public float lowBeta = 0;
        public float highBeta = 0;
        public float lowGamma = 0;
        public float highGamma = 0;
    }
}
