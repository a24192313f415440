using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// HTTP client that sends and reads JSON bodies relative to a base URL and reports failures as
    /// results instead of exceptions.
    /// </summary>
    public interface IJsonHttpClient
    {
        void AddHeader(string key, string value);
        void SetBearerToken(string token);
        Task<JsonHttpResponse<T>> Get<T>(string uri);
        Task<JsonHttpResponse<T>> Post<T>(string uri, object data);
        Task<JsonHttpResponse<T>> Put<T>(string uri, object data);
    }
}
