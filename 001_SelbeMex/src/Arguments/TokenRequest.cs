/*
 * Names follow the OAuth 2.0 password-grant keys. GetToken in TokenService deserializes
 * TokenResponse from the endpoint body, and expires_in is a whole number.
 */
namespace SelbeMex.Arguments
{
    public class TokenRequest
    {
        public string username { get; set; }
        public string password { get; set; }
        public string grant_type { get; set; }
    }

    public class TokenResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}
