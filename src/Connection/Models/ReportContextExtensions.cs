/*
 * Returns a new ReportContext that keeps the dispatcher and the asset and gauge factories but
 * swaps in the default file handling and database factory.
 */
using Zenlelio.WELVIREL.NGPS;

namespace Zenlelio.WELVIREL.PiWeb.ServerIntegration
{
	public static class ReportContextExtensions
	{
		public static ReportContext WithDefaultFileHandling( this ReportContext reportContext )
		{
			return new ReportContext( reportContext.Dispatcher, new DefaultDatabaseFileHandling(), new DefaultQualityDatabaseFactory(), reportContext.AssetProviderFactory, reportContext.GaugeServiceFactory );
		}
	}
}
