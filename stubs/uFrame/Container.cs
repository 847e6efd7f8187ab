// Stands in for uFrame 1.x's dependency container: typed and named instances, [Inject] property injection, controllers made on demand.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace uFrame.MVVM
{
    public interface IGameContainer
    {
        void RegisterInstance(Type type, object instance, string name = null);
        object Resolve(Type type, string name = null, bool requireInstance = false);
        T Resolve<T>(string name = null, bool requireInstance = false, params object[] args);
        void Inject(object target);
        void InjectAll();
    }

    public class GameContainer : IGameContainer
    {
        private readonly List<KeyValuePair<(Type, string), object>> instances = new List<KeyValuePair<(Type, string), object>>();

        /// <summary>A later registration under the same type and name replaces the earlier one.</summary>
        public void RegisterInstance(Type type, object instance, string name = null)
        {
            instances.RemoveAll(e => e.Key == (type, name));
            instances.Add(new KeyValuePair<(Type, string), object>((type, name), instance));
        }

        public T Resolve<T>(string name = null, bool requireInstance = false, params object[] args) =>
            (T)Resolve(typeof(T), name, requireInstance);

        /// <summary>
        /// By name: the instance registered under that name and type, else the latest one under that
        /// name that fits the type. By type: the instance registered under it (with any name); a controller type with
        /// nothing registered is made, registered and injected (unless requireInstance).
        /// </summary>
        public object Resolve(Type type, string name = null, bool requireInstance = false)
        {
            var exact = instances.FindLast(e => e.Key == (type, name));
            if (exact.Value != null) return exact.Value;
            if (name != null)
                return instances.FindLast(e => e.Key.Item2 == name && type.IsInstanceOfType(e.Value)).Value;
            var named = instances.FindLast(e => e.Key.Item1 == type);
            if (named.Value != null) return named.Value;
            if (requireInstance || !typeof(Controller).IsAssignableFrom(type) || type.IsAbstract) return null;
            var controller = (Controller)Activator.CreateInstance(type);
            controller.Container = this;
            RegisterInstance(type, controller);
            Inject(controller);
            return controller;
        }

        /// <summary>Sets each [Inject] property that resolves; one that does not keeps its value.</summary>
        public void Inject(object target)
        {
            if (target == null) return;
            (target as Controller)?.MarkInjected();
            foreach (var property in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var inject = property.GetCustomAttribute<InjectAttribute>(true);
                if (inject == null || !property.CanWrite) continue;
                var value = Resolve(property.PropertyType, inject.Name);
                if (value != null) property.SetValue(target, value);
            }
        }

        public void InjectAll()
        {
            foreach (var instance in instances.Select(e => e.Value).Distinct().ToList()) Inject(instance);
        }
    }

    public static class ContainerExtensions
    {
        public static void RegisterInstance<T>(this IGameContainer container, T instance, string name = null) =>
            container.RegisterInstance(typeof(T), instance, name);

        public static void RegisterViewModel<T>(this IGameContainer container, T viewModel, string name) where T : ViewModel =>
            container.RegisterInstance(typeof(T), viewModel, name);

        public static void RegisterController<T>(this IGameContainer container, T controller) where T : Controller =>
            container.RegisterInstance(typeof(T), controller);
    }
}
