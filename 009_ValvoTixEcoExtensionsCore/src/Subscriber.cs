/*
 * Exposes a plain class to Eco's ISubscriber interface through a proxy that forwards each received
 * event to the Receive event. The Subscriber creates its proxy lazily and reuses it. Cancelling
 * tells the proxy to drop its back-reference, so its IsAlive turns false and later Receive calls
 * deliver nothing. The Subscriber then forgets that proxy, so the next AsISubscriber call builds a
 * fresh, live one.
 */
using System;
using Eco.Subscription;

namespace ValvoTix.EcoExtensions.Core
{
    public class Subscriber
    {
        #region Public Events

        /// <summary>
        /// Occurs when an IDataSource that is subscribed to fires.
        /// </summary>
        public event EventHandler Receive;

        #endregion

        #region Event Handling

        internal void ReceiveEvent(object sender, EventArgs e)
        {
            OnReceive(sender, e);
        }

        protected virtual void OnReceive(object sender, EventArgs e)
        {
            // The delegate is copied to a local so a handler removed between the null check and
            // the call cannot cause a null reference.
            EventHandler handler = Receive;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Cancels all the subscriptions.
        /// </summary>
        public void CancelAllSubscriptions()
        {
            if (SubscriberProxy != null)
            {
                SubscriberProxy.CancelSubscriptions();
                // Without clearing this, AsISubscriber would keep returning the cancelled, dead
                // proxy.
                SubscriberProxy = null;
            }
        }

        /// <summary>
        /// Returns the current subscriber as an ISubscriber.
        /// </summary>
        /// <returns>An ISubscriber version of self.</returns>
        public ISubscriber AsISubscriber()
        {
            if (SubscriberProxy == null)
            {
                // Repeated calls return this same instance, so every subscription made with it is
                // cancelled together.
                SubscriberProxy = new SubscriberProxy(this);
            }

            return SubscriberProxy;
        }       

        #endregion

        #region Private Fields

        private SubscriberProxy SubscriberProxy = null;

        #endregion
    }

    internal class SubscriberProxy : ISubscriber
    {
        #region ISubscriber Members

        public void CancelSubscriptions()
        {
            Subscriber = null;
        }

        public bool IsAlive()
        {
            return Subscriber != null;
        }

        public bool Receive(object sender, EventArgs e)
        {
            if (Subscriber == null)
            {
                // After cancellation the proxy reports false and raises nothing.
                return false;
            }

            Subscriber.ReceiveEvent(sender, e);

            return true;
        }

        #endregion

        #region Constructors

        public SubscriberProxy(Subscriber subscriber)
        {
            Subscriber = subscriber;
        }

        #endregion

        #region Private Fields

        private Subscriber Subscriber;

        #endregion
    }
}
