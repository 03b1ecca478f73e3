// Stand-in for the host platform's service container, behind the real CommonServiceLocator: it
// holds the services the host registers.
using System;
using System.Collections.Generic;

namespace CommonServiceLocator
{
    public class HostServiceLocator : ServiceLocatorImplBase
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void Register<T>(T service)
        {
            services[typeof(T)] = service;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return services[serviceType];
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return services.ContainsKey(serviceType) ? new[] { services[serviceType] } : new object[0];
        }
    }
}
