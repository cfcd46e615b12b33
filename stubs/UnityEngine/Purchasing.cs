// Stands in for Unity IAP (namespace UnityEngine.Purchasing): the codeless IAPButton and the product
// types its events carry. There is no store here: the billing stand-in answers UNPAID, so a purchase
// request (the button's click, PurchaseProduct) always ends in onPurchaseFailed. Only a test's own call
// to CompletePurchaseForTest fires onPurchaseComplete.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
		UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
		public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id ?? "";
			this.storeSpecificId = storeSpecificId ?? this.id;
			this.type = type;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public bool availableToPurchase { get; internal set; }
		public string transactionID { get; internal set; }
		public bool hasReceipt => !string.IsNullOrEmpty(receipt);
		public string receipt { get; internal set; }
		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	/// <summary>A button that buys productId. In this stand-in every real purchase fails as unpaid.</summary>
	public class IAPButton : MonoBehaviour
	{
		public enum ButtonType { Purchase, Restore }
		[Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
		[Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

		public string productId = "";
		public ButtonType buttonType = ButtonType.Purchase;
		public bool consumePurchase = true;
		public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
		public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();
		public Text titleText;
		public Text descriptionText;
		public Text priceText;

		// As in Unity IAP: a purchase button buys when its Button is clicked.
		void Start()
		{
			Button button = GetComponent<Button>();
			if (button != null && buttonType == ButtonType.Purchase) button.onClick.AddListener(PurchaseProduct);
		}

		/// <summary>Asks the store to buy productId. The billing stand-in answers unpaid: onPurchaseFailed
		/// runs with PaymentDeclined and nothing is granted.</summary>
		public void PurchaseProduct()
		{
			if (buttonType != ButtonType.Purchase) return;
			var product = new Product(new ProductDefinition(productId, ProductType.Consumable)) { availableToPurchase = true };
			Debug.Log("IAPButton: purchase of '" + productId + "' not paid (no billing in this build).");
			onPurchaseFailed?.Invoke(product, PurchaseFailureReason.PaymentDeclined);
		}

		/// <summary>FOR TESTS ONLY: acts as if the store confirmed a paid purchase of productId and runs
		/// onPurchaseComplete. No player action reaches this; a test calls it to check what a paid purchase grants.</summary>
		public void CompletePurchaseForTest()
		{
			var product = new Product(new ProductDefinition(productId, ProductType.Consumable))
			{
				availableToPurchase = true,
				transactionID = "TEST-" + Guid.NewGuid().ToString("N"),
				receipt = "{\"Store\":\"fake\",\"TransactionID\":\"test\"}"
			};
			onPurchaseComplete?.Invoke(product);
		}
	}
}
