// Stand-in for the Microsoft.Xaml.Behaviors package, which is not served here. It keeps only what
// LDDC's XAML uses: Interaction.Triggers holding EventTriggers (EventName) whose
// InvokeCommandActions run a Command, with the event's args when PassEventArgsToCommand is set.
// Triggers and actions are Freezables held in the element's properties, so their bindings see the
// element's DataContext.
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors
{
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        public static TriggerCollection GetTriggers(DependencyObject element)
        {
            if (!(element.GetValue(TriggersProperty) is TriggerCollection triggers))
            {
                triggers = new TriggerCollection(element);
                element.SetValue(TriggersProperty, triggers);
            }

            return triggers;
        }
    }

    public class TriggerCollection : FreezableCollection<EventTrigger>
    {
        private readonly DependencyObject element;

        internal TriggerCollection(DependencyObject element)
        {
            this.element = element;
            ((INotifyCollectionChanged)this).CollectionChanged += (_, args) =>
            {
                // Triggers are attached only as they are added, and a removed trigger keeps its
                // handler, unlike the library, whose collection detaches an item taken out of it.
                foreach (EventTrigger trigger in args.NewItems ?? new EventTrigger[0])
                {
                    trigger.Attach(this.element);
                }
            };
        }

        protected override Freezable CreateInstanceCore() => new TriggerCollection(element);
    }

    [ContentProperty(nameof(Actions))]
    public class EventTrigger : Freezable
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Actions), typeof(FreezableCollection<InvokeCommandAction>), typeof(EventTrigger), new PropertyMetadata());

        public EventTrigger()
        {
            SetValue(ActionsPropertyKey, new FreezableCollection<InvokeCommandAction>());
        }

        /// <summary>
        /// A plain property here, so it can't be bound and changing it after attaching moves no
        /// handler; in the library EventName is a dependency property that re-registers the event.
        /// </summary>
        public string EventName { get; set; }

        public FreezableCollection<InvokeCommandAction> Actions =>
            (FreezableCollection<InvokeCommandAction>)GetValue(ActionsPropertyKey.DependencyProperty);

        internal void Attach(DependencyObject element)
        {
            var eventInfo = element.GetType().GetEvent(EventName)
                ?? throw new ArgumentException($"{element.GetType().Name} has no event {EventName}.");
            eventInfo.AddEventHandler(element, Delegate.CreateDelegate(eventInfo.EventHandlerType, this,
                typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic)));
        }

        private void OnEvent(object sender, EventArgs args)
        {
            foreach (var action in Actions)
            {
                action.Invoke(args);
            }
        }

        protected override Freezable CreateInstanceCore() => new EventTrigger();
    }

    public class InvokeCommandAction : Freezable
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public bool PassEventArgsToCommand { get; set; }

        internal void Invoke(EventArgs args)
        {
            var parameter = PassEventArgsToCommand ? args : null;
            if (Command?.CanExecute(parameter) == true)
            {
                Command.Execute(parameter);
            }
        }

        protected override Freezable CreateInstanceCore() => new InvokeCommandAction();
    }
}
