/*
 * Event whose subscribers receive a DialogResult when it is published.
 */
using J.Core.Events;
using J.Wpf.Services.Dialogs;

namespace K.Core.Events
{
    public class RefundPayInputFinishEvent : PubSubEvent<DialogResult>
    {

    }
}
