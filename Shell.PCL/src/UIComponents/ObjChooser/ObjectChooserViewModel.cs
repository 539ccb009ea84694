using System.Collections.ObjectModel;
using System.Windows.Input;
using PortableTools.MVVMHelpers;

namespace Shell.PCL.UIComponents.ObjChooser
{
    /// <summary>
    /// View model of ObjectChooserView: the caller fills the items, the title and the command run with
    /// the tapped item, then opens the view.
    /// </summary>
    public class ObjectChooserViewModel : BaseViewModel
    {
        private ObservableCollection<ObjChooserItem> _chooserItems;
        private ICommand _objSelectedCommand;

        public ObservableCollection<ObjChooserItem> ChooserItems
        {
            get => _chooserItems;
            set { _chooserItems = value; OnPropertyChanged(); }
        }

        public ICommand ObjSelectedCommand
        {
            get => _objSelectedCommand;
            set { _objSelectedCommand = value; OnPropertyChanged(); }
        }
    }
}
