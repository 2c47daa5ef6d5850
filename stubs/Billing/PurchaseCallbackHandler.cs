// Stand-in for the in-app billing plug-in: a MonoBehaviour that hears the store's answers while enabled.
using UnityEngine;

namespace Drarador.Iap
{
	public abstract class PurchaseCallbackHandler : MonoBehaviour
	{
		public virtual void OnEnable()
		{
			IapManager.AddHandler(this);
		}

		public virtual void OnDisable()
		{
			IapManager.RemoveHandler(this);
		}

		public abstract void PurchaseSuccessful(string productIdentifier);

		public abstract void PurchaseCancelled(string error);

		public abstract void PurchaseFailed(string error);
	}
}
