namespace Obtevia
{
    /// <summary>
    /// Whether a loaded model can be edited now: Editable, NotEditable in the current session
    /// mode, or NeverEditable with the user's access.
    /// </summary>
    public enum CurrentModelAccess
    {
        Editable,
        NotEditable,
        NeverEditable,
    }
}
