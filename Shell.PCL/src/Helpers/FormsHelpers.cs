/*
 * Gets the analyzer page for a menu item. The container's menu implementation decides which page
 * type fits the item. An earlier page of that exact type is reused when its dashboard name equals
 * the item's menu title; otherwise a new page is built with the item as its constructor argument
 * and cached.
 */
using System;
using System.Collections.Generic;
using Shell.PCL.Pages;
using Xamarin.Forms;
using Model.Types;
using Model.Interfaces;
using Autofac;
using System.Linq;
using SOLRIFEN.Model;
using Model.ViewModels;
using Shell.PCL.Components;
using Model;

namespace Shell.PCL.Helpers
{
	public class FormsHelpers
	{
		/// <summary>
		/// Static cache shared by every call; this class only adds to it, so cached pages stay for
		/// the life of the process.
		/// </summary>
		private static List<AnalyzerWebPage> _pages = new List<AnalyzerWebPage>();

		public static Page GetAnalyzerView(HomeMenuItem item)
		{
            Shell.PCL.Pages.AnalyzerWebPage page = null;

            IMenuImplementation implementation = ComponentsContainer.Context.Resolve<IMenuImplementation>();
            var type = implementation.GetAnalyzerView(item);

            // Compares full type names, so an instance of a subclass of the resolved type is not
            // reused.
            var pages = _pages.Where(p => p.GetType().FullName == type.FullName).ToList();
            foreach (var c in pages)
            {
                // A cached page matches when its own dashboard is the one of the item's menu title.
                if (c.Dashboard?.DashboardName == item.MenuTitle)
                {
                    page = c;
                    break;
                }
            }

            if (page != null)
            {
                return page;
            }

            // Activator throws if the type has no constructor that takes the item; an instance
            // that is not an AnalyzerWebPage becomes null and is not cached.
            page = Activator.CreateInstance(type, item) as AnalyzerWebPage;
            if (page != null)
            {
                _pages.Add(page);
            }

            return page;
        }
	}
}
