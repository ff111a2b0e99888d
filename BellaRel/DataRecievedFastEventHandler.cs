using System.Windows.Controls;

namespace BellaRel
{
    #region Delegates

    /// <summary>
    /// Data recieved event handler
    /// </summary>
    /// <param name="sender">sender of the request</param>
    /// <param name="e">request data recieved event arguments</param>
    public delegate void DataRecievedFastEventHandler(object sender, RequestDataRecievedFastEventArgs e);

    #endregion
}
