/*
 * Grid of a left button, a centre label or entry, and a right button; Items picks the mode, and
 * ShowMode switches which centre view shows and the button captions. Text is the single shown
 * value: in list mode the Value change handler copies Items[Value] into it, while in number mode
 * typing or stepping writes it. Each Text change refreshes both centre views through ShowText.
 * Value and Text bind two-way, so a bound view model sees each step.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace XF.QuickCount.CustomControl
{
    /// <summary>
    /// Stepper built from Xamarin.Forms views. With Items it steps through the list ("&lt;" / "&gt;"):
    /// Value is the index, Text the chosen entry. Without Items Text is a whole number that "-" / "+"
    /// change (not below 1) and that can also be typed.
    /// </summary>
    public class CustomStepper : ContentView
    {
        /// <summary>
        /// Assigning Items only changes the layout and does not copy Items[Value] into Text; Text
        /// follows the list only when Value changes afterwards.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(List<string>), typeof(CustomStepper),
            propertyChanged: (b, o, n) => ((CustomStepper)b).ShowMode());

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(int), typeof(CustomStepper), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) =>
            {
                var stepper = (CustomStepper)b;
                var items = stepper.Items;
                // With no Items or an index out of range, Text keeps its old value while Value
                // still stores the new number, e.g. Value 5 with three items.
                if (items != null && (int)n >= 0 && (int)n < items.Count)
                    stepper.Text = items[(int)n];
            });

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomStepper), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CustomStepper)b).ShowText());

        readonly Label _label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, FontSize = 18 };
        readonly Entry _entry = new Entry { Keyboard = Keyboard.Numeric, HorizontalTextAlignment = TextAlignment.Center };
        readonly Button _down = new Button { Text = "-" };
        readonly Button _up = new Button { Text = "+" };

        public CustomStepper()
        {
            _down.Clicked += (s, e) => Step(-1);
            _up.Clicked += (s, e) => Step(1);
            // Typing writes Text only in number mode; ShowText then finds the entry already equal
            // to Text, so nothing is written back.
            _entry.TextChanged += (s, e) => { if (Items == null) Text = e.NewTextValue; };
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            grid.Children.Add(_down, 0, 0);
            grid.Children.Add(_label, 1, 0);
            // Label and entry share the centre cell; ShowMode keeps one of them visible.
            grid.Children.Add(_entry, 1, 0);
            grid.Children.Add(_up, 2, 0);
            Content = grid;
            // Applies the number-mode layout at creation, because Items starts null and its change
            // handler never runs for that default.
            ShowMode();
        }

        public List<string> Items
        {
            get => (List<string>)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        void Step(int delta)
        {
            if (Items != null)
            {
                // A step past either end is ignored: with three items and Value 2, ">" leaves
                // Value at 2.
                var index = Value + delta;
                if (index >= 0 && index < Items.Count)
                    Value = index;
                return;
            }
            // Empty or unparsable Text gives 0, so "+" and "-" both show 1; from "5" "-" gives
            // "4", and from "1" it stays "1". At int.MaxValue, "+" wraps in unchecked arithmetic
            // and Max turns the result into 1.
            int.TryParse(Text, out var number);
            Text = System.Math.Max(1, number + delta).ToString();
        }

        void ShowMode()
        {
            var list = Items != null;
            _label.IsVisible = list;
            _entry.IsVisible = !list;
            _down.Text = list ? "<" : "-";
            _up.Text = list ? ">" : "+";
            ShowText();
        }

        void ShowText()
        {
            _label.Text = Text;
            if (_entry.Text != Text)
                _entry.Text = Text;
        }
    }
}
