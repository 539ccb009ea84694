/*
 * Hosts the app's drawer navigation. The constructor resolves the menu business logic and analyzer
 * view model from the Autofac container, installs a MyMenuPage as the drawer and publishes itself
 * in FormsConstants.MyMaster. Selected and ShowDesktop each build a page, wrap it in a new
 * TheNavigationPage, make it the Detail and close the drawer. The back button is intercepted:
 * drawer-level pages return to the desktop, deeper pages get the default back handling, and on the
 * desktop the press is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using SOLRIFEN.Tools;
using Model.Exceptions;
using Model.Interfaces;
using Model.Tools;
using Model.Types;
using Shell.PCL.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Model;
using Shell.PCL.Controls;
using Model.BusinessLogic;
using Shell.PCL.Helpers;
using Shell.PCL.Pages.CustomItems;

namespace Shell.PCL.Pages
{
	public partial class MyMasterDetailPage : MasterDetailPage
	{
		readonly string _startSectionTitle = TranslationService.Translated("Start");
        List<TheNavigationPage> tempList;

        MenuBusinessLogic _dscVM;
        TableRoot menuRoot;
        HomeMenuItem startPage;
        MyMenuPage menuPage;
        Model.ViewModels.AnalyzerViewModel anzVM;
        /// <summary>
        /// Navigation page currently shown as Detail; every navigation replaces it with a new
        /// instance rather than reusing it.
        /// </summary>
        TheNavigationPage main;
        /// <summary>
        /// Initializes a new instance of the <see cref="MyMasterDetailPage"/> class.
        /// </summary>
		public MyMasterDetailPage ()
		{
			InitializeComponent ();
            _dscVM = ComponentsContainer.Context.Resolve<MenuBusinessLogic>();

            
            anzVM = ComponentsContainer.Context.Resolve<Model.ViewModels.AnalyzerViewModel>();
            // The dashboards downloaded before, for the pinned dashboard tiles.
            anzVM.LoadDashboards();

            tempList = new List<TheNavigationPage>();

            Master = menuPage = new MyMenuPage(this);

            if(!InitializationRoot.IsWindows10)
			    BackgroundColor = Color.FromHex("#1f3946");

			Title = TranslationService.Translated("Menu");

			Icon = (FileImageSource)"slideout.png";

            // if this is the first time then show the desk top.
            if (Tool.IsFirstTime)
            {
                // Only a construction that sees Tool.IsFirstTime set shows the desktop here, and
                // clearing the flag stops later constructions from doing so; otherwise Detail is
                // not set by the constructor.
                ShowDesktop();
                Tool.IsFirstTime = false;
            }

            // set global reference
            FormsConstants.MyMaster = this;

            this.InvalidateMeasure();
        }

        public void Selected(HomeMenuItem item)
        {
            // this is a module menu item
            if (item.FullAssemblyTypeName == null)
            {
                // A null view leaves the current Detail and the drawer state unchanged; the same
                // applies to the application branch below.
                var pv = FormsHelpers.GetAnalyzerView(item);
                if (pv != null)
                {
                        main = new TheNavigationPage(pv);
                        
                        Detail = main;

                        IsPresented = false;

                }
            }
            else // this is an application menu item
            {
                Page nextPage = _dscVM.GetView(item);

                if (nextPage != null)
                {
                    main = new TheNavigationPage(nextPage);

                    Detail = main;
                    IsPresented = false;
                }
            }

            
        }

        public void ShowDesktop()
        {
            var nextPage = _dscVM.GetView(typeof(Views.DesktopView));

            if (nextPage != null)
            {
                    main = new TheNavigationPage(nextPage);
                Detail = main;
                    IsPresented = false;
            }
        }

        protected override bool OnBackButtonPressed()
		{
			// The lambda runs on the main thread after this method has already returned true, so
			// the press is always reported as handled. When the current page is the desktop view,
			// nothing happens.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					Type pageType = ((NavigationPage)Detail).CurrentPage.GetType();
					if (!pageType.Name.Contains("DesktopView"))
					{
						if (IsDrawerItem(pageType.Name))
						{
							ShowDesktop();
						}
						else
						{
							// The result is discarded because this handler has already returned
							// true.
							base.OnBackButtonPressed();
						}
					}
				}
				catch (Exception ex)
				{
                    // This also catches a Detail that is not a NavigationPage, which makes the
                    // cast above throw.
                    ex.HandleException<Exception>();
				}
			});

			return true;
		}

		/// <summary>
		/// Matching is by substring of the type name, so any name containing one of these texts
		/// counts, as does a current page implementing IFixedMenuItem or IModuleMenuItem.
		/// </summary>
		private bool IsDrawerItem(string name)
		{
			
			// The interface checks use the current page's own type rather than the name argument.
			Page currentpage = ((NavigationPage)Detail).CurrentPage;
			if (name.Contains("LogsAndSyncPage") ||
				name.Contains("DesktopSettingsPage") ||
				name.Contains("AppSettingsPage") ||
				name.Contains("LogOutPage") ||
				typeof(IFixedMenuItem).IsAssignableFrom(currentpage.GetType()) ||
				name.Contains("AnalyzerWebPage") ||
                typeof(IModuleMenuItem).IsAssignableFrom(currentpage.GetType()))
				return true;
			else
				return false;

		}
	}
}
