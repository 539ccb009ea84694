using System;
using Autofac;
using Model.Interfaces;
using Model.Tools;
using Model.Types;
using Shell.PCL.Components;

namespace Model.ViewModels
{
    /// <summary>
    /// The analyzer dashboards of the logged-in user; the platform's IAnalyzerViewModel fills them.
    /// </summary>
    public class AnalyzerViewModel
    {
        public ObservableCollectionFast<DashboardInfo> Dashboards { get; } = new ObservableCollectionFast<DashboardInfo>();

        /// <summary>
        /// Returns the failure, or null when the list was loaded.
        /// </summary>
        public Exception LoadDashboards() => ComponentsContainer.Context.Resolve<IAnalyzerViewModel>().LoadDashboards();
    }
}
