/*
 * Xamarin.Forms page built from compiled XAML, exposing static menu data: index 3, a translated
 * title and an icon path constant.
 */
using SOLRIFEN.Tools;
using Model.Interfaces;
using Model.Tools;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagesView : ContentPage, IFixedMenuItem
    {
        public LanguagesView()
        {
            InitializeComponent();
        }

        public static int MenuIndex { get; } = 3;
        /// <summary>
        /// Evaluated once when the type initializes, so later language changes don't update this
        /// title.
        /// </summary>
        public static string MenuTitle { get; } = TranslationService.Translated("Languages");
        public static string MenuIconPath { get; } = Constants.MenuIconPath_DesktopLanguages;
    }
}
