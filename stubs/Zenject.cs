// Stand-in for Zenject (Extenject): a container of instance bindings, installers, and the
// SceneContext that runs the installers on its object and fills the [Inject] fields of every
// behaviour in the scene when it wakes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class InjectAttribute : Attribute { }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }

    public class DiContainer
    {
        readonly Dictionary<Type, object> bindings = new Dictionary<Type, object>();

        public ConcreteBinder<T> Bind<T>() => new ConcreteBinder<T>(this, typeof(T));

        internal void Add(Type type, object instance) { bindings[type] = instance; }

        /// <summary>An unbound type, or one bound to null, fails here, where it is injected.</summary>
        public void Inject(object target)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetCustomAttribute<InjectAttribute>() == null) continue;
                    if (!bindings.TryGetValue(f.FieldType, out var instance) || instance == null || instance is UnityEngine.Object o && o == null)
                        throw new ZenjectException($"Unable to resolve '{f.FieldType.Name}' while building object with type '{target.GetType().Name}'");
                    f.SetValue(target, instance);
                }
            }
        }
    }

    public class ConcreteBinder<T>
    {
        readonly DiContainer container;
        readonly Type type;

        internal ConcreteBinder(DiContainer container, Type type) { this.container = container; this.type = type; }

        public ScopeBinder FromInstance(T instance)
        {
            container.Add(type, instance);
            return new ScopeBinder();
        }
    }

    public class ScopeBinder
    {
        /// <summary>An instance binding is one shared instance already.</summary>
        public ScopeBinder AsSingle() => this;
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }

        public abstract void InstallBindings();
    }

    public abstract class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }

    public class SceneContext : MonoBehaviour
    {
        void Awake()
        {
            var container = new DiContainer();
            foreach (var installer in GetComponents<MonoInstaller>()) installer.Install(container);
            foreach (var behaviour in FindObjectsOfType<MonoBehaviour>()) container.Inject(behaviour);
        }
    }
}
