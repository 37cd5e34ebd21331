/*
 * Runs caller code against a service channel, returning nothing or the caller's result.
 */
using System;

namespace Syrenor.Lib.Common.Infrastructure.Interfaces
{
    public interface IServiceProxy<T>
    {
        void CallService(Action<T> proxyAction);
        TReturnType CallService<TReturnType>(Func<T, TReturnType> proxyFunc);
    }
}
