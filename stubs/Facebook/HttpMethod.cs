// Stand-in for the Facebook SDK's HTTP method enum used by FB.API.
namespace Facebook
{
	public enum HttpMethod
	{
		GET,
	}
}
