/*
 * Fills the shared container after the Azure helper configures it, registering the
 * activity-history repository, logic and manager, an OleDb connection built by a factory delegate,
 * and a unit of work, then verifies every registration.
 */
using System.Data.OleDb;
using SimpleInjector.Diagnostics;
using Syrenor.Zaldevex.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Facade;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Logic;

public sealed class ContainerSetup : Syrenor.Zaldevex.Common.Helpers.IocHelper
{
    public static void RegisterServices()
    {
        Syrenor.Zaldevex.Azure.Helpers.IocHelper.Configure(Container);

        Container.Register<IActivityHistoryRepository, ActivityHistoryRepository>();
        Container.Register<IActivityHistoryLogic, ActivityHistoryLogic>();
        Container.Register<IActivityHistoryManager, ActivityHistoryManager>();

        Container.Register<OleDbConnection>(() => ConnectionHelper.CreateConnection());
        Container.Register<IUnitOfWork, UnitOfWork>();

        // The connection is a disposable transient component, which verification flags, so this
        // suppression has to come before the Verify call.
        Container.GetRegistration(typeof(OleDbConnection)).Registration.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent,
            "This warning is suppressed because we know what the consquences are.");

        Container.Verify();
    }
}
