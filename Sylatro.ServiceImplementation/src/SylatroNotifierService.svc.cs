/*
 * Pushes a notification to subscribed duplex clients about every four seconds. One service
 * instance serves all clients, so the subscriber table and the timer are shared. Suscription
 * records the calling client's callback channel, and the timer thread walks the table and calls
 * each callback. Both sides lock the table because they run on different threads.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Collections;
using System.Timers;
using Sylatro.ServiceContracts;

namespace Sylatro.ServiceImplementation
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SylatroNotifierService : ISylatroNotifierService
    {
        public SylatroNotifierService()
        {
            _Suscribers = new Hashtable();
            _Timer = new Timer(4000); // Create a timer with a four second interval.
            _Timer.Elapsed += new ElapsedEventHandler((sender, e) => Notification()); // Hook up the Elapsed event for the timer.
            _Timer.Start();
        }

        #region ISylatroNotifierService Members
        private Hashtable _Suscribers;
        private Timer _Timer;

        public void Suscription(Guid id)
        {
            // Only valid inside a duplex call; a repeat subscription with the same id replaces the
            // earlier callback.
            ISylatroNotifierCallBack callback = OperationContext.Current.GetCallbackChannel<ISylatroNotifierCallBack>();
            lock (_Suscribers)
                _Suscribers[id] = callback;
        }

        public void Notification()
        {
            // Stopping the timer while sending keeps a slow round from overlapping the next tick;
            // the timer restarts once all subscribers have been tried.
            _Timer.Stop();
            ICommunicationObject channel;
            lock (_Suscribers)
            foreach (ISylatroNotifierCallBack Suscriber in _Suscribers.Values)
            {
                channel=(ICommunicationObject)Suscriber;
                // Faulted channels are skipped but stay in the table.
                if (channel.State == CommunicationState.Faulted)
                {
                    continue;
                }
                Console.WriteLine("send notification");
                try
                {
                    Suscriber.SendNotify("notification ");
                }
                catch (Exception)
                {
                    // A closed or timed-out channel misses this one; the others and the timer go on.
                }
            }
            _Timer.Start();
        }


        #endregion
    }
}
