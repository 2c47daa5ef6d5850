// Stand-in for the Facebook SDK: the platform interface FB goes through.
namespace Facebook
{
	public interface IFacebook
	{
		bool IsLoggedIn { get; }
		string AccessToken { get; }
		void Init(InitDelegate onInitComplete);
		void Login(string scope, FacebookDelegate callback);
	}
}
