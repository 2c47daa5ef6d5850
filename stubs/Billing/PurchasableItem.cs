// Stand-in for the in-app billing plug-in: one product as the store lists it.
namespace Drarador.Iap
{
	public class PurchasableItem
	{
		public string sName;
		public string sDescription;
		public string sPrice;
		public string sProductID;
	}
}
