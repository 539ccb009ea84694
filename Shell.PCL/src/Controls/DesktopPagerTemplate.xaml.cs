/*
 * Rotator page that exposes four HomeMenuItem slots as bindable properties and binds its own XAML
 * to itself. Each slot is a two-way BindableProperty with a CLR wrapper. The constructor loads the
 * XAML and then sets the BindingContext to the control, so markup bindings read the four slots
 * directly.
 */
using System;
using Xamarin.Forms;
using Shell.PCL.ViewModels;
using Model.Types;

namespace Shell.PCL.Controls {
	public partial class DesktopPagerTemplate : PortableTools.Controls.CustomRotator.Components.RotatorView {

        #region Public Properties

        /// <summary>
        /// Registered with a null default and two-way mode, so a binding to this slot can push
        /// changes made by the control back to its source. The other three slots repeat this
        /// pattern.
        /// </summary>
        public static readonly BindableProperty MenuItemOneProperty =
        BindableProperty.Create("MenuItemOne", typeof(HomeMenuItem), typeof(DesktopPagerTemplate), null, BindingMode.TwoWay);
        public HomeMenuItem MenuItemOne {
            get {
                return (HomeMenuItem) GetValue(MenuItemOneProperty);
            }
            set {
                // Skips the write and the notification when the new item equals the current one.
                // Bindings call SetValue directly, so this check only applies to assignments made
                // through the property.
                if (object.Equals(MenuItemOne, value))
                    return;
                SetValue(MenuItemOneProperty, value);
                OnPropertyChanged("MenuItemOne");
            }
        }

        public static readonly BindableProperty MenuItemTwoProperty =
        BindableProperty.Create("MenuItemTwo", typeof(HomeMenuItem), typeof(DesktopPagerTemplate), null, BindingMode.TwoWay);
        public HomeMenuItem MenuItemTwo {
            get {
                return (HomeMenuItem) GetValue(MenuItemTwoProperty);
            }
            set {
                if (object.Equals(MenuItemTwo, value))
                    return;
                SetValue(MenuItemTwoProperty, value);
                OnPropertyChanged("MenuItemTwo");
            }
        }

        public static readonly BindableProperty MenuItemThreeProperty =
        BindableProperty.Create("MenuItemThree", typeof(HomeMenuItem), typeof(DesktopPagerTemplate), null, BindingMode.TwoWay);
        public HomeMenuItem MenuItemThree {
            get {
                return (HomeMenuItem) GetValue(MenuItemThreeProperty);
            }
            set {
                if (object.Equals(MenuItemThree, value))
                    return;
                SetValue(MenuItemThreeProperty, value);
                OnPropertyChanged("MenuItemThree");
            }
        }

        public static readonly BindableProperty MenuItemFourProperty =
        BindableProperty.Create("MenuItemFour", typeof(HomeMenuItem), typeof(DesktopPagerTemplate), null, BindingMode.TwoWay);
        public HomeMenuItem MenuItemFour {
            get {
                return (HomeMenuItem) GetValue(MenuItemFourProperty);
            }
            set {
                if (object.Equals(MenuItemFour, value))
                    return;
                SetValue(MenuItemFourProperty, value);
                OnPropertyChanged("MenuItemFour");
            }
        }

        #endregion

        public DesktopPagerTemplate() {
            InitializeComponent();

            // Must follow InitializeComponent. Pointing the context at the control itself makes
            // the XAML's bindings resolve against the four menu-item properties.
            this.BindingContext = this;
        }
    }
}
