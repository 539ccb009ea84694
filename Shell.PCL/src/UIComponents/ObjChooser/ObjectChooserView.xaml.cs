/*
 * Page whose code-behind only builds its XAML-declared layout in the constructor, adding no logic
 * of its own.
 */
using Xamarin.Forms;
using PortableTools;
using PortableTools.Pages;
using Model.Tools;
using Acr.UserDialogs;
using Plugin.Connectivity;

namespace Shell.PCL.UIComponents.ObjChooser
{
	public partial class ObjectChooserView : ShellContentPage
	{
        public ObjectChooserView ()
		{
			InitializeComponent ();
		}
	}

}
