/*
 * Navigation page whose three constructors each call Init, so every instance gets white bar text.
 * The Type argument is only stored.
 */
using System;
using Shell.PCL.Controls;
using Xamarin.Forms;

namespace Shell.PCL.Controls {
	public class TheNavigationPage : NavigationPage {
		private Type type;
		public TheNavigationPage() {
			Init();
		}

		public TheNavigationPage(Type type) {
			this.type = type;
			Init();
		}

		public TheNavigationPage(Page root) :base(root) {
			Init();
		}

		private void Init() {
			this.BarTextColor = Color.White;
		}
	}
}
