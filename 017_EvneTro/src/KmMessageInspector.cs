using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace EvneTro
{
    /// <summary>
    /// The message inspector KmBehaviorAttribute puts on a WCF endpoint. What it did is not in the
    /// repository; it passes every message through unchanged (the km_readcard host answers on
    /// HttpListener and applies no WCF behaviour).
    /// </summary>
    public class KmMessageInspector : IDispatchMessageInspector
    {
        private readonly ServiceEndpoint endpoint;

        public KmMessageInspector(ServiceEndpoint endpoint)
        {
            this.endpoint = endpoint;
        }

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }
    }
}
