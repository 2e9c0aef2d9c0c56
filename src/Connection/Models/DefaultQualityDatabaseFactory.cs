/*
 * Builds quality database objects for two kinds of target: local .dfm/.dfs files opened as
 * in-memory databases, and remote web service databases reached through a caching login handler.
 * CreateQualityDatabase rejects a null URL, picks a default timeout and dispatches on the
 * connection type, and the async variant runs the same work on the thread pool. Backend upgrade
 * errors raised while opening a file database are rethrown as the NGPS upgrade exception.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Zenlelio.WELVIREL.NGPS;
using Zenlelio.WELVIREL.NGPS.Data.Qdb;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Client;
using Zenlelio.WELVIREL.PiWeb.Common.Localization;
using Zenlelio.WELVIREL.PiWeb.Connection.Models;
using Zenlelio.WELVIREL.PiWeb.Connection.Models.Login.RequestHandlers.Caching;
using Zenlelio.WELVIREL.PiWeb.HttpApi.InMemory;
using UpgradeNecessaryException = Zenlelio.WELVIREL.NGPS.UpgradeNecessaryException;
using BackendUpgradeNecessaryException = Zenlelio.WELVIREL.PiWeb.Backend.Orm.UpgradeNecessaryException;
using CredentialCache = Zenlelio.WELVIREL.PiWeb.Connection.Models.Login.RequestHandlers.Caching.CredentialCache;

namespace Zenlelio.WELVIREL.PiWeb.ServerIntegration
{
	public class DefaultQualityDatabaseFactory : IQualityDatabaseFactory
	{
		internal static QdbInterfaces.IQualityDatabase CreateFileConnection( string filename, NetworkCredential credentials, bool forceMigration )
		{
			string extension = System.IO.Path.GetExtension( filename );

			// Only .dfm and .dfs pass, compared case-insensitively; any other extension, including
			// .mdf, reaches the NotSupportedException below.
			if( string.Equals( extension, ".dfm", StringComparison.OrdinalIgnoreCase ) || string.Equals( extension, ".dfs", StringComparison.OrdinalIgnoreCase ) )
				try
				{
					var qualityDatabase = new InMemoryQualityDatabase();
					// The path is turned back into a Uri, so it must be absolute, because a
					// relative string makes the Uri constructor throw; forceMigration true selects
					// Force, false selects Auto.
					qualityDatabase.Initialize( new Uri( filename ), credentials, forceMigration ? Backend.Orm.QdbConnectionMigrationPolicy.Force : Backend.Orm.QdbConnectionMigrationPolicy.Auto );
					return qualityDatabase;
				}
				catch( BackendUpgradeNecessaryException exception )
				{
					// The version details and the auto-upgrade flag are copied and the backend
					// exception is kept as the inner exception, so callers need to catch only the
					// NGPS type.
					throw new UpgradeNecessaryException( exception.RequiredVersion, exception.ExistingVersion, exception.AutoUpgradeAllowed, exception );
				}

			throw new NotSupportedException( ResourceHelper.Format<QdbResources>( "DatabaseFileTypeInvalid_Message", extension ) );
		}

		internal static QdbInterfaces.IQualityDatabase CreateWebserviceConnection( DatabaseConnection connection, TimeSpan timeout, ILoginRequestHandler loginRequestHandler = null, int? maxUriLength = null )
		{
			// A caller-supplied length wins; only a missing one falls back to the configured
			// maximum.
			if( maxUriLength == null )
				maxUriLength = QdbConfiguration.Configuration.MaxUriLength;

			ILoginRequestHandler handler = CachingLoginRequestHandler.Create( loginRequestHandler );
			var database = new QdbInterfaces.RemoteQualityDatabase( new Uri( connection.DatabaseUrl.Replace( "DataServiceSoap", "" ) ), handler, timeout ) {
				UseDefaultWebProxy = true,
				AuthenticationContainer = connection.GetAuthenticationContainer(),
				MaxUriLength = maxUriLength.Value
			};
			database.Initialize();

			return database;
		}

		/// <inheritdoc />
		public QdbInterfaces.IQualityDatabase CreateQualityDatabase( DatabaseConnection connection, ILoginRequestHandler loginRequestHandler, TimeSpan? timeout = null, int? maxUriLength = null )
		{
			if( connection.DatabaseUrl == null )
				throw new InvalidOperationException( "The database URL must not be empty." );

			var timeoutValue = timeout ?? DatabaseConnectionTimeouts.DefaultTimeout;

			switch( connection.ConnectionType )
			{
				case DatabaseConnectionType.YGibInMemory:
				{
					var usernamePassword = CredentialCache.Default.GetUsernamePassword( new Uri( connection.DatabaseUrl ) );
					return CreateFileConnection( new Uri( connection.DatabaseUrl ).LocalPath, usernamePassword?.ToNetworkCredential(), false );
				}

				case DatabaseConnectionType.EmbeddedPiWeb:
				case DatabaseConnectionType.V7:
					return CreateWebserviceConnection( connection, timeoutValue, loginRequestHandler, maxUriLength );

				default:
					throw new InvalidOperationException( "Unknown backend type." );
			}
		}

		/// <inheritdoc />
		public Task<QdbInterfaces.IQualityDatabase> CreateQualityDatabaseAsync( DatabaseConnection connection, ILoginRequestHandler loginRequestHandler, TimeSpan? timeout = null, int? maxUriLength = null )
		{
			// Task.Run executes the synchronous method on the thread pool, and its exceptions
			// surface when the task is awaited.
			return Task.Run( () => CreateQualityDatabase( connection, loginRequestHandler, timeout, maxUriLength ) );
		}
	}
}
