/*
 * Master-detail module under the fixed name "sys-root", built from the given options.
 */
namespace MobileFramework.Engine.Module
{
    public class MasterDetailService : MasterDetailModuleBase
    {
        public static readonly string NAME = "sys-root";
        public MasterDetailService(Forms.StandardPage.MasterDetail.MasterdetailOptions options) : base(options, NAME) { }
    }
}
