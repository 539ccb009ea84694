/*
 * Runs Command when a view event fires. On attach, the event named by EventName is found by
 * reflection and OnEvent is hooked to it, so EventName must already be set at that point.
 * OnDetachingFrom unhooks that same stored delegate. The behavior copies the view's binding
 * context and follows its changes, so a Command binding resolves against the view's data.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace PortableTools.AttachedBehaviors
{
    // Runs Command when the named event of the view fires. The parameter is the tapped or selected
    // item for list events, otherwise the event arguments.
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        private View _view;
        private EventInfo _event;
        private Delegate _handler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            _view = bindable;
            // Behaviors do not inherit the binding context; follow the view's.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;

            // An unknown name fails at attach time, for example EventName "Clicked" on a view type
            // that has no such event.
            _event = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"EventToCommandBehavior: no event '{EventName}' on {bindable.GetType().Name}");
            var method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // Builds a delegate of the event's own handler type over OnEvent. This works because
            // OnEvent takes (object, object), which a handler signature with a reference-type
            // argument can bind to.
            _handler = method.CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // The null check covers an attach that threw before the event was found.
            _event?.RemoveEventHandler(bindable, _handler);
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            _view = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _view.BindingContext;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            // ItemTapped passes the tapped item and ItemSelected the newly selected item, which is
            // null when the selection is cleared. Any other event passes its raw arguments.
            var parameter = eventArgs is ItemTappedEventArgs tapped ? tapped.Item
                : eventArgs is SelectedItemChangedEventArgs selected ? selected.SelectedItem
                : eventArgs;
            // CanExecute is checked with the same parameter that Execute then receives.
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
