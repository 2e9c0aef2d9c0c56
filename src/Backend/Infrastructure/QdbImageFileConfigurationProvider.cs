/*
 * Holds configuration text read whole from a file, or an empty string for the shared default
 * instance.
 */
using System.IO;

namespace Zenlelio.WELVIREL.PiWeb.Backend.Infrastructure.QdbImage;

public class QdbImageFileConfigurationProvider
{
	public QdbImageFileConfigurationProvider( string fileName ) => Configuration = File.ReadAllText( fileName );

	private QdbImageFileConfigurationProvider()
	{
	}

	public static QdbImageFileConfigurationProvider DefaultEnterprise { get; } = new QdbImageFileConfigurationProvider();

	public string Configuration { get; } = "";
}
