/*
 * Registers, through the assembly ExportRenderer attribute, an Android renderer for every
 * Xamarin.Forms TableView that swaps in its own model renderer. That model renderer lets the base
 * class build each row view and then restyles only TextCell rows: it gives the row and its second
 * child a fixed background color, and makes the label bold in a fixed color at size 20.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Shell.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TableView), typeof(CustomTableViewRenderer))]
namespace Shell.Droid.Helpers
{
    public class CustomTableViewRenderer : TableViewRenderer
    {
        protected override TableViewModelRenderer GetModelRenderer(Android.Widget.ListView listView, TableView view)
        {
            return new CustomTableViewModelRenderer(Context, listView, view);
        }
    }

    public class CustomTableViewModelRenderer : TableViewModelRenderer
    {
        public CustomTableViewModelRenderer(Context context, Android.Widget.ListView listView, TableView view) : base(context, listView, view)
        {
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            var cellView = base.GetView(position, convertView, parent);
            // The check below compares exact types, so subclasses of TextCell such as ImageCell
            // keep the default look.
            var cell = GetCellForPosition(position);

            // Only TextCells are restyled
            if (cell.GetType() != typeof(TextCell))
                return cellView;

            // Change background color
            var cellRow = (LinearLayout)cellView;
            // The casts here and in the child path below (row child 0, its child 1, then 0, then
            // 0) assume the base TextCell row layout; any other shape throws InvalidCastException.
            cellRow.SetBackgroundColor(Xamarin.Forms.Color.FromHex("#f5f5f5").ToAndroid());

            // Change TextView
            var txtView = (TextView)((LinearLayout)((Android.Views.ViewGroup)((LinearLayout)cellRow.GetChildAt(0)).GetChildAt(1)).GetChildAt(0)).GetChildAt(0);
            txtView.SetTextColor(Xamarin.Forms.Color.FromHex("#1f3946").ToAndroid());
            txtView.SetTypeface(Typeface.Default, TypefaceStyle.Bold);
            // TextView.TextSize is set in scaled pixels (sp).
            txtView.TextSize = 20;

            // Change backround
            cellRow.GetChildAt(1).SetBackgroundColor(Xamarin.Forms.Color.FromHex("#f5f5f5").ToAndroid());

            return cellView;
        }
    }
}
