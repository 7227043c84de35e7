using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileFramework.Forms;
using MobileFramework.Engine;
using MobileFramework.Config;
using MobileFramework.Engine.Module;
using Module.Common.Data.Anagrafiche;

namespace Module.Fatture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FatturaOnlinePage : ContentPageEngine, IServiceRootPage
    {
        private readonly AppEngine appEngine;
        private readonly FattureOnlineViewModel vm;

        public FatturaOnlinePage()
        {
            appEngine = AppEngine.Instance;
            InitializeComponent();

            // The same view model instance goes into vm and into BindingContext, so values set
            // through vm in OnOpenAsync reach the XAML bindings.
            BindingContext = vm = new FattureOnlineViewModel(this);


            // buttonApplica and buttonDisattiva exist only after InitializeComponent has run.
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonApplica);
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonDisattiva);
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Each open resets all four view model flags to false, loads the customer code, and only
        /// then calls CheckServiceState.
        /// </summary>
        public void OnOpenAsync(AppModuleOptions options, IAppModule Service)
        {
            vm.Flag1 = false;
            vm.Flag2 = false;
            vm.StateActive = false;
            vm.StateNotActive = false;


          // An empty string is passed as the fallback value.
          vm.CustomerCode = appEngine.AuthService.UserInfo.Get(CustomUserInfo.CustomerCode.ToString(), "");
          vm.CheckServiceState();
        }

        

        public void ApriDocumento(object sender, EventArgs parameters)
        {

            // The tap's parameter becomes a short id: "42" gives 42 and null gives 0. A
            // non-numeric value throws, and so does one outside -32768..32767.
            short IdDownload = Convert.ToInt16(((TappedEventArgs)parameters).Parameter);
            vm.DownloadDocumento(IdDownload);
           
        }

    }
}
