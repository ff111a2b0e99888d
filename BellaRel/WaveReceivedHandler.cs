using System.Windows.Controls;

namespace BellaRel
{
    #region Delegates

    /// <summary>
    /// Wave received event handler
    /// </summary>
    /// <param name="sender">event source</param>
    /// <param name="e">event arguments</param>
    public delegate void WaveReceivedHandler(object sender, WaveReceivedEventArgs e);

    /// <summary>
    /// Wave types
    /// </summary>
    public enum WaveTypes
    {
        /// <summary>
        /// Raw data
        /// </summary>
        RAWDATA,

        /// <summary>
        /// Brain wave
        /// </summary>
        FULLINFO,

        /// <summary>
        /// Blink data
        /// </summary>
        BLINK,


    }
    #endregion

}
