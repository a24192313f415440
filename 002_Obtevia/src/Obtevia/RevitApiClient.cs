/*
 * Defines the exception raised for API errors, the JSON error body the server returns, and two
 * view types. ApiException carries the status code, ApiError and details, and FromStatusCode maps
 * bare HTTP codes to an ApiError. UserLaunchDataView reuses the binary format of its array type
 * for a single user.
 */
using System;
using System.Net;
using System.Linq;
using Newtonsoft.Json;

namespace Obtevia
{
    public class ApiException : Exception
    {
        public HttpStatusCode StatusCode { get; set; }
        public ApiError Error { get; set; }
        public string ErrorDetails { get; set; }

        /// <summary>
        /// Copies Error and ErrorDetails from the parsed body; a null errorView throws
        /// NullReferenceException before the base constructor runs.
        /// </summary>
        public ApiException(HttpStatusCode statusCode, ErrorView errorView) : this(statusCode, errorView.Error, errorView.ErrorDetails)
        {
        }

        /// <summary>
        /// Message format example: NotFound, ApiError.NotFound and "x" give "[NotFound NotFound]
        /// x".
        /// </summary>
        public ApiException(HttpStatusCode statusCode, ApiError error, string errorDetails) : base($"[{statusCode} {error}] {errorDetails}")
        {
            StatusCode = statusCode;
            Error = error;
            ErrorDetails = errorDetails;
        }

        /// <summary>
        /// Codes other than the four listed fall back to InternalServerError. For example, Conflict
        /// with "x" gives Error InternalServerError and the message "[Conflict InternalServerError]
        /// x".
        /// </summary>
        public static ApiException FromStatusCode(HttpStatusCode statusCode, string message)
        {
            switch (statusCode)
            {
                case HttpStatusCode.Unauthorized: return new ApiException(statusCode, ApiError.Unauthorized, message);
                case HttpStatusCode.Forbidden: return new ApiException(statusCode, ApiError.Forbidden, message);
                case HttpStatusCode.NotFound: return new ApiException(statusCode, ApiError.NotFound, message);
                case HttpStatusCode.BadRequest: return new ApiException(statusCode, ApiError.BadRequest, message);
                default: return new ApiException(statusCode, ApiError.InternalServerError, message);
            }
        }
    }

    public class ErrorView
    {
        /// <summary>
        /// StringEnumConverter makes Error travel as the enum member name instead of a number.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ApiError Error { get; set; }
        public string ErrorDetails { get; set; }

        public override string ToString()
        {
            return $"{Error} - {ErrorDetails}";
        }
    }


    public class UserLaunchDataView
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public byte[] Avatar { get; set; }
        public bool ShowOnboardingData { get; set; }
        public int WhatsNewMessageVersion { get; set; }

        /// <summary>
        /// Serializes as a one-element UserLaunchDataViewArray so that both types share one binary
        /// layout.
        /// </summary>
        public byte[] SerializeBinary()
        {
            var arr = new UserLaunchDataViewArray();
            arr.UserViews = new UserLaunchDataView[] { this };
            return arr.SerializeBinary();
        }

        public static UserLaunchDataView DeserializeBinary(System.IO.Stream stream)
        {
            var result = UserLaunchDataViewArray.DeserializeBinary(stream);
            // Takes the first user, or null when the array is empty.
            return result.UserViews.FirstOrDefault();
        }
    }

    public class ModelView : ModelLaunchDataView
    {
        public string StorageUrl { get; set; }
    }
}
