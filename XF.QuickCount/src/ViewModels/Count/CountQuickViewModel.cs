using System.Threading.Tasks;
using PortableTools.MVVMHelpers.Services;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.Model.DataModels;

namespace XF.QuickCount.ViewModels.Count
{
    /// <summary>
    /// Quick counting (CountQuickView): items one after another at the location scanned on
    /// CountQuickLocationScanView (when it was skipped, each item gets its location as in counting by
    /// item); counts post as quick counts.
    /// </summary>
    public class CountQuickViewModel : CountItemViewModel
    {
        private locationdimcontainer _sessionLocation;

        public CountQuickViewModel(IViewModelManager vmManager, CountBusinessLogic countBl, WmsLocationBusinessLogic wmsBl,
            PrintingPreferencesBusinessLogic printingPrefsBl) : base(vmManager, countBl, wmsBl, printingPrefsBl)
        {
        }

        /// <summary>args[0]: the session's locationdimcontainer, or null.</summary>
        public override void Init(params object[] args)
        {
            _sessionLocation = args.Length > 0 ? args[0] as locationdimcontainer : null;
            base.Init(args);
        }

        protected override void Reset()
        {
            base.Reset();
            Location = _sessionLocation;
        }

        protected override Task CountLine(double qty, onhandcontainer line) => CountBl.CountItemQuickAsync(qty, line);

        protected override Task AfterCount()
        {
            Reset();
            return Task.CompletedTask;
        }
    }
}
