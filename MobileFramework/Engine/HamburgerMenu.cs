using MobileFramework.Engine.Picture;
using System;
using System.Collections.Generic;
using Xamarin.Forms;


namespace MobileFramework.Engine
{
    using MobileFramework.Engine.Module;
    using MobileFramework.Localization;
    using System.Collections.Generic;
    using System.Linq;

    public class HamburgerMenu
    {
        public string Title { get; set; } = "Menu";
        public string Icon { get; set; } = "menu.png";

        public readonly List<MenuItem> Items;

        public HamburgerMenu()
        {
            Items = new List<MenuItem>();
        }

        /// <summary>
        /// Get first menu item
        /// </summary>
        public MenuItem First()
        {
            // This throws InvalidOperationException when the menu has no items.
            return Items.First();
        }

        /// <summary>
        /// Add a custom MenuItem
        /// </summary>
        [Obsolete]
        public void Add(MenuItem menuitem)
        {
            Items.Add(menuitem);
        }

        /// <summary>
        /// Add new Menu item, from module item
        /// </summary>
        /// <param name="title">if exists, superseed the resource</param>
        public void AddService(IAppModule appModule, string resourceLabel, IPicture picture = null, string title = null)
        {
            Items.Add(new MenuItem(appModule, resourceLabel, picture, title));
        }

        /// <summary>
        /// Add new Menu item, from module item
        /// </summary>
        /// <param name="title">if exists, superseed the resource</param>
        public void LinkServiceByName(string appModuleName, string resourceLabel, IPicture picture = null, string title = null)
        {
            // An unknown name does not fail, because GetModule returns a DummyService and shows an
            // error dialog in debug mode.
            Items.Add(new MenuItem(AppEngine.Instance.ModuleMapping.GetModule(appModuleName), resourceLabel, picture, title));
        }


        /// <summary>
        /// Same as LinkServiceByName, but the item is inserted at the top so it becomes the item
        /// returned by First().
        /// </summary>
        public void First(string appModuleName, string resourceLabel, IPicture picture = null, string title = null)
        {
            Items.Insert(0, new MenuItem(AppEngine.Instance.ModuleMapping.GetModule(appModuleName), resourceLabel, picture, title));
        }



    }

    public class MenuItem
    {
        public string Title { get; set; }
        public string ResourceLable { get; set; }

        public IPicture Picture { get; set; }
        public IAppModule AppModule { get; set; }

        /// <summary>
        /// Create new Meny Item 
        /// </summary>
        /// <param name="appModule">Module to start if selected</param>
        /// <param name="resourceLabel">Label in resource to traslate</param>
        /// <param name="picture">Icons</param>
        public MenuItem(IAppModule appModule, string resourceLabel, IPicture picture = null, string title = null)
        {
            // A non-empty title overrides the translated resource label. ResourceLable is never
            // set by this constructor.
            if (string.IsNullOrEmpty(title))
                Title = I18n.Translate(resourceLabel);
            else
                Title = title;

            AppModule = appModule;

            this.Picture = picture;
        }


    }

}
