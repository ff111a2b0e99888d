/*
 * Attention and meditation levels from an eSense packet, plus optional band powers.
 */
namespace BellaRel
{
    public class SenseData
    {
        public int attention = 0;
        public int meditation = 0;
        public PowerData eegPower = null;
    }
}
