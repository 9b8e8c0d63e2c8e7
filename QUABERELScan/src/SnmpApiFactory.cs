using Microsoft.Extensions.DependencyInjection;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.Scan.Snmp
{
    /// <summary>
    /// Gives each device of a scan its own IApi from the host's services. The Manager and the Agent
    /// create it once with their host's provider and keep no reference: the provider is kept here.
    /// IApi is registered transient, so every Create returns a new API with its own collector.
    /// </summary>
    public class SnmpApiFactory
    {
        public static IServiceProvider ServiceProvider { get; private set; }

        public SnmpApiFactory(IServiceProvider provider)
        {
            ServiceProvider = provider;
        }

        public static IApi Create()
        {
            return ServiceProvider.GetRequiredService<IApi>();
        }
    }
}
