/*
 * Wraps a WCF channel factory so callers can run each operation on a fresh channel and get clearer
 * exceptions back. The constructors create or replace a factory held in a static field, so every
 * ServiceProxy of the same T shares that factory and the credentials last set on it. Each
 * CallService opens a new channel and passes it to the caller's delegate as T, then closes it. On
 * any exception it aborts the channel and rethrows whatever GetException returns. Dispose closes
 * or aborts whichever channel was created last.
 */
using Syrenor.Lib.Common.Infrastructure.Interfaces;
using System;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Description;


namespace Syrenor.Lib.Common.Infrastructure
{
    public sealed class ServiceProxy<T> : IServiceProxy<T>, IDisposable
    {
        #region Fields

        /// <summary>
        /// There is one factory per closed generic type, so every instance of ServiceProxy&lt;T&gt;
        /// for the same T reads and replaces this one factory.
        /// </summary>
        static ChannelFactory<T> _EndpointFactory;
        IClientChannel _theChannel;
        bool _disposed = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Any existing factory is reused whatever its state or endpoint name, so the name passed
        /// here only matters for the first proxy of this type.
        /// </summary>
        public ServiceProxy(string endpointConfigurationName)
        {
            if (_EndpointFactory == null)
            {
                _EndpointFactory = new ChannelFactory<T>(endpointConfigurationName);
            }
        }

        public ServiceProxy(string endpointConfigurationName, string username, string password)
        {
            // Creating a channel opens the factory and moves it out of the Created state, so once
            // the shared factory has been used, a new one is built here.
            if (_EndpointFactory == null || _EndpointFactory.State != CommunicationState.Created)
            {
                _EndpointFactory = new ChannelFactory<T>(endpointConfigurationName);
            }

            // The user name and password are set on the shared factory's ClientCredentials
            // behavior, so later proxies that reuse this factory without credentials send them
            // too.
            var behavior = _EndpointFactory.Endpoint.Behaviors.Find<ClientCredentials>();
            behavior.UserName.UserName = username;
            behavior.UserName.Password = password;
            _theChannel = (IClientChannel)_EndpointFactory.CreateChannel();

        }

        #endregion

        #region Members

        public void CallService(Action<T> proxyAction)
        {
            try
            {
                // Each call creates and opens its own channel and stores it in the field, so
                // Dispose can reach the most recent one.
                _theChannel = (IClientChannel)_EndpointFactory.CreateChannel();
                _theChannel.Open();
                proxyAction((T)_theChannel);
                _theChannel.Close();
            }
            catch (Exception ex)
            {
                var theException = ex;
                // Abort is used instead of Close because a channel that threw may be faulted, and
                // calling Close on a faulted channel throws again.
                _theChannel.Abort();

                theException = GetException(theException);

                throw theException;
            }
        }

        /// <summary>
        /// Same channel lifecycle as the Action overload. The delegate's value is returned only
        /// after Close succeeds, so a failure while closing surfaces as an exception rather than a
        /// result.
        /// </summary>
        public TReturnType CallService<TReturnType>(Func<T, TReturnType> proxyFunc)
        {
            TReturnType theValue;

            try
            {
                _theChannel = (IClientChannel)_EndpointFactory.CreateChannel();
                _theChannel.Open();

                theValue = proxyFunc((T)_theChannel);

                _theChannel.Close();
            }
            catch (Exception ex)
            {
                var theException = ex;
                _theChannel.Abort();

                theException = GetException(theException);

                throw theException;
            }

            return theValue;
        }

        /// <summary>
        /// The checks run in order and the first match wins; an exception that matches nothing is
        /// returned unchanged. For example, a TimeoutException whose message matches none of the
        /// text checks becomes a new TimeoutException that names the endpoint address and keeps the
        /// original as its inner exception.
        /// </summary>
        public Exception GetException(Exception ex)
        {
            Exception theFormattedException;

            // Unwraps one level when the exception is a wrapper carrying this message, so the
            // checks below see the actual cause.
            if(ex.Message.Contains("There was an exception while executing the function."))
            {
                if (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
            }

            theFormattedException = ex;

            // All the message-text checks, most of which also look one inner level deep, run
            // before any type check.
            if (ex.InnerException != null && ex.InnerException.Message.Contains("No connection could be made because the target machine actively refused it"))
            {
                var theMessage = "A Connection could not be established with the Jasper Server. Check the configured URL of the Jasper Server and check if it is running";
                theFormattedException = new Exception(theMessage, ex);
            }
            else if(ex.Message.Contains("Load balancer default connection timeout.") || (ex.InnerException != null && ex.InnerException.Message.Contains("Load balancer default connection timeout.")))
            {
                var theMessage = "Error establishing connection balancing.";
                theFormattedException = new Exception(theMessage, ex);
            }
            else if(ex.Message.Contains("Internal Privilege Error Found.") || (ex.InnerException != null && ex.InnerException.Message.Contains("Internal Privilege Error Found.")))
            {
                var theMessage = "Error with internal privilege, please seek service for this pehnomenon.";
                theFormattedException = new Exception(theMessage, ex);
            }
            else if (ex.Message.Contains("No process is on the other end of the pipe.") || (ex.InnerException != null && ex.InnerException.Message.Contains("No process is on the other end of the pipe.")))
            {
                var theMessage = "Inactive connection. Please start the service connection first.";
                theFormattedException = new Exception(theMessage, ex);
            }
            else if (ex is TimeoutException)
            {
                var theExceptionMessage = string.Format("A communication time out was reached when the Jasper client attempted to communicate with the Jasper Host {0}", _EndpointFactory.Endpoint.Address);
                theFormattedException = new TimeoutException(theExceptionMessage, ex);
            }
            else if (ex is FaultException)
            {
                theFormattedException = ex;
            }
            else if (ex is CommunicationException)
            {
                var theExceptionMessage = string.Format("A communication fault has occured while the Jasper client was attempted to communicate with the Jasper Host {0}", _EndpointFactory.Endpoint.Address);
                theFormattedException = new CommunicationException(theExceptionMessage, ex);
            }

            return theFormattedException;
        }

        /// <summary>
        /// Runs only once; it closes the last channel created, or aborts it if faulted, then
        /// disposes and clears it.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Close and dispose other managed resources here

                    if (_theChannel != null)
                    {
                        if (_theChannel.State == CommunicationState.Faulted)
                        {
                            _theChannel.Abort();
                        }
                        else
                        {
                            _theChannel.Close();
                        }

                        _theChannel.Dispose();
                        _theChannel = null;
                    }
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
