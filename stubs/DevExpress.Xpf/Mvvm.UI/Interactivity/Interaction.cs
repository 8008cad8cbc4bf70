// Stand-in for DevExpress WPF types, written from this program's callers: the Interaction.Behaviors
// collection that services and EventToCommand are declared in.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>
    /// Something that is attached to the element whose Interaction.Behaviors holds it. Being a
    /// Freezable in the collection, it takes the element's DataContext and name scope for its
    /// bindings.
    /// </summary>
    [RuntimeNameProperty(nameof(Name))]
    public abstract class Behavior : Freezable
    {
        private string name;

        public string Name
        {
            get => this.name;
            set
            {
                this.name = value;
                this.OnNameChanged();
            }
        }

        public DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject associatedObject)
        {
            this.AssociatedObject = associatedObject;
            this.OnAttached();
        }

        internal void Detach()
        {
            this.OnDetaching();
            this.AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected virtual void OnNameChanged()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(this.GetType());
        }
    }

    /// <summary>
    /// Attaches its items to the element it belongs to, those added later too, and detaches the
    /// items removed one by one.
    /// </summary>
    public class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly DependencyObject associatedObject;

        internal BehaviorCollection(DependencyObject associatedObject)
        {
            this.associatedObject = associatedObject;
            ((INotifyCollectionChanged)this).CollectionChanged += this.OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (Behavior behavior in e.OldItems ?? new Behavior[0])
            {
                behavior.Detach();
            }

            foreach (Behavior behavior in e.NewItems ?? new Behavior[0])
            {
                behavior.Attach(this.associatedObject);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection(this.associatedObject);
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            var behaviors = (BehaviorCollection)element.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(element);
                element.SetValue(BehaviorsProperty, behaviors);
            }

            return behaviors;
        }
    }
}
