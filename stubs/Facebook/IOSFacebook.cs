// Stand-in for the Facebook SDK: the platform's sign-in. It signs a stand-in user in at once
// and gives a stand-in access token; no network.
using UnityEngine;

namespace Facebook
{
	public class IOSFacebook : MonoBehaviour, IFacebook
	{
		public const string sStandInUserId = "100000000000001";
		public const string sStandInAccessToken = "STANDIN-ACCESS-TOKEN";

		private bool bLoggedIn = false;

		public bool IsLoggedIn
		{
			get { return bLoggedIn; }
		}

		public string AccessToken
		{
			get { return bLoggedIn ? sStandInAccessToken : ""; }
		}

		public void Init(InitDelegate onInitComplete)
		{
			if (onInitComplete != null)
				onInitComplete();
		}

		public void Login(string scope, FacebookDelegate callback)
		{
			bLoggedIn = true;
			string text = "{\"is_logged_in\":true,\"user_id\":\"" + sStandInUserId + "\",\"access_token\":\"" + sStandInAccessToken + "\"}";
			if (callback != null)
				callback(new FBResult(text));
		}
	}
}
