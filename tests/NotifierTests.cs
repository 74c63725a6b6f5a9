/*
 * Checks duplex notifications over net.tcp by subscribing two callback objects to the notifier
 * service on the started site. Each Subscriber records the last message and sets an event, which
 * the test waits on with a timeout. After one subscriber aborts its channel, the test requires the
 * other to keep receiving notifications.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using Sylatro.ServiceContracts;
using Xunit;

namespace Sylatro.Tests
{
    public class NotifierTests
    {
        /// <summary>
        /// Without a synchronization context, callbacks run on I/O threads and are not queued to
        /// the test thread, which is blocked in Wait.
        /// </summary>
        [CallbackBehavior(UseSynchronizationContext = false)]
        private class Subscriber : ISylatroNotifierCallBack
        {
            public readonly ManualResetEventSlim Notified = new ManualResetEventSlim();
            public string Message;

            public void SendNotify(string message)
            {
                // The message is stored before the event is set, so a reader that returns from
                // Wait sees it.
                Message = message;
                Notified.Set();
            }
        }

        /// <summary>
        /// netTcpBinding with security None, less Mono's transaction-flow element, whose factory
        /// would leave an open transaction on this thread.
        /// </summary>
        private static ISylatroNotifierService Connect(Subscriber subscriber)
        {
            var binding = new CustomBinding(new BinaryMessageEncodingBindingElement(), new TcpTransportBindingElement());
            return new DuplexChannelFactory<ISylatroNotifierService>(new InstanceContext(subscriber), binding,
                "net.tcp://127.0.0.1:8091/SylatroNotifierService.svc").CreateChannel();
        }

        [Fact]
        public void SubscriberIsNotifiedOverNetTcp()
        {
            // Reading Site starts the database and web site if no earlier test has done so.
            Assert.NotNull(Sylatro.Site);
            var subscriber = new Subscriber();
            var service = Connect(subscriber);
            service.Suscription(Guid.NewGuid());
            var other = new Subscriber();
            Connect(other).Suscription(Guid.NewGuid());
            Assert.True(subscriber.Notified.Wait(TimeSpan.FromSeconds(10)));
            // The expected text ends with a space.
            Assert.Equal("notification ", subscriber.Message);
            // A subscriber that has dropped its channel stops no one else's notifications.
            ((ICommunicationObject)service).Abort();
            // Resetting before each wait means two fresh notifications must arrive after the
            // abort, so a signal raised before it does not count.
            other.Notified.Reset();
            Assert.True(other.Notified.Wait(TimeSpan.FromSeconds(10)));
            other.Notified.Reset();
            Assert.True(other.Notified.Wait(TimeSpan.FromSeconds(10)));
        }
    }
}
