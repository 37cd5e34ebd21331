using System;
using System.Threading;
using Syrenor.Lib.Common.Infrastructure;
using ZaldevexBackup.ZaldevexOnlineService;

/// <summary>
/// Signs in to the online service as the customer's user name and serial number. The endpoint is
/// the client endpoint of that name in the application's configuration file.
/// </summary>
public sealed class SasServiceClient : IDisposable
{
    private const string EndpointConfigurationName = "BasicHttpBinding_IZaldevexOnlineService";

    private readonly ServiceProxy<IZaldevexOnlineService> serviceProxy;

    private readonly SynchronizationContext callerContext;

    /// <summary>
    /// Under Mono a service call made on a thread with the Windows Forms synchronization context
    /// at times waits for a reply that never comes, so the calls made while this client lives run
    /// without one; Dispose gives the thread its context back.
    /// </summary>
    public SasServiceClient(string userName, string passwordOrSerial)
    {
        callerContext = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(null);
        serviceProxy = new ServiceProxy<IZaldevexOnlineService>(EndpointConfigurationName, userName, passwordOrSerial);
    }

    public ServiceProxy<IZaldevexOnlineService> GetServiceClient()
    {
        return serviceProxy;
    }

    public void Dispose()
    {
        SynchronizationContext.SetSynchronizationContext(callerContext);
        serviceProxy.Dispose();
    }
}
