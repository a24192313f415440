using System.Net;

namespace Obtevia
{
    /// <summary>
    /// Outcome of a binary request: the body bytes on success, otherwise the status, the reason and
    /// the API's ErrorView when the body held one.
    /// </summary>
    public class BinaryHttpResponse
    {
        public bool Success { get; set; }
        public byte[] Result { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string Error { get; set; }
        public ErrorView ErrorDetails { get; set; }

        /// <summary>
        /// Throws an ApiException carrying the API's error, or one mapped from the status code when
        /// the body held none; does nothing on success.
        /// </summary>
        public void ThrowIfFailed()
        {
            if (Success)
                return;
            throw ErrorDetails != null
                ? new ApiException(StatusCode, ErrorDetails)
                : ApiException.FromStatusCode(StatusCode, Error);
        }
    }
}
