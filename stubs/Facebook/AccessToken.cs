// Stand-in for the Facebook SDK's AccessToken (no SDK here): the local user's token.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        /// <summary>
        /// The signed-in user's token; null while logged out.
        /// </summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }
}
