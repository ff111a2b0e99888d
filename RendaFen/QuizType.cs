namespace RendaFen
{
    /// <summary>
    /// Kinds of quiz that QuizLogic can return: UNITY runs a Unity executable, UNDEFINED is any
    /// other type the server names.
    /// </summary>
    public enum QuizType
    {
        UNITY,
        UNDEFINED
    }
}
