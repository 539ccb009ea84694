/*
 * A list section header: a white, vertically centred label on a gray horizontal strip with 20
 * units of left padding. The label's text is exposed as Text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Shell.PCL.Pages.CustomItems
{
	public class SectionCell : ViewCell
	{
		Label label;

		public string Text
		{
			get { return label.Text; }
			set
			{
				if (Text == value)
					return;
				label.Text = value;
				// With no argument, the caller's name is used, so this reports Text; it fires only
				// when the text really changes.
				OnPropertyChanged();
			}
		}

		public SectionCell()
		{
			label = new Label
			{
				YAlign = TextAlignment.Center,
				TextColor = Xamarin.Forms.Color.White
			};

			var cell = new StackLayout
			{
				BackgroundColor = Xamarin.Forms.Color.Gray,
				Padding = new Thickness(20, 0, 0, 0),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Children = { label }
			};
			View = cell;

		}
	}
}
