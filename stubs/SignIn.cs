// Stand-in for the sign-in layer: asks for no login, stores none.
using System.Net;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Client;

namespace Zenlelio.WELVIREL.PiWeb.Api.Common.Client
{
	public interface ILoginRequestHandler
	{
	}
}

namespace Zenlelio.WELVIREL.PiWeb.Connection.Models
{
	public class AuthenticationContainer
	{
	}
}

namespace Zenlelio.WELVIREL.PiWeb.Connection.Models.Login.RequestHandlers.Caching
{
	public class UsernamePassword
	{
		public NetworkCredential ToNetworkCredential() => new NetworkCredential();
	}

	public class CredentialCache
	{
		public static CredentialCache Default { get; } = new CredentialCache();

		public UsernamePassword GetUsernamePassword( System.Uri uri ) => null;
	}

	public static class CachingLoginRequestHandler
	{
		public static ILoginRequestHandler Create( ILoginRequestHandler handler ) => handler;
	}
}
