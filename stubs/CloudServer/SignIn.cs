// Stand-in for the sign-in service (see Program.cs): an OAuth authorization-code flow with PKCE
// (S256) for the one local user, without a login page. authorize redirects at once with a code;
// oauth/token trades a code and its verifier, or a refresh token, for a signed access token.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace CloudServer;

public class SignIn
{
    private static readonly TimeSpan CodeLifetime = TimeSpan.FromMinutes(5);
    private static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);

    private readonly CloudState _state;
    private readonly string _clientId;
    private readonly byte[] _signingKey = RandomNumberGenerator.GetBytes(32);
    private readonly ConcurrentDictionary<string, (string Challenge, string RedirectUri, string Audience, DateTime Expires)> _codes = new();
    private readonly ConcurrentDictionary<string, (User User, string Audience)> _refreshTokens = new();

    public SignIn(CloudState state, string clientId)
    {
        _state = state;
        _clientId = clientId;
    }

    public void Map(WebApplication app)
    {
        app.MapGet("/auth/authorize", Authorize);
        app.MapPost("/auth/oauth/token", Token);
    }

    private IResult Authorize(HttpRequest request)
    {
        var query = request.Query;
        if (query["response_type"] != "code" || query["client_id"] != _clientId)
            return OAuthError("unauthorized_client", "Only the code flow of the known client is served.");
        if (query["code_challenge_method"] != "S256" || string.IsNullOrEmpty(query["code_challenge"]))
            return OAuthError("invalid_request", "A code_challenge with method S256 is required.");
        // The code goes only to a listener on this machine.
        if (!Uri.TryCreate(query["redirect_uri"], UriKind.Absolute, out var redirect) || !redirect.IsLoopback)
            return OAuthError("invalid_request", "redirect_uri must be a loopback address.");

        var code = NewSecret();
        _codes[code] = (query["code_challenge"]!, query["redirect_uri"]!, query["audience"].ToString(), DateTime.UtcNow + CodeLifetime);
        var location = query["redirect_uri"] + (redirect.Query.Length > 0 ? "&" : "?") + "code=" + code;
        if (!string.IsNullOrEmpty(query["state"]))
            location += "&state=" + Uri.EscapeDataString(query["state"]!);
        return Results.Redirect(location);
    }

    private async Task<IResult> Token(HttpRequest request)
    {
        var form = await ReadParameters(request);
        string Get(string name) => form.TryGetValue(name, out var value) ? value : "";

        if (Get("client_id") != _clientId)
            return OAuthError("invalid_client", "Unknown client.");

        if (Get("grant_type") == "authorization_code")
        {
            if (!_codes.TryRemove(Get("code"), out var grant) || grant.Expires < DateTime.UtcNow)
                return OAuthError("invalid_grant", "The code is unknown, used or expired.");
            if (grant.RedirectUri != Get("redirect_uri"))
                return OAuthError("invalid_grant", "redirect_uri differs from the one authorized.");
            var challenge = Base64Url(SHA256.HashData(Encoding.ASCII.GetBytes(Get("code_verifier"))));
            if (challenge != grant.Challenge)
                return OAuthError("invalid_grant", "The code_verifier does not match the code_challenge.");
            return IssueTokens(_state.LocalUser, grant.Audience);
        }

        if (Get("grant_type") == "refresh_token")
        {
            // Refresh tokens are used once: each refresh hands out a new one.
            if (!_refreshTokens.TryRemove(Get("refresh_token"), out var grant))
                return OAuthError("invalid_grant", "The refresh token is unknown or used.");
            return IssueTokens(grant.User, grant.Audience);
        }

        return OAuthError("unsupported_grant_type", "Only authorization_code and refresh_token are served.");
    }

    private IResult IssueTokens(User user, string audience)
    {
        var refreshToken = NewSecret();
        _refreshTokens[refreshToken] = (user, audience);
        return Results.Json(new Dictionary<string, object>
        {
            ["access_token"] = CreateAccessToken(user, audience),
            ["token_type"] = "Bearer",
            ["expires_in"] = (int)TokenLifetime.TotalSeconds,
            ["refresh_token"] = refreshToken,
        });
    }

    /// <summary>
    /// A JWT signed with HMAC-SHA256 under a key of this process, carrying the user's id, name and
    /// email.
    /// </summary>
    private string CreateAccessToken(User user, string audience)
    {
        var header = Base64Url(JsonSerializer.SerializeToUtf8Bytes(new { alg = "HS256", typ = "JWT" }));
        var payload = Base64Url(JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object>
        {
            ["sub"] = user.Id,
            ["name"] = user.Name,
            ["email"] = user.Email,
            ["aud"] = audience,
            ["exp"] = DateTimeOffset.UtcNow.Add(TokenLifetime).ToUnixTimeSeconds(),
        }));
        return header + "." + payload + "." + Sign(header + "." + payload);
    }

    /// <summary>
    /// The user of a token this server signed and that has not expired; null for any other token.
    /// </summary>
    public User? ValidateAccessToken(string token)
    {
        var parts = token.Split('.');
        if (parts.Length != 3 || !CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(Sign(parts[0] + "." + parts[1])), Encoding.ASCII.GetBytes(parts[2])))
            return null;
        using var payload = JsonDocument.Parse(FromBase64Url(parts[1]));
        if (payload.RootElement.GetProperty("exp").GetInt64() < DateTimeOffset.UtcNow.ToUnixTimeSeconds())
            return null;
        var id = payload.RootElement.GetProperty("sub").GetString();
        return _state.LocalUser.Id == id ? _state.LocalUser : null;
    }

    private string Sign(string data) => Base64Url(HMACSHA256.HashData(_signingKey, Encoding.ASCII.GetBytes(data)));

    /// <summary>
    /// The token request's parameters, sent as a form or as a JSON object.
    /// </summary>
    private static async Task<Dictionary<string, string>> ReadParameters(HttpRequest request)
    {
        if (request.HasFormContentType)
            return (await request.ReadFormAsync()).ToDictionary(p => p.Key, p => p.Value.ToString());
        using var json = await JsonDocument.ParseAsync(request.Body);
        return json.RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()! : p.Value.GetRawText());
    }

    private static IResult OAuthError(string error, string description) =>
        Results.Json(new { error, error_description = description }, statusCode: (int)HttpStatusCode.BadRequest);

    private static string NewSecret() => Base64Url(RandomNumberGenerator.GetBytes(32));

    private static string Base64Url(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    private static byte[] FromBase64Url(string text)
    {
        var base64 = text.Replace('-', '+').Replace('_', '/');
        return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
    }
}
