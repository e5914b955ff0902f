/*
 * Hooks a KmMessageInspector into the service side of a WCF endpoint. Of the endpoint and
 * operation behavior methods, only the endpoint's ApplyDispatchBehavior does any work. The rest
 * are empty, so the behavior changes no bindings, validation, client runtimes or individual
 * operations.
 */
using System;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;

namespace EvneTro
{
    public class KmBehaviorAttribute : Attribute, IEndpointBehavior, IOperationBehavior
    {
        //endpoint
        public void Validate(ServiceEndpoint endpoint)
        {

        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // A new inspector, built with the endpoint, is added for each endpoint the behavior is
            // applied to. It runs alongside any inspectors already in the list.
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new KmMessageInspector(endpoint));
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        //operation
        public void Validate(OperationDescription operationDescription)
        {
        }

        public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
        {
        }

        public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation)
        {
        }

        public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters)
        {
        }
    }
}
