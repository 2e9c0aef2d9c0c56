/*
 * Declares contracts for handling quality database files and for creating quality databases from a
 * connection description. It also declares an UpgradeNecessaryException for this namespace.
 */
using System;
using System.Threading.Tasks;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Client;
using Zenlelio.WELVIREL.PiWeb.Connection.Models;
using Zenlelio.WELVIREL.QdbInterfaces;

namespace Zenlelio.WELVIREL.NGPS;

public enum DatabaseFileType
{
	Production,
	Development
}

public interface IDatabaseFileHandling
{
	void CreateDatabase( string filename, DatabaseFileType databaseFileType );
	void DeleteDatabase( string filename, DatabaseFileType databaseFileType );
	void InitializeDatabase( string filename, string qdbConfigurationFile, DatabaseFileType databaseFileType );
	void SetReadonly( string filename, DatabaseFileType databaseFileType, bool makeReadonly );
	bool IsValidDatabaseFile( string filename );
	void MigrateDatabaseFile( string filename );
}

public interface IQualityDatabaseFactory
{
	IQualityDatabase CreateQualityDatabase( DatabaseConnection connection, ILoginRequestHandler loginRequestHandler, TimeSpan? timeout = null, int? maxUriLength = null );
	Task<IQualityDatabase> CreateQualityDatabaseAsync( DatabaseConnection connection, ILoginRequestHandler loginRequestHandler, TimeSpan? timeout = null, int? maxUriLength = null );
}

/// <summary>
/// Because this derives from the Backend.Orm exception, a catch on the base type also catches it;
/// unlike the base, it needs an inner exception argument.
/// </summary>
public class UpgradeNecessaryException( int requiredVersion, int existingVersion, bool autoUpgradeAllowed, Exception innerException ) : PiWeb.Backend.Orm.UpgradeNecessaryException( requiredVersion, existingVersion, autoUpgradeAllowed, innerException )
{
}
