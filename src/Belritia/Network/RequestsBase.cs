namespace Belritia.Network
{
    /// <summary>
    /// Base of a set of requests that go through one NetworkManager.
    /// </summary>
    public class RequestsBase
    {
        protected NetworkManager networkManager;

        public RequestsBase(NetworkManager newNetworkManager)
        {
            networkManager = newNetworkManager;
        }
    }
}
