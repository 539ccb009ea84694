using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Xamarin.Forms;

namespace PortableTools.MVVMHelpers.Services.Impl
{
    // View models come from the container that made this manager; pages are found by name in the
    // loaded assemblies and created with their parameterless constructor.
    public class ViewModelManagerDefault : IViewModelManager
    {
        private static readonly ConcurrentDictionary<Type, Type> _pageTypes = new ConcurrentDictionary<Type, Type>();
        private readonly ILifetimeScope _scope;

        public ViewModelManagerDefault(ILifetimeScope scope)
        {
            _scope = scope;
        }

        public void NavigateToDestructive<TViewModel>(object[] args = null, Type pageType = null, bool withNavigationPage = true) where TViewModel : class
        {
            OnMainThread(() =>
            {
                var page = CreatePage<TViewModel>(args, pageType, out var vm);
                Application.Current.MainPage = withNavigationPage ? new NavigationPage(page) : page;
                (vm as BaseViewModel)?.OnActivate();
                return Task.CompletedTask;
            });
        }

        public void PushNav<TViewModel>(params object[] args) where TViewModel : class
        {
            OnMainThread(async () =>
            {
                var page = CreatePage<TViewModel>(args, null, out var vm);
                await CurrentNavigation().PushAsync(page);
                (vm as BaseViewModel)?.OnActivate();
            });
        }

        public void PopNav()
        {
            OnMainThread(() => CurrentNavigation().PopAsync());
        }

        private Page CreatePage<TViewModel>(object[] args, Type pageType, out TViewModel vm) where TViewModel : class
        {
            vm = _scope.Resolve<TViewModel>();
            var page = (Page)Activator.CreateInstance(pageType ?? _pageTypes.GetOrAdd(typeof(TViewModel), FindPageType));
            // Init first: view models set up their commands there, and the page binds to them afterwards.
            (vm as BaseViewModel)?.Init(args ?? new object[0]);
            page.BindingContext = vm;
            return page;
        }

        private static Type FindPageType(Type viewModelType)
        {
            var name = viewModelType.Name;
            var baseName = name.EndsWith("ViewModel") ? name.Substring(0, name.Length - "ViewModel".Length) : name;
            var pages = LoadedTypes()
                .Where(t => typeof(Page).IsAssignableFrom(t) && !t.IsAbstract)
                .ToList();
            return pages.FirstOrDefault(t => t.Name == baseName + "View")
                ?? pages.FirstOrDefault(t => t.Name == baseName + "Page")
                ?? throw new InvalidOperationException($"No page {baseName}View or {baseName}Page found for {viewModelType.FullName}");
        }

        /// <summary>The exported types of the loaded assemblies (one that cannot be read gives none).</summary>
        public static IEnumerable<Type> LoadedTypes() =>
            System.AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(ExportedTypes);

        private static Type[] ExportedTypes(Assembly assembly)
        {
            try { return assembly.GetExportedTypes(); }
            catch (Exception) { return new Type[0]; }
        }

        // The navigation of the page on screen: the detail page when the app shows a side menu.
        private static INavigation CurrentNavigation()
        {
            var page = Application.Current.MainPage;
            while (page is FlyoutPage flyout)
                page = flyout.Detail;
            return page.Navigation;
        }

        private static void OnMainThread(Func<Task> action)
        {
            Device.BeginInvokeOnMainThread(async () => await action());
        }
    }
}
