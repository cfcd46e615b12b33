// Stands in for Unity IAP (namespace UnityEngine.Purchasing): the codeless IAPButton and the product
// type its event carries. There is no store here: the billing stand-in answers UNPAID, so a purchase
// request (the button's click, PurchaseProduct) is only logged as not paid. Only a test's own call
// to CompletePurchaseForTest (internal, visible to tests/Game.Tests alone) fires onPurchaseComplete.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
	public class Product { }

	/// <summary>A button that buys productId. In this stand-in every real purchase fails as unpaid.</summary>
	public class IAPButton : MonoBehaviour
	{
		// [Serializable]: Instantiate gives a cloned button its own copy of the event.
		[Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

		public string productId;
		public OnPurchaseCompletedEvent onPurchaseComplete; // a new event from AddComponent, as Unity's serializer does

		// As in Unity IAP: a purchase button buys when its Button is clicked.
		void Start() => GetComponent<Button>().onClick.AddListener(PurchaseProduct);

		/// <summary>Asks the store to buy productId. The billing stand-in answers unpaid: nothing is granted.</summary>
		public void PurchaseProduct() => Debug.Log("IAPButton: purchase of '" + productId + "' not paid (no billing in this build).");

		/// <summary>FOR TESTS ONLY: acts as if the store confirmed a paid purchase of productId and runs
		/// onPurchaseComplete. No player action reaches this; a test calls it to check what a paid purchase grants.</summary>
		internal void CompletePurchaseForTest() => onPurchaseComplete.Invoke(new Product());
	}
}
