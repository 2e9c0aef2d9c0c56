// Stand-in for SQL Server Compact (Windows only, not served): keeps the file in SQLite.
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe;

/// <summary>
/// Unlike SQL Server Compact, files here are SQLite databases.
/// </summary>
public class SqlCeConnection( string connectionString ) : SqliteConnection( connectionString.Replace( "Mode=Read Only", "Mode=ReadOnly" ) + ";Pooling=False" )
{
}
