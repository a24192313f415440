/*
 * Helpers for the sign-in flow: random base64url strings, SHA-256 hashing, and building request
 * bodies. BuildMessageContent picks form encoding for string dictionaries and JSON for any other
 * non-null object. ParseAccessTokenResponse reads the token response with the same serializer
 * settings used for JSON bodies.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace Obtevia
{
    public class AuthUtils
    {
        /// <summary>
        /// length counts random bytes, not characters. For example, 32 bytes give 44 base64
        /// characters, one of them '=', so the result has 43.
        /// </summary>
        public static string RandomDataBase64URL(uint length)
        {
            var rng = RandomNumberGenerator.Create();
            var bytes = new byte[length];
            rng.GetBytes(bytes);
            return Base64UrlencodeNoPadding(bytes);
        }

        public static byte[] ComputeSHA256Hash(string inputString)
        {
            // Encoding.ASCII turns every non-ASCII character into '?', so such input hashes the
            // same as its question-mark form.
            var sha256Data = Encoding.ASCII.GetBytes(inputString);
            using SHA256 sha256 = SHA256.Create();
            return sha256.ComputeHash(sha256Data);
        }

        public static string Base64UrlencodeNoPadding(byte[] buffer)
        {
            var base64 = Convert.ToBase64String(buffer);
            base64 = base64.Replace("+", "-");
            base64 = base64.Replace("/", "_");
            // Padding is stripped, so the length need not be a multiple of four.
            // ParseBase64WithoutPadding in ApiClient restores it when decoding.
            base64 = base64.Replace("=", "");
            return base64;
        }

        /// <summary>
        /// Null properties are left out of JSON bodies, and date strings become DateTime when
        /// parsing.
        /// </summary>
        private static readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateParseHandling = DateParseHandling.DateTime
        };

        public static HttpContent BuildMessageContent(object body)
        {
            if (body == null) return null;

            // Exchanging the authorization code for a token (each parameter is optional and may be omitted)
            if (body is IDictionary<string, string> parameters)
            {
                return CreateFormUrlEncodedContent(parameters);
            }

            // For Calls to the API endpoint
            return CreateJsonStringContent(body);
        }

        public static HttpContent CreateFormUrlEncodedContent(IDictionary<string, string> parameters)
        {
            // The OAuth server does not accept null parameters so we need to replace them with empty strings
            return new FormUrlEncodedContent(parameters.Select(p => new KeyValuePair<string, string>(p.Key, p.Value ?? "")));
        }

        private static HttpContent CreateJsonStringContent(object body)
        {
            var json = JsonConvert.SerializeObject(body, _jsonSerializerSettings);
            return new StringContent(json, Encoding.UTF8, "application/json");
        }

        public static AccessTokenResponse ParseAccessTokenResponse(string content)
        {
            return JsonConvert.DeserializeObject<AccessTokenResponse>(content, _jsonSerializerSettings);
        }
    }
}
