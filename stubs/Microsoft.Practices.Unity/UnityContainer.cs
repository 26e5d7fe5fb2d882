// Stand-in for Unity 2 (Microsoft.Practices.Unity): IUnityContainer and UnityContainer, handing on to the Unity 5 container.
using System;

namespace Microsoft.Practices.Unity
{
    /// <summary>The container as the client sees it: register types and instances by name, resolve by name.</summary>
    public interface IUnityContainer : IDisposable
    {
        IUnityContainer RegisterType(Type from, Type to, string name);

        IUnityContainer RegisterInstance(Type t, string name, object instance);

        object Resolve(Type t, string name);
    }

    /// <summary>
    /// Hands every call on to a Unity 5 container. It registers itself as IUnityContainer, so
    /// constructors that take the container get this one.
    /// </summary>
    public class UnityContainer : IUnityContainer
    {
        private readonly global::Unity.IUnityContainer _inner = new global::Unity.UnityContainer();

        public UnityContainer()
        {
            _inner.RegisterInstance(typeof(IUnityContainer), null, this, new global::Unity.Lifetime.ExternallyControlledLifetimeManager());
        }

        public IUnityContainer RegisterType(Type from, Type to, string name)
        {
            _inner.RegisterType(from, to, name, null);
            return this;
        }

        public IUnityContainer RegisterInstance(Type t, string name, object instance)
        {
            _inner.RegisterInstance(t, name, instance, new global::Unity.Lifetime.ContainerControlledLifetimeManager());
            return this;
        }

        public object Resolve(Type t, string name)
        {
            return _inner.Resolve(t, name);
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }

    /// <summary>The generic forms of the container's calls.</summary>
    public static class UnityContainerExtensions
    {
        public static IUnityContainer RegisterType<T>(this IUnityContainer container, string name)
        {
            return container.RegisterType(typeof(T), typeof(T), name);
        }

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, string name) where TTo : TFrom
        {
            return container.RegisterType(typeof(TFrom), typeof(TTo), name);
        }

        public static IUnityContainer RegisterInstance<T>(this IUnityContainer container, string name, T instance)
        {
            return container.RegisterInstance(typeof(T), name, instance);
        }

        public static IUnityContainer RegisterInstance<T>(this IUnityContainer container, T instance)
        {
            return container.RegisterInstance(typeof(T), null, instance);
        }

        public static T Resolve<T>(this IUnityContainer container, string name)
        {
            return (T)container.Resolve(typeof(T), name);
        }
    }
}
