using System;

namespace PortableTools.MVVMHelpers.Services
{
    // Opens the page of a view model (XxxViewModel -> XxxView, else XxxPage) bound to that view model.
    public interface IViewModelManager
    {
        // Replaces the whole app page (and its navigation stack) with the view model's page.
        void NavigateToDestructive<TViewModel>(object[] args = null, Type pageType = null, bool withNavigationPage = true) where TViewModel : class;

        // Pushes the view model's page on the current navigation stack.
        void PushNav<TViewModel>(params object[] args) where TViewModel : class;

        // Goes back one page on the current navigation stack.
        void PopNav();
    }
}
