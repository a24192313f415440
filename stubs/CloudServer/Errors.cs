// Stand-in for the cloud API (see Program.cs): errors in the API's ErrorView form.
using System.Net;

namespace CloudServer;

public static class Errors
{
    public static Task Write(HttpContext context, HttpStatusCode status, string error, string details)
    {
        context.Response.StatusCode = (int)status;
        return context.Response.WriteAsJsonAsync(new { Error = error, ErrorDetails = details });
    }

    public static IResult Result(HttpStatusCode status, string error, string details) =>
        Results.Json(new { Error = error, ErrorDetails = details }, statusCode: (int)status);

    /// <summary>
    /// Runs an API call and answers its result as JSON, or its ApiException as an ErrorView.
    /// </summary>
    public static IResult Answer(Func<object> call)
    {
        try
        {
            return Results.Json(call());
        }
        catch (ApiException e)
        {
            return Result(e.Status, e.Error, e.Message);
        }
    }
}

public class ApiException : Exception
{
    public readonly HttpStatusCode Status;
    public readonly string Error;

    public ApiException(HttpStatusCode status, string error, string details) : base(details)
    {
        Status = status;
        Error = error;
    }
}
