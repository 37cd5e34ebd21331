using SimpleInjector;

namespace Syrenor.Zaldevex.Common.Helpers
{
    public abstract class IocHelper
    {
        #region Container (for IoC)

        /// <summary>
        /// Registrations must be made on this same instance before any Resolve.
        /// </summary>
        private static Container _container;

        /// <summary>
        /// Gets the SimpleInjector IOC container, creating it on first use.
        /// </summary>
        public static Container Container => _container ?? (_container = new Container());

        #endregion

        /// <summary>
        /// Thin wrapper that resolves an instance from the container.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T Resolve<T>() where T : class
        {
            // Throws if T is not registered or cannot be built by the container.
            var result = Container.GetInstance<T>();
            return result;
        }
    }
}
