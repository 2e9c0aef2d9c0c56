/*
 * Creates, configures and deletes database files that keep their metadata in a one-row Settings
 * table. A connection wrapper can be told whether it owns its connection. An exception carries the
 * required and existing versions when a file is older than expected. CreateAndInitializeDatabase
 * inserts the row and then stores the provider's configuration text. Only version 1 is current.
 */
using System;
using System.Data.Common;
using System.IO;
using Dapper;
using Zenlelio.WELVIREL.PiWeb.Backend.Infrastructure.QdbImage;
using Zenlelio.WELVIREL.PiWeb.ORM;

namespace Zenlelio.WELVIREL.PiWeb.Backend.Orm;

public enum DatabaseType
{
	SqlCe,
	SQLite
}

public enum QdbConnectionMigrationPolicy
{
	Auto,
	Force
}

public interface IQdbDataContextConnection : IDisposable
{
	DbConnection Connection { get; }
}

public class SimpleDataContextConnection( DbConnection connection, DatabaseType databaseType, bool ownsConnection ) : IQdbDataContextConnection
{
	/// <inheritdoc />
	public DbConnection Connection { get; } = connection;

	public DatabaseType DatabaseType { get; } = databaseType;

	/// <inheritdoc />
	public void Dispose()
	{
		// With ownsConnection false, the caller keeps the connection and must dispose it.
		if( ownsConnection )
			Connection.Dispose();
	}
}

public class UpgradeNecessaryException( int requiredVersion, int existingVersion, bool autoUpgradeAllowed, Exception innerException = null ) : Exception( "Upgrade necessary.", innerException )
{
	public int RequiredVersion { get; } = requiredVersion;
	public int ExistingVersion { get; } = existingVersion;
	public bool AutoUpgradeAllowed { get; } = autoUpgradeAllowed;
}

public static class DatabaseManager
{
	public const int CurrentVersion = 1;

	public static void CreateAndInitializeDatabase( IQdbDataContextConnection connection, QdbImageFileConfigurationProvider configurationProvider )
	{
		// Dapper binds @CurrentVersion and @Normal to the anonymous object's members of those
		// names, so the row starts as version 1, state Normal, with an empty configuration.
		connection.Connection.Execute( "CREATE TABLE Settings ( Version INTEGER, DatabaseState INTEGER, Configuration TEXT ); INSERT INTO Settings VALUES ( @CurrentVersion, @Normal, '' )", new { CurrentVersion, DatabaseState.Normal } );
		InitializeDatabase( connection, configurationProvider );
	}

	public static void InitializeDatabase( IQdbDataContextConnection connection, QdbImageFileConfigurationProvider configurationProvider ) => connection.Connection.Execute( "UPDATE Settings SET Configuration = @Configuration", configurationProvider );

	public static void DeleteDatabase( IQdbDataContextConnection connection )
	{
		// The connection is closed before the file named by its DataSource is deleted.
		connection.Connection.Close();
		File.Delete( connection.Connection.DataSource );
	}
}
