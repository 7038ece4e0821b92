/*
 * Registers the filled-report view as an entry in the application's main menu when the module
 * starts. OnInitialized resolves the menu manager factory and fetches the main menu's manager. It
 * then writes a Report-group item at index 10009 that names FilledReportView as its region type,
 * with default and minimum window sizes. RegisterTypes adds nothing to the container.
 */
using I4Framework;
using Puzzle.Predefine.Domains.Menu;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using System;
using System.Reflection;
using Puzzle.Predefine.Interfaces.Menu;
using Puzzle.Predefine.Enum.Menu;
using I4Framework.Define;
using FilledReportModule.Views;

using CommonServiceLocator;


namespace FilledReportModule
{
    public class FilledReportModuleClass : IModule
    {
        private static readonly Guid guid = Guid.NewGuid();
        public void OnInitialized(IContainerProvider containerProvider)
        {
            ViewAttribute viewAttribute = (ViewAttribute)Attribute.GetCustomAttribute(typeof(FilledReportView), typeof(ViewAttribute));
            IRegionManager regionManager = containerProvider.Resolve<IRegionManager>();
            IMenuManagerFactory menuManagerFactory = containerProvider.Resolve<IMenuManagerFactory>();
            IMenuManager menuManager = menuManagerFactory.FetchMenuManager(menuManagerFactory.GetMainMenuName());
            // Index 10009 appears both as the key and as MenuGroupItemIndex inside the context, so
            // the two must be changed together.
            menuManager.UpdateMenuItem(MenuGroup.Report, 10009, new MenuContext
            {
                WindowTitle = "FilledReportView",
                Group = MenuGroup.Report,
                WidgetType = MenuGroupItems.FilledReport,
                MenuGroupItemIndex = 10009,
                ControlName = "FilledReportView",
                Width = 800,
                Height = 400,
                MinWidth = 300,
                MinHeight = 200,
                RegionType = typeof(FilledReportView),
                RegionTypeGroup = "ReportGroup"
            });
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }
    }
}
