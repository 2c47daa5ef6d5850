// Stand-in for the Facebook SDK: the platform's sign-in. It signs in at once, with no network,
// and gives a stand-in access token.
using System;
using UnityEngine;

namespace Facebook
{
	public class IOSFacebook : MonoBehaviour, IFacebook
	{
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

		public void Init(Action onInitComplete)
		{
			if (onInitComplete != null)
				onInitComplete();
		}

		public void Login(string scope, Action<FBResult> callback)
		{
			bLoggedIn = true;
			if (callback != null)
				callback(new FBResult("Signed in to the Facebook stand-in."));
		}
	}
}
