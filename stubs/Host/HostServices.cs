// Stand-ins for the host program's menu, log and region services, handed to the module through the
// container.
using System;
using System.Collections.Generic;
using Prism.Regions;
using Puzzle.Interfaces.Infrastructure;
using Puzzle.Predefine.Domains.Menu;
using Puzzle.Predefine.Enum.Menu;
using Puzzle.Predefine.Interfaces.Menu;

namespace HostStubs
{
    /// <summary>
    /// The host's menus, one manager a menu name.
    /// </summary>
    public class HostMenus : IMenuManagerFactory
    {
        public const string MainMenuName = "MainMenu";

        private readonly Dictionary<string, HostMenuManager> _menus = new Dictionary<string, HostMenuManager>();

        public string GetMainMenuName()
        {
            return MainMenuName;
        }

        public IMenuManager FetchMenuManager(string menuName)
        {
            if (!_menus.TryGetValue(menuName, out HostMenuManager menu))
                _menus[menuName] = menu = new HostMenuManager();
            return menu;
        }
    }

    /// <summary>
    /// Keeps each group's items by index; an item with the same index replaces the old one.
    /// </summary>
    public class HostMenuManager : IMenuManager
    {
        public Dictionary<MenuGroup, SortedDictionary<int, MenuContext>> Items { get; } = new Dictionary<MenuGroup, SortedDictionary<int, MenuContext>>();

        public void UpdateMenuItem(MenuGroup group, int index, MenuContext context)
        {
            if (!Items.TryGetValue(group, out SortedDictionary<int, MenuContext> items))
                Items[group] = items = new SortedDictionary<int, MenuContext>();
            items[index] = context;
        }
    }

    /// <summary>
    /// Writes the log lines to the standard error stream.
    /// </summary>
    public class ConsoleLogs : ICommonLogsFactory, ICommonLogs
    {
        public ICommonLogs GetInstance()
        {
            return this;
        }

        public void Error(string message)
        {
            Console.Error.WriteLine("{0:HH:mm:ss.fff} ERROR {1}", DateTime.Now, message);
        }

        public void Warn(string message)
        {
            Console.Error.WriteLine("{0:HH:mm:ss.fff} WARN {1}", DateTime.Now, message);
        }
    }

    public class HostRegionManager : IRegionManager
    {
    }
}
