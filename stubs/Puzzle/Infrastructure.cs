// Stand-in for the host's infrastructure interfaces (Puzzle.Interfaces.Infrastructure,
// Puzzle.Predefine.Interfaces), which no registry serves here.
using System;

namespace Puzzle.Interfaces.Infrastructure
{
    public interface ICommonLogs
    {
        void Error(string message);

        void Warn(string message);
    }

    public interface ICommonLogsFactory
    {
        ICommonLogs GetInstance();
    }

    /// <summary>
    /// The host's window that holds a widget.
    /// </summary>
    public interface IMdiWindow
    {
    }
}

namespace Puzzle.Predefine.Interfaces
{
    using Puzzle.Interfaces.Infrastructure;

    /// <summary>
    /// A widget whose settings the host saves and restores, in the window that the host gives it.
    /// </summary>
    public interface IMasterWidget
    {
        string GetSettingString();

        void SetSettingString(string setting);

        void SetMdiWindow(IMdiWindow mdiWindow);
    }

    public interface IChannelObject
    {
        Guid GetChannelId();

        void SetChannelId(Guid guid);
    }
}
