/*
 * The counting menu. Each command pushes one of the three counting flows, and quick counting
 * starts on its location-scan page rather than on the counting page. The title is the translated
 * menu constant.
 */
using System.Windows.Input;
using PortableTools.MVVMHelpers;
using PortableTools.MVVMHelpers.Services;
using SOLRIFEN.Tools;
using Xamarin.Forms;
using XF.QuickCount.Model.Constants;

namespace XF.QuickCount.ViewModels.Count
{
    /// <summary>The counting menu page (CountView): counting by item, by location or quick counting.</summary>
    public class CountViewModel : BaseViewModel
    {
        public CountViewModel(IViewModelManager vmManager)
        {
            Title = Constants.MenuTitle_CountItems.Translated();
            CountItemCommand = new Command(() => vmManager.PushNav<CountItemViewModel>());
            CountLocationCommand = new Command(() => vmManager.PushNav<CountLocationViewModel>());
            // Quick counting needs its session location first, so it opens the scan page and not
            // CountQuickViewModel.
            CountQuickCommand = new Command(() => vmManager.PushNav<CountQuickLocationScanViewModel>());
        }

        public ICommand CountItemCommand { get; }

        public ICommand CountLocationCommand { get; }

        public ICommand CountQuickCommand { get; }
    }
}
