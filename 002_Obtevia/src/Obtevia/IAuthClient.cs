using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// Signs the user in and hands the resulting token to ApiClient.Token.
    /// </summary>
    public interface IAuthClient
    {
        Task SignIn(SignInOptions options);
    }
}
