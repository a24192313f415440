using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// HTTP client that sends and reads raw bytes relative to a base URL and reports failures as
    /// results instead of exceptions.
    /// </summary>
    public interface IBinaryHttpClient
    {
        void AddHeader(string key, string value);
        void SetBearerToken(string token);
        Task<BinaryHttpResponse> Get(string uri);
        Task<BinaryHttpResponse> Post(string uri, byte[] data);
        Task<BinaryHttpResponse> Put(string uri, byte[] data);
    }
}
