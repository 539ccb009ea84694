/*
 * A list cell for sync log entries that binds three labels to the item's Name, Date and Duration
 * and gives them a platform font.
 */
using Model;
using Shell.PCL.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Pages.CustomItems
{
	public partial class LogItem : ViewCell
	{
		private LogSyncViewModel vm;

		public LogItem()
		{
			InitializeComponent();
			vm = new LogSyncViewModel();

			txtTitle.SetBinding(Label.TextProperty, new Binding("Name"));
			txtTime.SetBinding(Label.TextProperty, new Binding("Date"));
			txtDuration.SetBinding(Label.TextProperty, new Binding("Duration"));

			// Arguments are iOS, Android, Windows Phone; Android names the font file and family,
			// and the last platform keeps its default font.
			txtTitle.FontFamily = Device.OnPlatform("Slabo13px-Regular", "Slabo13px-Regular.ttf#Slabo 13px", null);
			txtTime.FontFamily = Device.OnPlatform("Slabo13px-Regular", "Slabo13px-Regular.ttf#Slabo 13px", null);
			txtDuration.FontFamily = Device.OnPlatform("Slabo13px-Regular", "Slabo13px-Regular.ttf#Slabo 13px", null);
		}
	}
}
