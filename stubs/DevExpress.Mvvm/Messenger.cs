// Stand-in for the DevExpress.Mvvm library: the messenger that carries messages between view models.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm
{
    public interface IMessenger
    {
        void Register<TMessage>(object recipient, Action<TMessage> action);

        void Register<TMessage>(object recipient, object token, Action<TMessage> action);

        void Unregister<TMessage>(object recipient, Action<TMessage> action);

        void Unregister<TMessage>(object recipient, object token, Action<TMessage> action);

        void Send<TMessage>(TMessage message);

        void Send<TMessage>(TMessage message, object token);
    }

    /// <summary>
    /// Delivers a message to the actions registered for exactly its type and token (no token matches
    /// only no token). Recipients are held strongly until they unregister.
    /// </summary>
    public class Messenger : IMessenger
    {
        private readonly List<Registration> registrations = new List<Registration>();

        public static IMessenger Default { get; } = new Messenger();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            this.Register(recipient, null, action);
        }

        public void Register<TMessage>(object recipient, object token, Action<TMessage> action)
        {
            lock (this.registrations)
            {
                this.registrations.Add(new Registration(recipient, token, typeof(TMessage), action));
            }
        }

        public void Unregister<TMessage>(object recipient, Action<TMessage> action)
        {
            this.Unregister(recipient, null, action);
        }

        public void Unregister<TMessage>(object recipient, object token, Action<TMessage> action)
        {
            lock (this.registrations)
            {
                this.registrations.RemoveAll(x => x.Matches(recipient, token, typeof(TMessage)) && Equals(x.Action, action));
            }
        }

        public void Send<TMessage>(TMessage message)
        {
            this.Send(message, null);
        }

        public void Send<TMessage>(TMessage message, object token)
        {
            List<Registration> receivers;
            lock (this.registrations)
            {
                receivers = this.registrations.Where(x => x.MessageType == typeof(TMessage) && Equals(x.Token, token)).ToList();
            }

            foreach (var receiver in receivers)
            {
                ((Action<TMessage>)receiver.Action)(message);
            }
        }

        private class Registration
        {
            public readonly object Recipient;
            public readonly object Token;
            public readonly Type MessageType;
            public readonly Delegate Action;

            public Registration(object recipient, object token, Type messageType, Delegate action)
            {
                this.Recipient = recipient;
                this.Token = token;
                this.MessageType = messageType;
                this.Action = action;
            }

            public bool Matches(object recipient, object token, Type messageType)
            {
                return ReferenceEquals(this.Recipient, recipient) && Equals(this.Token, token) && this.MessageType == messageType;
            }
        }
    }
}
