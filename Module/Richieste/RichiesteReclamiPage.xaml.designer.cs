using System.CodeDom.Compiler;

namespace Module.Richieste
{
    public partial class RichiesteReclamiPage : global::MobileFramework.Forms.ContentPageEngine, global::MobileFramework.Engine.Module.IServiceRootPage
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::Xamarin.Forms.Button buttonExecute;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(RichiesteReclamiPage));
            buttonExecute = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "buttonExecute");
        }
    }
}
