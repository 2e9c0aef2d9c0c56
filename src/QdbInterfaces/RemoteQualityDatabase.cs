/*
 * Declares the disposable quality database contract and a remote variant that talks HTTP to a base
 * address with a timeout. Initialize applies the proxy setting and then sends a GET request for
 * service information, throwing on a non-success status.
 */
using System;
using System.Net.Http;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Client;
using Zenlelio.WELVIREL.PiWeb.Connection.Models;

namespace Zenlelio.WELVIREL.QdbInterfaces;

public interface IQualityDatabase : IDisposable
{
}

public class RemoteQualityDatabase : IQualityDatabase
{
	private readonly HttpClientHandler _Handler = new HttpClientHandler();
	private readonly HttpClient _Client;

	public RemoteQualityDatabase( Uri serviceUri, ILoginRequestHandler loginRequestHandler, TimeSpan timeout )
	{
		_Client = new HttpClient( _Handler ) { BaseAddress = serviceUri, Timeout = timeout };
	}

	public bool UseDefaultWebProxy { get; set; }
	public AuthenticationContainer AuthenticationContainer { get; set; }
	public int MaxUriLength { get; set; }

	public void Initialize()
	{
		// This must run before the first request, because the handler rejects property changes
		// once the client has sent one.
		_Handler.UseProxy = UseDefaultWebProxy;
		_Client.Send( new( HttpMethod.Get, "DataServiceRest/ServiceInformation" ) ).EnsureSuccessStatusCode();
	}

	/// <inheritdoc />
	public void Dispose() => _Client.Dispose();
}
