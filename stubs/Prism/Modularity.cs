// Stand-in for Prism's module and container interfaces (Prism.Modularity, Prism.Ioc, Prism.Regions),
// which no registry serves here: a host program loads a module through them.
namespace Prism.Ioc
{
    /// <summary>
    /// Gives the module the services that the host registered.
    /// </summary>
    public interface IContainerProvider
    {
        T Resolve<T>();
    }

    /// <summary>
    /// Where a module registers its own types; this module registers none.
    /// </summary>
    public interface IContainerRegistry
    {
    }
}

namespace Prism.Regions
{
    /// <summary>
    /// The host's region manager; the module only resolves it.
    /// </summary>
    public interface IRegionManager
    {
    }
}

namespace Prism.Modularity
{
    using Prism.Ioc;

    /// <summary>
    /// A plug-in that the host loads: RegisterTypes first, then OnInitialized.
    /// </summary>
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }
}
