/*
 * Declares the callback signature that handlers of adapter status changes must match.
 */
using System.Windows.Controls;

namespace BellaRel
{
    #region Delegates

    public delegate void AdapterStatusChangedHandler(object sender, AdapterStatusChangedEventArgs e);

    #endregion
}
