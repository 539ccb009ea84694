/*
 * Describes one dashboard for binding in the UI: its names, orientation, storage names and a
 * fullscreen URL built from the enrollment's dashboard server address. Pinned is not kept locally.
 * Each read asks the resolved menu logic using DashboardName. Setting Pinned only raises
 * PropertyChanged, so bindings re-read the getter.
 */
using Xamarin.Forms;
using SOLRIFEN;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Autofac;
using Model.BusinessLogic;

namespace Model.Types
{
    public class DashboardInfo: INotifyPropertyChanged
    { 
        readonly MenuBusinessLogic dsc;
        public DashboardInfo()
        {
            // The container context must already hold a MenuBusinessLogic registration when an
            // instance is constructed.
            this.dsc = Shell.PCL.Components.ComponentsContainer.Context.Resolve<MenuBusinessLogic>();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string Name { get; set; }
        bool _pinned;
        public bool Pinned
        {
            get
            {
                _pinned = dsc.DashboardIsPinned(DashboardName);
                return _pinned;
            }
            set {
                OnPropertyChanged(nameof(Pinned));
            }
        }

        public bool PublicDashboard { get; set; }

        public string DashboardName { get; set; }
        public DashboardOrientation DashboardOrientation { get; set; }

        public string Url
        {
            get
            {
                // If LoginResult or EnrollmentSetup is null, the address is null and concatenation
                // treats it as empty. For example, address A, DashboardName D and Name N give
                // A/Dashboard/Fullscreen/D/N. Without an address the result is
                // /Dashboard/Fullscreen/D/N.
                return SOLRIFEN.Solrifen.LoginResult?.EnrollmentSetup?.DashboardServerAddress
                    + "/Dashboard/Fullscreen/" + DashboardName + "/" + Name;
            }
        }
        public string DashboardType { get; set; }
        public string DashboardContainerName { get; set; }
        public string DashboardBlobName { get; set; }
    }
}
