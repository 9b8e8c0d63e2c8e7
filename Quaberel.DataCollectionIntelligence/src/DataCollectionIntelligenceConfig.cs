using Microsoft.Extensions.DependencyInjection;
using Quaberel.DataCollectionIntelligence.Interfaces;
using Quaberel.DataCollectionIntelligence.LocalRequesters;
using Quaberel.DataCollectionIntelligence.Services;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence;

/// <summary>
/// Registers the printer-reading services of this assembly for the hosts (Manager, Agent).
/// </summary>
public static class DataCollectionIntelligenceConfig
{
    /// <summary>
    /// Everything is transient: API and SnmpCollector keep the state of one device, so each
    /// consumer gets its own.
    /// </summary>
    public static IServiceCollection RegisterServices(IServiceCollection services)
    {
        services.AddTransient<ISnmpRequester, LocalNetworkSnmpRequester>();
        services.AddTransient<IHttpRequester, DotnetLegacyLocalNetworkHttpRequester>();
        services.AddTransient<ISnmpCollector, SnmpCollector>();
        services.AddTransient<IApi, API>();
        return services;
    }
}
