// Stand-in for the DevExpress.Mvvm library: the delegate and async commands.
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public interface IDelegateCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    public interface ICommand<T> : ICommand
    {
        bool CanExecute(T param);

        void Execute(T param);
    }

    public interface IAsyncCommand : IDelegateCommand
    {
        CancellationTokenSource CancellationTokenSource { get; }
    }

    /// <summary>
    /// With useCommandManager, CanExecuteChanged is also raised whenever WPF's CommandManager asks
    /// commands to re-query. The CommandManager is found at run time, so Mono (no WPF) goes without.
    /// CanExecuteChanged reaches its handlers on the thread that made the command (its
    /// SynchronizationContext); without one it is raised at once.
    /// </summary>
    public abstract class CommandBase : IDelegateCommand
    {
        private static readonly EventInfo RequerySuggested = Type
            .GetType("System.Windows.Input.CommandManager, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", false)
            ?.GetEvent("RequerySuggested");

        // CommandManager keeps only a weak reference to its handlers, so the command holds this one.
        private readonly EventHandler requeryHandler;

        private readonly SynchronizationContext context = SynchronizationContext.Current;

        private readonly Thread thread = Thread.CurrentThread;

        protected CommandBase(bool useCommandManager)
        {
            if (useCommandManager && RequerySuggested != null)
            {
                this.requeryHandler = (s, e) => this.RaiseCanExecuteChanged();
                RequerySuggested.AddEventHandler(null, this.requeryHandler);
            }
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            if (this.context == null || this.thread == Thread.CurrentThread)
            {
                this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                this.context.Post(x => this.CanExecuteChanged?.Invoke(this, EventArgs.Empty), null);
            }
        }

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        /// <summary>
        /// A parameter of another type is converted when it can be (a string from XAML); otherwise
        /// the command gets default(T).
        /// </summary>
        protected static T ConvertParameter<T>(object parameter)
        {
            if (parameter is T value)
            {
                return value;
            }

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum && parameter is string text)
            {
                return (T)Enum.Parse(type, text);
            }

            return parameter is IConvertible && typeof(IConvertible).IsAssignableFrom(type) ? (T)Convert.ChangeType(parameter, type) : default(T);
        }
    }

    public class DelegateCommand<T> : CommandBase, ICommand<T>
    {
        private readonly Action<T> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null, bool useCommandManager = true)
            : base(useCommandManager)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod;
        }

        public bool CanExecute(T param)
        {
            return this.canExecuteMethod == null || this.canExecuteMethod(param);
        }

        public void Execute(T param)
        {
            if (this.CanExecute(param))
            {
                this.executeMethod(param);
            }
        }

        public override bool CanExecute(object parameter)
        {
            return this.CanExecute(ConvertParameter<T>(parameter));
        }

        public override void Execute(object parameter)
        {
            this.Execute(ConvertParameter<T>(parameter));
        }
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod, bool useCommandManager)
            : this(executeMethod, null, useCommandManager)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod = null, bool useCommandManager = true)
            : base(x => executeMethod(), canExecuteMethod == null ? null : new Func<object, bool>(x => canExecuteMethod()), useCommandManager)
        {
            if (executeMethod == null)
            {
                throw new ArgumentNullException(nameof(executeMethod));
            }
        }
    }

    /// <summary>
    /// Runs one execution at a time: while the task runs, CanExecute is false.
    /// Each execution gets a new CancellationTokenSource, set before the method starts.
    /// </summary>
    public class AsyncCommand<T> : CommandBase, ICommand<T>, IAsyncCommand
    {
        private readonly Func<T, Task> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;

        public AsyncCommand(Func<T, Task> executeMethod, Func<T, bool> canExecuteMethod = null, bool useCommandManager = true)
            : base(useCommandManager)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod;
        }

        private bool isExecuting;

        public CancellationTokenSource CancellationTokenSource { get; private set; } = new CancellationTokenSource();

        public bool CanExecute(T param)
        {
            return !this.isExecuting && (this.canExecuteMethod == null || this.canExecuteMethod(param));
        }

        public async void Execute(T param)
        {
            if (!this.CanExecute(param))
            {
                return;
            }

            this.CancellationTokenSource = new CancellationTokenSource();
            this.isExecuting = true;
            this.RaiseCanExecuteChanged();
            try
            {
                await this.executeMethod(param);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                this.isExecuting = false;
                this.RaiseCanExecuteChanged();
            }
        }

        public override bool CanExecute(object parameter)
        {
            return this.CanExecute(ConvertParameter<T>(parameter));
        }

        public override void Execute(object parameter)
        {
            this.Execute(ConvertParameter<T>(parameter));
        }
    }

    public class AsyncCommand : AsyncCommand<object>
    {
        public AsyncCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod = null, bool useCommandManager = true)
            : base(x => executeMethod(), canExecuteMethod == null ? null : new Func<object, bool>(x => canExecuteMethod()), useCommandManager)
        {
            if (executeMethod == null)
            {
                throw new ArgumentNullException(nameof(executeMethod));
            }
        }
    }
}
