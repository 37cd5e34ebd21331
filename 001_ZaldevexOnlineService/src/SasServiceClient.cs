using System;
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

    public SasServiceClient(string userName, string passwordOrSerial)
    {
        serviceProxy = new ServiceProxy<IZaldevexOnlineService>(EndpointConfigurationName, userName, passwordOrSerial);
    }

    public ServiceProxy<IZaldevexOnlineService> GetServiceClient()
    {
        return serviceProxy;
    }

    public void Dispose()
    {
        serviceProxy.Dispose();
    }
}
