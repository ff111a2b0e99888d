namespace RendaFen
{
    #region Delegates

    /// <summary>
    /// Handler signature for the end of an activity, carrying what the result page shows.
    /// </summary>
    public delegate void ActivityEndedParametersHandler(object sender, ActivityEndedParametersEventArgs e);

    #endregion
}
