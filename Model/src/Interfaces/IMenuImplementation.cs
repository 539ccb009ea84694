using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLRIFEN.Model.Interafces;
using Model.Types;

namespace Model.Interfaces
{
    /// <summary>
    /// Platform side of the menu: finds the module and fixed menu pages and keeps the pins in the
    /// personal database.
    /// </summary>
    public interface IMenuImplementation
    {
        Task<List<HomeMenuItem>> LoadMenuItems();
        Task PutModulesIntoDB();
        void SetDashboardItem(HomeMenuItem dashItem, bool pinned);
        Task SetPinnedItem(HomeMenuItem dashItem, bool pinned);
        Task<List<HomeMenuItem>> GetPinnedAnalyzerItems();
        bool DashboardIsPinned(HomeMenuItem dash);
        List<HomeMenuItem> GetFixedMenuItems();
        Type GetPInnedMenuItems(string fullAsemblyName);
        Type GetView(string fullAsemblyName);
        Type GetAnalyzerView(HomeMenuItem item);
    }

    /// <summary>
    /// A page of the fixed side menu; it has static MenuIndex, MenuTitle and MenuIconPath.
    /// </summary>
    public interface IFixedMenuItem
    {
    }

    /// <summary>
    /// A module page; it has static ModuleTitle, ModuleIconPath, MenuTitle, MenuIconPath and
    /// DesktopIconPath.
    /// </summary>
    public interface IModuleMenuItem
    {
    }

    /// <summary>
    /// Platform side of the analyzer dashboards.
    /// </summary>
    public interface IAnalyzerViewModel
    {
        Exception LoadDashboards();
        Task<Exception> DownloadDashboardsTask(bool ignoreDate);
        List<IDeviceDbFile> GetDirectoryInfo();
        string DashboardsServerUrl { get; }
        DashboardOrientation SupportedOrientation { get; set; }
    }
}
