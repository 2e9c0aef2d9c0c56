/*
 * Opens local database files as SQL Server CE or SQLite connections and runs create, delete,
 * initialize and settings operations on them, each inside its own short-lived connection. A file's
 * validity is judged by its extension alone. Migration is handed to the file-based quality
 * database factory, which opens the file and then disposes it.
 */
using System;
using System.IO;
using Zenlelio.WELVIREL.NGPS;
using Zenlelio.WELVIREL.PiWeb.Backend.Infrastructure.QdbImage;
using Zenlelio.WELVIREL.PiWeb.Backend.Orm;
using Zenlelio.WELVIREL.PiWeb.ORM;

namespace Zenlelio.WELVIREL.PiWeb.ServerIntegration
{
	public class DefaultDatabaseFileHandling : IDatabaseFileHandling
	{
		/// <inheritdoc />
		public void CreateDatabase( string filename, DatabaseFileType databaseFileType )
		{
			// The using block disposes the connection as soon as the manager call returns or
			// throws.
			using( IQdbDataContextConnection connection = CreateConnection( filename, databaseFileType ) )
				DatabaseManager.CreateAndInitializeDatabase( connection, QdbImageFileConfigurationProvider.DefaultEnterprise );
		}

		/// <inheritdoc />
		public void DeleteDatabase( string filename, DatabaseFileType databaseFileType )
		{
			using( IQdbDataContextConnection connection = CreateConnection( filename, databaseFileType ) )
				DatabaseManager.DeleteDatabase( connection );
		}

		/// <inheritdoc />
		public void InitializeDatabase( string filename, string qdbConfigurationFile, DatabaseFileType databaseFileType )
		{
			using( IQdbDataContextConnection connection = CreateConnection( filename, databaseFileType ) )
				DatabaseManager.InitializeDatabase( connection, new QdbImageFileConfigurationProvider( qdbConfigurationFile ) );
		}

		/// <inheritdoc />
		public void SetReadonly( string filename, DatabaseFileType databaseFileType, bool makeReadonly )
		{
			using( IQdbDataContextConnection connection = CreateConnection( filename, databaseFileType ) )
			{
				var settings = DatabaseSettings.Load( connection );
				// True selects Readonly and false selects Normal; the loaded settings object is
				// changed while its connection is still open.
				settings.DatabaseState = makeReadonly ? DatabaseState.Readonly : DatabaseState.Normal;
			}
		}

		/// <inheritdoc />
		public bool IsValidDatabaseFile( string filename )
		{
			// GetExtension keeps the dot and returns only the last extension, so "x.tar.mdf"
			// yields ".mdf"; a name with no extension matches none of the checks below and returns
			// false.
			string extension = Path.GetExtension( filename );

			if( string.Equals( extension, ".dfm", StringComparison.OrdinalIgnoreCase ) )
				return true;

			if( string.Equals( extension, ".dfs", StringComparison.OrdinalIgnoreCase ) )
				return true;

			if( string.Equals( extension, ".mdf", StringComparison.OrdinalIgnoreCase ) )
				return true;

			return false;
		}

		/// <inheritdoc />
		public void MigrateDatabaseFile( string filename )
		{
			QdbInterfaces.IQualityDatabase qualityDatabase = null;
			try
			{
				// Passing true selects the Force migration policy, so migration happens while the
				// file is opened; the returned database is only disposed. Unsupported extensions
				// throw before anything needs disposing.
				qualityDatabase = DefaultQualityDatabaseFactory.CreateFileConnection( filename, null, true );
			}
			finally
			{
				qualityDatabase?.Dispose();
			}
		}

		private static IQdbDataContextConnection CreateConnection( string filename, DatabaseFileType databaseFileType )
		{
			// Development files use SQL Server CE; every other file type falls through to SQLite.
			if( databaseFileType == DatabaseFileType.Development )
				return new SimpleDataContextConnection( DefaultDbConnectionFactory.CreateSqlServerCeConnection( filename, false ), DatabaseType.SqlCe, true );

			return new SimpleDataContextConnection( DefaultDbConnectionFactory.CreateSqLiteConnection( filename, false ), DatabaseType.SQLite, true );
		}
	}
}
