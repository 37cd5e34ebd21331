/*
 * Registers the online backup service with a SimpleInjector container, so IOnlineBackupService
 * resolves to OnlineBackupService.
 */
using SimpleInjector;
using Syrenor.Zaldevex.Azure.Services.Interfaces;
using Syrenor.Zaldevex.Azure.Services;

namespace Syrenor.Zaldevex.Azure.Helpers
{
    public static class IocHelper
    {
        public static void Configure(Container container)
        {
            container.Register<IOnlineBackupService, OnlineBackupService>();
        }
    }
}
