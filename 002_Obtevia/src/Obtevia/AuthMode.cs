namespace Obtevia
{
    /// <summary>
    /// How ApiClient signs in: None skips sign-in, Public tries a silent sign-in only, and
    /// Mandatory requires a token.
    /// </summary>
    public enum AuthMode
    {
        None,
        Public,
        Mandatory
    }
}
