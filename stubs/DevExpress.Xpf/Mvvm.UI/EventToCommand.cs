// Stand-in for DevExpress WPF types, written from this program's callers: EventToCommand, which
// runs a view model command when an event of the view is raised.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Subscribes to the event named EventName of the element it is attached to, once both are
    /// known. When the event is raised, Command runs with CommandParameter, if it can execute.
    /// </summary>
    public class EventToCommand : Behavior
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(EventToCommand));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(EventToCommand));

        private static readonly MethodInfo OnEventMethod = typeof(EventToCommand).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);

        private string eventName;
        private EventInfo subscribedEvent;
        private Delegate handler;

        public string EventName
        {
            get => this.eventName;
            set
            {
                this.Unsubscribe();
                this.eventName = value;
                this.Subscribe();
            }
        }

        public ICommand Command
        {
            get => (ICommand)this.GetValue(CommandProperty);
            set => this.SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => this.GetValue(CommandParameterProperty);
            set => this.SetValue(CommandParameterProperty, value);
        }

        protected override void OnAttached()
        {
            this.Subscribe();
        }

        protected override void OnDetaching()
        {
            this.Unsubscribe();
        }

        private void Subscribe()
        {
            if (this.AssociatedObject == null || this.eventName == null)
            {
                return;
            }

            this.subscribedEvent = this.AssociatedObject.GetType().GetEvent(this.EventName)
                ?? throw new InvalidOperationException($"{this.AssociatedObject.GetType().Name} has no event '{this.EventName}'.");
            this.handler = Delegate.CreateDelegate(this.subscribedEvent.EventHandlerType, this, OnEventMethod);
            this.subscribedEvent.AddEventHandler(this.AssociatedObject, this.handler);
        }

        private void Unsubscribe()
        {
            this.subscribedEvent?.RemoveEventHandler(this.AssociatedObject, this.handler);
            this.subscribedEvent = null;
        }

        private void OnEvent(object sender, EventArgs e)
        {
            if (this.Command != null && this.Command.CanExecute(this.CommandParameter))
            {
                this.Command.Execute(this.CommandParameter);
            }
        }
    }
}
