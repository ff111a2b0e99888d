namespace BrainWaves.Core
{
	/// <summary>
	/// Plain int constants, usable directly as array indices.
	/// </summary>
	static public class WaveType
	{
		/// <summary>
		/// Delta Waves (up to 3 Hz)
		/// </summary>
		public const int Delta = 0;
		/// <summary>
		/// Theta Waves (4-7 Hz)
		/// </summary>
		public const int Theta = 1;
		/// <summary>
		/// Alpha Waves (8-12 Hz)
		/// </summary>
		public const int Alpha = 2;
		/// <summary>
		/// Beta Waves (13-30 Hz)
		/// </summary>
		public const int Beta = 3;
		/// <summary>
		/// Gamma Waves (31 Hz and up)
		/// </summary>
		public const int Gamma = 4;
	}
}
