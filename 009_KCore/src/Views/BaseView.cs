/*
 * Gives views the container and the event aggregator resolved from it; the parameterless
 * constructor leaves both null.
 */
using J.Core.Events;
using J.Core.Ioc;

namespace K.Core.Views {
    public class BaseView {
        public IEventAggregator eventAggregator;

        public IContainerExtension containerExtension;

        public BaseView() { }

        public BaseView(IContainerExtension containerExtension) {
            this.containerExtension = containerExtension;
            eventAggregator = containerExtension.Resolve<IEventAggregator>();
        }
    }
}
