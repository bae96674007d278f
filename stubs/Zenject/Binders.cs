// Replacement for Zenject's binders (old API: Bind<T>().ToSingle, ToSingleInstance, ToSingleMonoBehaviour, ToSingleGameObject, WhenInjectedInto).
using System;
using UnityEngine;

namespace Zenject
{
    public class Binding
    {
        internal Type Contract, Concrete, Target;   // Target: WhenInjectedInto type, null for no condition
        internal Func<object> Create;               // null: build Concrete through its constructor

        public void WhenInjectedInto<T>()
        {
            Target = typeof(T);
        }
    }

    public class BinderGeneric<TContract>
    {
        private readonly DiContainer container;

        internal BinderGeneric(DiContainer container)
        {
            this.container = container;
        }

        public Binding ToSingle()
        {
            return ToSingle<TContract>();
        }

        public Binding ToSingle<TConcrete>() where TConcrete : TContract
        {
            return Add(typeof(TConcrete), null);
        }

        // The instance becomes the singleton of its concrete type, for every contract bound to it.
        public Binding ToSingleInstance<TConcrete>(TConcrete instance) where TConcrete : TContract
        {
            container.Singletons[typeof(TConcrete)] = instance;
            return Add(typeof(TConcrete), null);
        }

        public Binding ToSingleMonoBehaviour<TConcrete>(GameObject gameObject) where TConcrete : TContract
        {
            Type type = typeof(TConcrete);
            return Add(type, () => gameObject.GetComponent(type) ?? gameObject.AddComponent(type));
        }

        public Binding ToSingleGameObject()
        {
            Type type = typeof(TContract);
            return Add(type, () => new GameObject(type.Name).AddComponent(type));
        }

        private Binding Add(Type concrete, Func<object> create)
        {
            Binding binding = new Binding { Contract = typeof(TContract), Concrete = concrete, Create = create };
            container.Bindings.Add(binding);
            return binding;
        }
    }
}
