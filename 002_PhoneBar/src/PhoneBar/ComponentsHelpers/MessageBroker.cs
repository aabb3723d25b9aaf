using System;

namespace PhoneBar.ComponentsHelpers
{
    /// <summary>
    /// Hands the MessageBrokerMessages commands from outside the main window to whoever subscribes.
    /// </summary>
    public class MessageBroker
    {
        private static MessageBroker _instance;

        public static MessageBroker Instance
        {
            get { return _instance ?? (_instance = new MessageBroker()); }
        }

        public event EventHandler<string> MessageReceived;

        public void SendMessage(string message)
        {
            MessageReceived?.Invoke(this, message);
        }
    }
}
