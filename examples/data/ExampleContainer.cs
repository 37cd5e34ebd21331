/*
 * Fills the shared container for the examples in one call, which has to run before any manager is
 * resolved. Exported types from the data assembly, and those in the logic assembly's BookLogic
 * namespace, are registered under their matching "I"-prefixed interfaces. After that the named
 * managers are added, and each OleDbConnection comes new from the connection helper. Verify then
 * checks the whole graph.
 */
using System.Linq;
using SimpleInjector.Diagnostics;
using Syrenor.Zaldevex.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Facade;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Logic;

namespace Zaldevex.Examples
{
    /// <summary>
    /// The caller's part the data and forms examples share, in 002's container as 001's
    /// ContainerSetup does it: each of 005's repositories and 003's logic classes under its
    /// interface, the managers the examples use, and the connection they all take.
    /// </summary>
    public sealed class ExampleContainer : Syrenor.Zaldevex.Common.Helpers.IocHelper
    {
        public static void RegisterServices()
        {
            var types = typeof(UnitOfWork).Assembly.GetExportedTypes().Concat(typeof(BookLogic).Assembly.GetExportedTypes().Where(t => t.Namespace == typeof(BookLogic).Namespace));
            // A type is taken only if it is concrete, implements an interface named "I" plus its
            // own name (BookLogic with IBookLogic), and has a single public constructor whose
            // parameters are all interfaces or an OleDbConnection. Single throws if a candidate
            // has more than one public constructor.
            foreach (var type in types.Where(t => !t.IsAbstract && t.GetInterface("I" + t.Name) != null && t.GetConstructors().Single().GetParameters().All(p => p.ParameterType.IsInterface || p.ParameterType == typeof(OleDbConnection))))
            {
                Container.Register(type.GetInterface("I" + type.Name), type);
            }
            Container.Register<IConfigManager, ConfigManager>();
            Container.Register<IBdClassManager, BdClassManager>();
            Container.Register<IBorrowerManager, BorrowerManager>();
            Container.Register<ITransactionManager, TransactionManager>();
            Container.Register<IReservationManager, ReservationManager>();
            Container.Register<ICatalogueManager, CatalogueManager>();
            Container.Register<IBdCatalogueStatusManager, BdCatalogueStatusManager>();
            Container.Register<IReviewManager, ReviewManager>();
            Container.Register<IRefBookManager, RefBookManager>();
            Container.Register<OleDbConnection>(() => ConnectionHelper.CreateConnection());
            // The connection is a transient disposable, so Verify's diagnostics would otherwise
            // report it as a warning and throw.
            Container.GetRegistration(typeof(OleDbConnection)).Registration.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent,
                "Each repository and unit of work keeps the connection it is given.");
            // Verify builds every registration once, so a dependency with no registration fails
            // here and not when the form first resolves a manager.
            Container.Verify();
        }
    }
}
