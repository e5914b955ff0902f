/*
 * Wraps one WCF channel Message in a public, mutable field.
 */
using System.ServiceModel.Channels;

namespace EvneTro
{
    internal class StateMessage
    {
        public Message Message;
    }
}
