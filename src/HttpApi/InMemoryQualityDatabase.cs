/*
 * Opens a SQLite file as a quality database and compares its stored version with
 * DatabaseManager.CurrentVersion.
 */
using System;
using System.Net;
using Zenlelio.WELVIREL.PiWeb.Backend.Orm;
using Zenlelio.WELVIREL.PiWeb.ORM;
using Zenlelio.WELVIREL.QdbInterfaces;

namespace Zenlelio.WELVIREL.PiWeb.HttpApi.InMemory;

public class InMemoryQualityDatabase : IQualityDatabase
{
	private IQdbDataContextConnection _Connection;

	public void Initialize( Uri fileUri, NetworkCredential credentials, QdbConnectionMigrationPolicy migrationPolicy )
	{
		// The wrapper owns the new connection, so Dispose closes it.
		_Connection = new SimpleDataContextConnection( DefaultDbConnectionFactory.CreateSqLiteConnection( fileUri.LocalPath, false ), DatabaseType.SQLite, true );
		var settings = DatabaseSettings.Load( _Connection );
		if( settings.Version >= DatabaseManager.CurrentVersion )
			return;

		// Without Force, an older file raises UpgradeNecessaryException with auto-upgrade allowed;
		// with Force, the stored version is raised (for example, 0 becomes 1) and the schema is
		// not changed.
		if( migrationPolicy != QdbConnectionMigrationPolicy.Force )
			throw new UpgradeNecessaryException( DatabaseManager.CurrentVersion, settings.Version, true );

		settings.Version = DatabaseManager.CurrentVersion;
	}

	/// <inheritdoc />
	public void Dispose() => _Connection?.Dispose();
}
