// Stand-in for the host program's container: what CommonServiceLocator's ServiceLocator.Current
// returns, and the container that the host hands a module.
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Prism.Ioc;

namespace HostStubs
{
    /// <summary>
    /// Resolves the instances registered with it; an unregistered type throws.
    /// </summary>
    public class HostContainer : ServiceLocatorImplBase, IContainerProvider, IContainerRegistry
    {
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public void RegisterInstance<T>(T instance)
        {
            _instances[typeof(T)] = instance;
        }

        public T Resolve<T>()
        {
            return GetInstance<T>();
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            if (_instances.TryGetValue(serviceType, out object instance))
                return instance;

            throw new InvalidOperationException(serviceType.FullName + " is not registered");
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            if (_instances.TryGetValue(serviceType, out object instance))
                yield return instance;
        }
    }
}
