namespace Obtevia
{
    /// <summary>
    /// Error kinds the API reports in ErrorView; sent over the wire by name.
    /// </summary>
    public enum ApiError
    {
        InvalidQuery,
        InvalidVersion,
        OldVersion,
        Unauthorized,
        Forbidden,
        NotFound,
        BadRequest,
        InternalServerError
    }
}
