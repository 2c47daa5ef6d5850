// Stand-in for the Facebook SDK: the platform interface FB goes through.
using System;

namespace Facebook
{
	public interface IFacebook
	{
		bool IsLoggedIn { get; }
		string AccessToken { get; }
		void Init(Action onInitComplete);
		void Login(string scope, Action<FBResult> callback);
	}
}
