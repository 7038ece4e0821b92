// Stand-in for the host's menu types (Puzzle.Predefine.Domains.Menu, Puzzle.Predefine.Interfaces.Menu,
// Puzzle.Predefine.Enum.Menu), which no registry serves here.
using System;
using Puzzle.Predefine.Domains.Menu;
using Puzzle.Predefine.Enum.Menu;

namespace Puzzle.Predefine.Enum.Menu
{
    public enum MenuGroup
    {
        Report,
    }

    public enum MenuGroupItems
    {
        FilledReport,
    }
}

namespace Puzzle.Predefine.Domains.Menu
{
    /// <summary>
    /// A menu item: the view that it opens (RegionType) and the window that shows it.
    /// </summary>
    public class MenuContext
    {
        public string WindowTitle { get; set; }
        public MenuGroup Group { get; set; }
        public MenuGroupItems WidgetType { get; set; }
        public int MenuGroupItemIndex { get; set; }
        public string ControlName { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double MinWidth { get; set; }
        public double MinHeight { get; set; }
        public Type RegionType { get; set; }
        public string RegionTypeGroup { get; set; }
    }
}

namespace Puzzle.Predefine.Interfaces.Menu
{
    public interface IMenuManager
    {
        void UpdateMenuItem(MenuGroup group, int index, MenuContext context);
    }

    public interface IMenuManagerFactory
    {
        string GetMainMenuName();

        IMenuManager FetchMenuManager(string menuName);
    }
}
