namespace RendaFen
{
    #region Delegates

    /// <summary>
    /// Handler signature for MainMenu.StartActivity, carrying the menu's choices.
    /// </summary>
    public delegate void ActivityChosenParametersHandler(object sender, ActivityChosenParametersEventArgs e);

    #endregion
}
