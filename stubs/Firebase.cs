// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): a registration token for the device, no messages.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public string From { get; internal set; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; private set; }
        public TokenReceivedEventArgs(string token) { Token = token; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; private set; }
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
    }

    public static class FirebaseMessaging
    {
        static readonly List<EventHandler<TokenReceivedEventArgs>> tokenHandlers = new List<EventHandler<TokenReceivedEventArgs>>();
        static readonly List<EventHandler<MessageReceivedEventArgs>> messageHandlers = new List<EventHandler<MessageReceivedEventArgs>>();

        static FirebaseMessaging()
        {
            StandIn.Engine.OnReset += () => { tokenHandlers.Clear(); messageHandlers.Clear(); };
        }

        /// <summary>A new subscriber is given the device's token on the next frame.</summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                if (value == null) return;
                tokenHandlers.Add(value);
                // The token is built from StandIn.Settings.DeviceId in this stub, not fetched from
                // Firebase.
                StandIn.Engine.Post(() =>
                {
                    if (tokenHandlers.Contains(value))
                        value(null, new TokenReceivedEventArgs("fcm-" + StandIn.Settings.DeviceId));
                });
            }
            remove { tokenHandlers.Remove(value); }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived
        {
            // Handlers are stored, but this stub never raises this event, unlike Firebase, which
            // delivers incoming messages.
            add { if (value != null) messageHandlers.Add(value); }
            remove { messageHandlers.Remove(value); }
        }
    }
}
