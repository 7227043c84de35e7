/*
 * Code-behind for the grid menu page. The constructor takes the engine's auth and push services,
 * sets a GridLayoutViewModel as binding context, reads GridLayoutOptions from the module, and
 * builds a GridMenuDesigner over the XAML containers. Each OnAppearing refreshes the notification
 * icon from the push badge count. When IsMenuChanged is false, it also rebuilds the grid from the
 * level-0 menu.
 */
using System;
using System.Collections.Generic;
using MobileFramework.Engine;
using MobileFramework.Engine.PushMessage;
using MobileFramework.Forms.Utility.Designer;
using MobileFramework.Forms.ViewModel;
using Xamarin.Forms;

using MobileFramework.Engine.Authentication;
using MobileFramework.Engine.Module;
using Xamarin.Forms.Xaml;

namespace MobileFramework.Forms.StandardPage.GridLayoutMenu
{
    public partial class GridLayoutPage : ContentPageEngine
    {
        AuthService authService;
        PushMessageManager pushMessageManager;
        GridLayoutViewModel vm;
        GridMenuDesigner<GridLayoutPage> menuDesigner;
        GridLayoutOptions gridLayoutOptions;

        public GridLayoutPage(IAppModule service)
        {
            authService = appEngine.AuthService;
            pushMessageManager = appEngine.PushMessageManager;
            // An empty back-button title means pages pushed from here show only the arrow on iOS.
            NavigationPage.SetBackButtonTitle(this, "");

            // This must run before the designer is created, because menuContainer and
            // mainContainer come from the XAML.
            InitializeComponent();
            BindingContext = vm = new GridLayoutViewModel(this);

            try
            {
                // A module lacking IGridLayoutConfigurator throws InvalidCastException, and a null
                // service throws NullReferenceException. Either is logged, gridLayoutOptions stays
                // null, and that null is later passed to BuildGridMenu.
                gridLayoutOptions = ((IGridLayoutConfigurator)service).Configurator;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("Check service for GridLayoutPage: not implement IGridLayoutConfigurator", ex, true);
            }

            menuDesigner = new GridMenuDesigner<GridLayoutPage>(this, menuContainer, mainContainer, vm);
        }

        protected override void OnAppearing()
        {
            // A badge count of 3 selects the alert icon and 0 the standard one. The setter also
            // re-raises BadgeCount, so the view reads the current count.
            if (pushMessageManager.BadgeCount > 0)
            {
                vm.NotificationIconAlert = true;
            }
            else
            {
                vm.NotificationIconAlert = false;
            }

            if (!authService.IsMenuChanged)
            {
                menuDesigner.BuildGridMenu(authService.MenuLevel(0), gridLayoutOptions);
            }

            base.OnAppearing();
        }
    }
}
