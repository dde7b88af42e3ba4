// Stand-in for the Facebook SDK's result interfaces (no SDK here): a login result for the local user.
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    internal class LoginResult : ILoginResult
    {
        public LoginResult(AccessToken token)
        {
            AccessToken = token;
        }

        public string Error
        {
            get { return null; }
        }

        public bool Cancelled
        {
            get { return false; }
        }

        public AccessToken AccessToken { get; private set; }
    }
}
