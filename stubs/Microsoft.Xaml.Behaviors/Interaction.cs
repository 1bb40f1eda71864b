// Small replacement for XAML behaviors: Interaction.Triggers with an EventTrigger that runs
// InvokeCommandAction, the only parts the project's XAML uses.
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors
{
    public static class Interaction
    {
        public static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            if (obj.GetValue(TriggersProperty) is not TriggerCollection triggers)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    public class TriggerCollection : ObservableCollection<EventTrigger>
    {
        private readonly DependencyObject owner;

        internal TriggerCollection(DependencyObject owner) { this.owner = owner; }

        protected override void InsertItem(int index, EventTrigger item)
        {
            base.InsertItem(index, item);
            item.Attach(owner);
        }
    }

    [ContentProperty("Actions")]
    public class EventTrigger : FrameworkElement
    {
        /// <summary>
        /// There is no default here, so an unset EventName makes Attach fail in GetEvent. The
        /// library's EventTrigger listens to Loaded when no name is given.
        /// </summary>
        public string EventName { get; set; }

        public Collection<InvokeCommandAction> Actions { get; } = new Collection<InvokeCommandAction>();

        internal void Attach(DependencyObject owner)
        {
            if (owner is FrameworkElement element)
            {
                element.Loaded += (_, __) => { foreach (InvokeCommandAction a in Actions) a.DataContext ??= element.DataContext; };
                DataContext = element.DataContext;
                element.DataContextChanged += (_, e) => { foreach (InvokeCommandAction a in Actions) a.DataContext = e.NewValue; };
                foreach (InvokeCommandAction a in Actions) a.DataContext = element.DataContext;
            }
            EventInfo info = owner.GetType().GetEvent(EventName);
            // An event name that the owner lacks is silently ignored here, whereas the library
            // throws.
            if (info == null) return;
            MethodInfo invoke = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            info.AddEventHandler(owner, Delegate.CreateDelegate(info.EventHandlerType, this, invoke));
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (InvokeCommandAction action in Actions) action.Invoke(sender as DependencyObject, e);
        }
    }

    public class InvokeCommandAction : FrameworkElement
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction));

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        internal void Invoke(DependencyObject owner, EventArgs e)
        {
            // With no CommandParameter, the event args go to the command. The library's
            // InvokeCommandAction passes null unless PassEventArgsToCommand is set.
            object parameter = CommandParameter ?? FindAncestorParameter(owner) ?? e;
            if (Command?.CanExecute(parameter) == true) Command.Execute(parameter);
        }

        // The action is not in the visual tree, so a RelativeSource FindAncestor parameter is looked up from the owner.
        private object FindAncestorParameter(DependencyObject owner)
        {
            Type type = BindingOperations.GetBinding(this, CommandParameterProperty)?.RelativeSource?.AncestorType;
            for (DependencyObject d = owner; d != null && type != null; d = VisualTreeHelper.GetParent(d) ?? LogicalTreeHelper.GetParent(d))
            {
                if (type.IsInstanceOfType(d)) return d;
            }
            return null;
        }
    }
}
