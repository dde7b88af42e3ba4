using Belritia.Network;

using UnityEngine;

using Newtonsoft.Json.Linq;

namespace WildWestSaga.Network
{
	public class StoreRequests : RequestsData
	{
		public const string INVENTORY = "store/inventory";
		public const string ITEMLIST = "store/item-list";
		public const string URL_ORDER = "player/order";
		public const string REQUEST_ORDER = "store/request-order";
		public const string FINALIZE_ORDER = "store/finalize-order";

		public StoreRequests(NetworkManager networkManager) : base(networkManager) { }

		/// <summary>
		/// Sends the Kongregate user id and auth token so the server can return that player's
		/// inventory.
		/// </summary>
		public void KongItems(string kongUserId, string kongUserAuth, System.Action<JObject> callback)
		{
			initData();
			data.Add("kongUserId", kongUserId);
			data.Add("kongUserAuth", kongUserAuth);
            networkManager.PostRequest(networkManager.MURL(INVENTORY), data, callback);
		}

		public void ServerItems(System.Action<JObject> callback)
		{
			initData();
            networkManager.PostRequest(networkManager.MURL(ITEMLIST), data, callback);
		}

		/// <summary>
		/// Posts a completed product purchase with its transaction id to the player order endpoint.
		/// </summary>
		public void RegisterPlayerPurchase(System.Action<JObject> callback, string productId, string transactionId)
		{
			initData();
			data.Add("productId", productId);
			data.Add("transactionId", transactionId);
			networkManager.PostRequest(networkManager.MURL(URL_ORDER), data, callback);
		}
        
        /// The client wants to buy something. This method sends the request to the server
        /// to create an order that can then be processed.
        /// The second method is the acknowledgement that the order was processed. This means
        /// the result of the purchase will then be updated on the server.

        /// The client requests an order to purchase
        public void RequestPlayerPurchase(System.Action<JObject> callback, string productId)
        {
            initData();
            data.Add("productId", productId);
            networkManager.PostRequest(networkManager.MURL(REQUEST_ORDER), data, callback);
        }

        /// The order is being processed, sending the result to the server.
        public void RequestPlayerPurchaseFinalize(System.Action<JObject> callback, string orderId, string success)
        {
            initData();
            data.Add("orderId", orderId);
            data.Add("success", success);
            networkManager.PostRequest(networkManager.MURL(FINALIZE_ORDER), data, callback);
        }
    }
}
