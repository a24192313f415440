/*
 * Holds a token endpoint reply and accepts each field under both camelCase and snake_case JSON
 * names. The snake_case properties are write-only and forward to their camelCase partners, so
 * either spelling fills the same readable property and only the camelCase ones are read back or
 * serialized.
 */
namespace Obtevia;

using Newtonsoft.Json;

public class AccessTokenResponse
{
    [JsonProperty("accessToken")]
    public string AccessToken { get; set; }

    [JsonProperty("access_token")]
    public string AccessTokenType { set => AccessToken = value; }

    [JsonProperty("tokenType")]
    public string TokenType { get; set; }
        
    [JsonProperty("token_type")]
    public string TokenTypeAlt { set => TokenType = value; }

    [JsonProperty("idToken")]
    public string IdToken { get; set; }

    [JsonProperty("id_token")]
    public string IdTokenAlt { set => IdToken = value; }

    [JsonProperty("expiresIn")]
    public int ExpiresIn { get; set; }

    [JsonProperty("expires_in")]
    public int ExpiresInAlt { set => ExpiresIn = value; }

    [JsonProperty("refreshToken")]
    public string RefreshToken { get; set; }

    [JsonProperty("refresh_token")]
    public string RefreshTokenAlt { set => RefreshToken = value; }
}
