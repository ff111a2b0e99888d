/*
 * Wave signal of type BLINK whose blink strength is fixed at construction and exposed read-only
 * through Strength.
 */
namespace BellaRel
{
    public class BlinkWave : WaveSignal
    {
        private int m_Strength;

        public BlinkWave(int blinkStrength)
            : base(WaveTypes.BLINK)
        {
            m_Strength = blinkStrength;
        }
        
        public int Strength
        {
            get { return m_Strength; }
        }
    }
}
