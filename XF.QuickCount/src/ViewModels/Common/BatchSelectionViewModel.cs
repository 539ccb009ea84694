using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using PortableTools.MVVMHelpers;
using Shell.PCL.UIComponents.ObjChooser;
using SOLRIFEN.Tools;
using Xamarin.Forms;
using XF.QuickCount.Model.DataModels;

namespace XF.QuickCount.ViewModels.Common
{
    /// <summary>
    /// Chooser of an item's batch (BatchSelectionView): each entry shows the batch, its expiry, creation
    /// and location, and its quantity; the tapped one goes to the caller, which closes the page.
    /// </summary>
    public class BatchSelectionViewModel : BaseViewModel
    {
        private ObservableCollection<ObjChooserItem> _batches;
        private Action<ObjChooserItem> _onSelected;

        public BatchSelectionViewModel()
        {
            BatchSelectedCommand = new Command<ObjChooserItem>(item => _onSelected?.Invoke(item));
        }

        public ObservableCollection<ObjChooserItem> Batches
        {
            get => _batches;
            set { _batches = value; OnPropertyChanged(); }
        }

        public ICommand BatchSelectedCommand { get; }

        /// <summary>args: List&lt;ObjChooserItem&gt; batches, Action&lt;ObjChooserItem&gt; on selection, itemdimcontainer item.</summary>
        public override void Init(params object[] args)
        {
            base.Init(args);
            Batches = new ObservableCollection<ObjChooserItem>((List<ObjChooserItem>)args[0]);
            _onSelected = (Action<ObjChooserItem>)args[1];
            Title = $"{"Batches".Translated()} - {((itemdimcontainer)args[2])?.ItemName}";
        }
    }
}
