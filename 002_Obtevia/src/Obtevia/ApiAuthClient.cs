/*
 * Signs a user in against the authorization server configured in QEnvironment. It first tries a
 * stored refresh token and, unless the options allow only silent sign-in, falls back to a browser
 * authorization-code flow with PKCE whose redirect is caught by a local HttpListener on a loopback
 * port. Subclasses decide how the browser is opened and where secure storage lives. Any refresh
 * token in the reply is stored for later runs, and the reply is published on ApiClient.Token. A
 * failure at any step yields null, and SignIn then returns without touching storage or
 * ApiClient.Token.
 */
namespace Obtevia;

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public abstract class ApiAuthClient : IAuthClient
{
    /// <summary>
    /// Storage key under which the refresh token persists between runs.
    /// </summary>
    private const string REFRESH_TOKEN_FILE_NAME = "refresh_tokenV2";

    /// <summary>
    /// One HttpClient per instance is reused for both the code exchange and the refresh request.
    /// </summary>
    private readonly HttpClient _httpClient = new();
    
    public abstract void OpenUrl(string url);
    
    public abstract string GetSecureStoragePath();

    /// <summary>
    /// How long the browser sign-in waits for the redirect before it gives up without a token.
    /// </summary>
    protected virtual TimeSpan SignInTimeout => TimeSpan.FromMinutes(10);
    
    /// <summary>
    /// PromptLogin ignores the stored refresh token so the user must enter credentials again.
    /// SilentOnly forbids the browser step, so with no usable refresh token the call ends with
    /// nothing changed. A reply without a refresh token leaves the previously stored one in place,
    /// because storage is written only for a non-empty value.
    /// </summary>
    public async Task SignIn(SignInOptions options)
    {
        AccessTokenResponse tokenResponse = null;
        var secureStorage = new SecureStorage(GetSecureStoragePath());
        var refreshToken = options.PromptLogin ? null : secureStorage.GetValue(REFRESH_TOKEN_FILE_NAME);
        if (!refreshToken.IsNullOrEmpty())
        {
            tokenResponse = await RefreshAccessTokenAsync(refreshToken);
        }

        if (!options.SilentOnly && tokenResponse == null)
        {
            tokenResponse = await GetAccessTokenAsync(options);
        }

        if (tokenResponse == null)
            return;

        refreshToken = tokenResponse.RefreshToken;
        if (!refreshToken.IsNullOrEmpty())
            secureStorage.SetValue(REFRESH_TOKEN_FILE_NAME, tokenResponse.RefreshToken);

        ApiClient.Token = tokenResponse;
    }

    private async Task<AccessTokenResponse> GetAccessTokenAsync(
        SignInOptions options,
        CancellationToken cancellationToken = default)
    {
        // PKCE: the verifier is built from 32 random bytes, and the challenge is the unpadded
        // base64url SHA-256 of it. The server checks the verifier sent later to the token endpoint
        // against this challenge.
        var codeVerifier = AuthUtils.RandomDataBase64URL(32);
        var codeChallenge = AuthUtils.Base64UrlencodeNoPadding(AuthUtils.ComputeSHA256Hash(codeVerifier));
        var codeChallengeMethod = "S256";

        // The same redirect URI goes into both the authorize URL and the token request, because
        // OAuth requires the two to match.
        var redirectUri = GetAvailableRedirectUri();
        var http = new HttpListener();
        http.Prefixes.Add(redirectUri);
        http.Start();
        string code;
        try
        {
            var url =
                $"{QEnvironment.Auth0Domain}/authorize?response_type=code&scope=offline_access%20openid%20profile%20email&redirect_uri={Uri.EscapeDataString(redirectUri)}&audience={QEnvironment.Auth0Audience}&client_id={QEnvironment.Auth0ClientId}&code_challenge={codeChallenge}&code_challenge_method={codeChallengeMethod}";
            if (options.PromptLogin)
                url += "&prompt=login";
            if (options.SignUp)
                url += "&screen_hint=signup";
            OpenUrl(url);
            // This waits for the first request on the listener until SignInTimeout passes or the
            // token is cancelled (the user closed the browser or never finished); then no token
            // results and the finally stops the listener.
            var contextTask = http.GetContextAsync();
            if (await Task.WhenAny(contextTask, Task.Delay(SignInTimeout, cancellationToken)) != contextTask)
                return null;
            var context = await contextTask;

            // The authorization code arrives as a query parameter on the redirect. The page sent
            // back tries to close the browser tab.
            code = context.Request.QueryString["code"];
            var responseString =
                "<HTML><script>window.close()</script><BODY>You can close this window.</BODY></HTML>";
            var buffer = Encoding.UTF8.GetBytes(responseString);
            context.Response.ContentLength64 = buffer.Length;
            var responseOutput = context.Response.OutputStream;
            responseOutput.Write(buffer, 0, buffer.Length);
            responseOutput.Close();
        }
        finally
        {
            // Stopping the listener in finally frees the port whether the wait timed out, threw or
            // succeeded.
            http.Stop();
        }

        // The code exchange sends the verifier and the same redirect URI.
        // AuthUtils.BuildMessageContent decides how the body is encoded.
        var requestBody = new Dictionary<string, object>
        {
            { "grant_type", "authorization_code" },
            { "client_id", QEnvironment.Auth0ClientId },
            { "code_verifier", codeVerifier },
            { "code", code },
            { "scope", "openid profile email" },
            { "redirect_uri", redirectUri }
        };

        var url2 = new Uri(QEnvironment.Auth0Domain + "/oauth/token");

        using var request = new HttpRequestMessage(HttpMethod.Post, url2)
        {
            Content = AuthUtils.BuildMessageContent(requestBody)
        };

        HttpResponseMessage response;
        response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
        var content = await response.Content.ReadAsStringAsync();
        // On a non-success status the body is logged and null is returned, so SignIn publishes
        // nothing.
        if (!response.IsSuccessStatusCode)
        {
            QLog.LogError()?.Message($"Failed to get access token: {content}");
            return null;
        }

        return AuthUtils.ParseAccessTokenResponse(content);
    }

    /// <summary>
    /// Trades a stored refresh token for a new token set. On failure it logs and returns null,
    /// which lets SignIn fall back to the browser flow unless SilentOnly is set.
    /// </summary>
    private async Task<AccessTokenResponse> RefreshAccessTokenAsync(string refreshToken)
    {
        var values = new Dictionary<string, string>
        {
            { "grant_type", "refresh_token" },
            { "client_id", QEnvironment.Auth0ClientId },
            { "refresh_token", refreshToken }
        };

        var url2 = new Uri(QEnvironment.Auth0Domain + "/oauth/token");
        using var response = await _httpClient.PostAsync(url2, AuthUtils.CreateFormUrlEncodedContent(values));
        var content = await response.Content.ReadAsStringAsync();
        if (!response.IsSuccessStatusCode)
        {
            QLog.LogError()?.Message($"Failed to refresh access token: {content}");
            return null;
        }

        return AuthUtils.ParseAccessTokenResponse(content);
    }

    /// <summary>
    /// Tries the listed loopback ports in order, starting and immediately stopping a throwaway
    /// listener on each to see whether it binds. The first port that starts wins, and if every
    /// candidate fails it throws.
    /// </summary>
    private static string GetAvailableRedirectUri()
    {
        var initialPortCandidates = new List<int>
        {
            51772, 59234, 17892, 45983, 62451,
            39582, 83746, 21654, 73418, 58123,
        };
        foreach (var port in initialPortCandidates)
        {
            var httpListener = new HttpListener();
            var redirectUri = $"http://{IPAddress.Loopback}:{port}/";
            httpListener.Prefixes.Add(redirectUri);
            try
            {
                httpListener.Start();
                httpListener.Stop();
                return redirectUri;
            }
            catch
            {
                QLog.LogWarning()?.Message($"Failed to start HttpListener on port {port}.");
            }
        }

        throw new Exception("Could not find an available port to start the HttpListener.");
    }
}
