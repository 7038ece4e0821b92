using System;
using System.Linq;
using System.Windows;
using CommonServiceLocator;
using FilledReportModule;
using HostStubs;
using Prism.Regions;
using Puzzle.Interfaces.Infrastructure;
using Puzzle.Predefine.Domains.Menu;
using Puzzle.Predefine.Enum.Menu;
using Puzzle.Predefine.Interfaces.Menu;
using Puzzle.Predefine.Interfaces.Services.Order;

namespace FilledReportExample
{
    /// <summary>
    /// Does the host's part and no more: gives the resources that the module looks up, registers the
    /// stand-in services, loads the module and shows the view of the menu item that it adds. The fills
    /// file is the first argument.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application application = new Application();
            application.Resources.MergedDictionaries.Add((ResourceDictionary)Application.LoadComponent(
                new Uri("/FilledReportExample;component/HostResources.xaml", UriKind.Relative)));

            HostContainer container = new HostContainer();
            ServiceLocator.SetLocatorProvider(() => container);
            HostMenus menus = new HostMenus();
            container.RegisterInstance<IMenuManagerFactory>(menus);
            container.RegisterInstance<IRegionManager>(new HostRegionManager());
            container.RegisterInstance<ICommonLogsFactory>(new ConsoleLogs());
            container.RegisterInstance<IOrderServiceFactory>(new FileOrderService(args[0]));

            FilledReportModuleClass module = new FilledReportModuleClass();
            module.RegisterTypes(container);
            module.OnInitialized(container);

            HostMenuManager mainMenu = (HostMenuManager)menus.FetchMenuManager(menus.GetMainMenuName());
            MenuContext item = mainMenu.Items[MenuGroup.Report].Values.First();
            Window window = new Window
            {
                Title = item.WindowTitle,
                Width = item.Width,
                Height = item.Height,
                MinWidth = item.MinWidth,
                MinHeight = item.MinHeight,
            };
            application.MainWindow = window;
            window.Content = Activator.CreateInstance(item.RegionType);
            application.Run(window);
        }
    }
}
