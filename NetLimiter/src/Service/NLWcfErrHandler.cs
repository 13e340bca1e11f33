using System;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Collections.ObjectModel;
using System.ServiceModel.Channels;
using System.ServiceModel;
using NetLimiter.Service.Api;

namespace NetLimiter.Service
{
    /// <summary>
    /// Installed as a service behaviour that registers this same instance as the error handler on
    /// every channel dispatcher.
    /// </summary>
    class NLWcfErrHandler : IErrorHandler, IServiceBehavior
    {
        #region IErrorHandler Members

        /// <summary>
        /// all exceptions are handled in the ProvideFault method,
        /// returning true will prevent problems of the CommunicationObject portion of the ServiceHost
        /// while also not interfering with FaultExceptions that are "caught"
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool HandleError(System.Exception error)
        {
            return true;
        }

        /// <summary>
        /// Creates a new FaultException of type NLFaultContract, and configures
        /// the sessions.  Message targeted faults can be caught by catching System.ServiceModel.FaultException<NLFaultContract>
        /// on the message sender
        /// </summary>
        /// <param name="error"></param>
        /// <param name="version"></param>
        /// <param name="fault"></param>
        public void ProvideFault(System.Exception error, System.ServiceModel.Channels.MessageVersion version, ref System.ServiceModel.Channels.Message fault)
        {
            // The contract is built from the whole exception, and the exception message becomes
            // the fault reason text.
            var newExc = new System.ServiceModel.FaultException<NLFaultContract>(new NLFaultContract(error), error.Message);
            MessageFault contract = newExc.CreateMessageFault();
            // The action is taken from the FaultException, so clients catching
            // FaultException<NLFaultContract> receive it as a typed fault.
            fault = System.ServiceModel.Channels.Message.CreateMessage(version, contract, newExc.Action);
        }
        #endregion

        #region IServiceBehavior Members

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {

        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // Only dispatchers that exist when this runs get the handler.
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
            {
                channelDispatcher.ErrorHandlers.Add(this);
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {            
        }
        #endregion
    }
}
