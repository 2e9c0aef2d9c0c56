/*
 * Bundles a synchronization context with the file-handling and factory services that report code
 * uses, each a read-only property set once at construction.
 */
using System.Threading;

namespace Zenlelio.WELVIREL.NGPS;

public interface IAssetProviderFactory
{
}

public interface IGaugeServiceFactory
{
}

/// <summary>
/// No argument is checked, so any service may be null; the tests pass null for all five.
/// </summary>
public class ReportContext( SynchronizationContext dispatcher, IDatabaseFileHandling databaseFileHandling, IQualityDatabaseFactory qualityDatabaseFactory, IAssetProviderFactory assetProviderFactory, IGaugeServiceFactory gaugeServiceFactory )
{
	public SynchronizationContext Dispatcher { get; } = dispatcher;
	public IDatabaseFileHandling DatabaseFileHandling { get; } = databaseFileHandling;
	public IQualityDatabaseFactory QualityDatabaseFactory { get; } = qualityDatabaseFactory;
	public IAssetProviderFactory AssetProviderFactory { get; } = assetProviderFactory;
	public IGaugeServiceFactory GaugeServiceFactory { get; } = gaugeServiceFactory;
}
