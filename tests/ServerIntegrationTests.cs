/*
 * Tests the default file handling and quality database factory end to end. FileJobs takes a file
 * through create, read-only, initialize, version rollback, migrate, delete and recreate, and also
 * checks file-extension rules. ConnectsToServer checks that connecting to a V7 URL fails with no
 * listener and succeeds once a local HttpListener answers.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Dapper;
using Microsoft.Data.Sqlite;
using Xunit;
using Zenlelio.WELVIREL.NGPS;
using Zenlelio.WELVIREL.PiWeb.Connection.Models;
using Zenlelio.WELVIREL.PiWeb.ServerIntegration;

public class ServerIntegrationTests
{
	private static readonly ReportContext Context = new ReportContext( null, null, null, null, null ).WithDefaultFileHandling();
	private static readonly IDatabaseFileHandling Files = Context.DatabaseFileHandling;
	private static readonly IQualityDatabaseFactory Factory = Context.QualityDatabaseFactory;

	/// <summary>
	/// Reads the Settings row as a tuple in the order Version, DatabaseState, Configuration.
	/// </summary>
	private static (int, int, string) Settings( string file ) => new SqliteConnection( $"Data Source={file};Pooling=False" ).QuerySingle<(int, int, string)>( "SELECT * FROM Settings" );

	[Theory]
	[InlineData( DatabaseFileType.Production )]
	[InlineData( DatabaseFileType.Development )]
	public void FileJobs( DatabaseFileType type )
	{
		var file = Path.GetTempFileName() + ".dfs";
		var connection = new DatabaseConnection { DatabaseUrl = "file://" + file };
		File.WriteAllText( file + ".xml", "x" );
		Files.CreateDatabase( file, type );
		Files.SetReadonly( file, type, true );
		Files.InitializeDatabase( file, file + ".xml", type );
		// Rolling the version back to 0 makes the file older than CurrentVersion 1, so opening it
		// must demand an upgrade.
		new SqliteConnection( $"Data Source={file};Pooling=False" ).Execute( "UPDATE Settings SET Version = 0" );
		// Assert.Throws needs the exact type, which is the NGPS subclass here.
		Assert.Throws<UpgradeNecessaryException>( () => Factory.CreateQualityDatabase( connection, null ) );
		Files.MigrateDatabaseFile( file );
		Factory.CreateQualityDatabase( connection, null ).Dispose();
		// State 1 is Readonly from SetReadonly, and "x" is the configuration text read from the
		// .xml file.
		Assert.Equal( (1, 1, "x"), Settings( file ) );
		Files.DeleteDatabase( file, type );
		Files.CreateDatabase( file, type );
		Assert.Equal( (1, 0, ""), Settings( file ) );
		Assert.True( Files.IsValidDatabaseFile( "a.DFM" ) && Files.IsValidDatabaseFile( "a.mdf" ) && !Files.IsValidDatabaseFile( "a.db" ) );
		Assert.Throws<NotSupportedException>( () => Files.MigrateDatabaseFile( "a.mdf" ) );
		Assert.Throws<InvalidOperationException>( () => Factory.CreateQualityDatabase( new DatabaseConnection(), null ) );
	}

	[Fact]
	public async Task ConnectsToServer()
	{
		var url = "http://127.0.0.1:5987/";
		var connection = new DatabaseConnection { DatabaseUrl = url + "DataServiceSoap", ConnectionType = DatabaseConnectionType.V7 };
		await Assert.ThrowsAnyAsync<Exception>( () => Factory.CreateQualityDatabaseAsync( connection, null, TimeSpan.FromSeconds( 2 ) ) );
		using var server = new HttpListener();
		server.Prefixes.Add( url );
		server.Start();
		// The connect is started before the listener's request is awaited; Close sends the default
		// 200 response, which lets it complete.
		var database = Factory.CreateQualityDatabaseAsync( connection, null );
		( await server.GetContextAsync() ).Response.Close();
		( await database ).Dispose();
	}
}
