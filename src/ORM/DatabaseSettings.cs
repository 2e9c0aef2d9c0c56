/*
 * Builds SQLite or SQL Server Compact connection strings for a database file. It also reads and
 * writes single columns of the Settings table through a wrapped connection. Every property get or
 * set runs its own query, and nothing is cached.
 */
using System.Data.SqlServerCe;
using Dapper;
using Microsoft.Data.Sqlite;
using Zenlelio.WELVIREL.PiWeb.Backend.Orm;

namespace Zenlelio.WELVIREL.PiWeb.ORM;

public enum DatabaseState
{
	Normal,
	Readonly
}

public static class DefaultDbConnectionFactory
{
	/// <summary>
	/// Pooling is off, and read-only mode is appended only when requested, for example "Data
	/// Source=a.db;Pooling=False;Mode=ReadOnly".
	/// </summary>
	public static SqliteConnection CreateSqLiteConnection( string filename, bool readOnly ) => new SqliteConnection( $"Data Source={filename};Pooling=False" + ( readOnly ? ";Mode=ReadOnly" : "" ) );

	public static SqlCeConnection CreateSqlServerCeConnection( string filename, bool readOnly ) => new SqlCeConnection( $"Data Source={filename}" + ( readOnly ? ";Mode=Read Only" : "" ) );
}

public class DatabaseSettings
{
	private IQdbDataContextConnection _Connection;

	/// <summary>
	/// Load runs no query; it only keeps the connection.
	/// </summary>
	public static DatabaseSettings Load( IQdbDataContextConnection connection ) => new DatabaseSettings { _Connection = connection };

	public int Version
	{
		get => Read<int>( nameof( Version ) );
		set => Write( nameof( Version ), value );
	}

	public DatabaseState DatabaseState
	{
		get => Read<DatabaseState>( nameof( DatabaseState ) );
		set => Write( nameof( DatabaseState ), value );
	}

	/// <summary>
	/// QuerySingle expects exactly one Settings row; the column name goes into the SQL text, and
	/// here it always comes from nameof.
	/// </summary>
	private T Read<T>( string column ) => _Connection.Connection.QuerySingle<T>( $"SELECT {column} FROM Settings" );

	private void Write( string column, object value ) => _Connection.Connection.Execute( $"UPDATE Settings SET {column} = @value", new { value } );
}
