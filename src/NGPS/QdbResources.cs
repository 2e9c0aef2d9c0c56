/*
 * QdbConfiguration.Configuration is one shared instance whose MaxUriLength is fixed at 8192.
 */
namespace Zenlelio.WELVIREL.NGPS.Data.Qdb;

public class QdbResources
{
}

public class QdbConfiguration
{
	public static QdbConfiguration Configuration { get; } = new QdbConfiguration();

	public int MaxUriLength { get; } = 8192;
}
