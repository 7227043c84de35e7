/*
 * Options read by MasterDetailRootPage, which replaces a null FirstDetailService or MasterPageType
 * with a default.
 */
using System;
using Xamarin.Forms;
using MobileFramework.Engine.Module;

namespace MobileFramework.Forms.StandardPage.MasterDetail
{
    public class MasterdetailOptions
    {
        public IAppModule FirstDetailService { get; set; }

        public Type MasterPageType { get; set; }

        public MasterBehavior MasterBehavior { get; set; }
    }
}
