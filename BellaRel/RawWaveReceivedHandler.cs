using System.Windows.Controls;

namespace BellaRel
{
    #region Delegates

    /// <summary>
    /// Raw data wave received event handler. 
    /// </summary>
    /// <param name="sender">sender of the request</param>
    /// <param name="e">raw wave received event arguments</param>
    public delegate void RawWaveReceivedHandler(object sender, RawWaveReceivedEventArgs e);

    #endregion
}
