/*
 * Describes a database by URL and kind, with a 30-second default timeout; every
 * GetAuthenticationContainer call returns a new container.
 */
using System;

namespace Zenlelio.WELVIREL.PiWeb.Connection.Models;

public enum DatabaseConnectionType
{
	YGibInMemory,
	EmbeddedPiWeb,
	V7
}

public static class DatabaseConnectionTimeouts
{
	public static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds( 30 );
}

public class DatabaseConnection
{
	public string DatabaseUrl { get; set; }
	public DatabaseConnectionType ConnectionType { get; set; }

	public AuthenticationContainer GetAuthenticationContainer() => new AuthenticationContainer();
}
