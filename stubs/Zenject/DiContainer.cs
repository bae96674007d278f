// Replacement for Zenject's DiContainer (old API: Bind, Instantiate, Resolve, ResolveAll): lazy singletons per concrete type, constructor and [Inject] field injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    public class DiContainer
    {
        internal readonly List<Binding> Bindings = new List<Binding>();
        internal readonly Dictionary<Type, object> Singletons = new Dictionary<Type, object>();

        public BinderGeneric<TContract> Bind<TContract>()
        {
            return new BinderGeneric<TContract>(this);
        }

        public T Resolve<T>()
        {
            return (T)Require(typeof(T), null, "");
        }

        public List<T> ResolveAll<T>()
        {
            return Bindings.Where(b => b.Contract == typeof(T) && Allows(b, null)).ToList()
                .Select(b => (T)GetInstance(b)).ToList();
        }

        public T Instantiate<T>(params object[] extraArgs)
        {
            object instance = Construct(typeof(T), extraArgs ?? new object[0]);
            InjectFields(instance);
            return (T)instance;
        }

        private static bool Allows(Binding binding, Type target)
        {
            return binding.Target == null || (target != null && binding.Target.IsAssignableFrom(target));
        }

        private bool TryResolve(Type contract, Type target, out object value)
        {
            // With several matching bindings the first one wins, whereas Zenject's single Resolve
            // throws when more than one matches.
            Binding binding = Bindings.FirstOrDefault(b => b.Contract == contract && Allows(b, target));
            value = contract == typeof(DiContainer) ? this : binding != null ? GetInstance(binding) : null;
            return contract == typeof(DiContainer) || binding != null;
        }

        private object Require(Type contract, Type target, string what)
        {
            object value;
            if (!TryResolve(contract, target, out value))
            {
                // Zenject reports this case as a ZenjectResolveException rather than an
                // InvalidOperationException.
                throw new InvalidOperationException("Zenject: no binding to resolve " + contract.FullName + what
                    + (target != null ? " while building " + target.FullName : ""));
            }
            return value;
        }

        private object GetInstance(Binding binding)
        {
            object instance;
            if (Singletons.TryGetValue(binding.Concrete, out instance))
            {
                return instance;
            }
            instance = binding.Create != null ? binding.Create() : Construct(binding.Concrete, new object[0]);
            // Cached before field injection, so objects that inject each other through fields resolve.
            Singletons[binding.Concrete] = instance;
            InjectFields(instance);
            return instance;
        }

        private object Construct(Type type, object[] extraArgs)
        {
            ConstructorInfo ctor = type.IsAbstract ? null
                : type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null)
            {
                throw new InvalidOperationException("Zenject: " + type.FullName + " has no public constructor");
            }
            ParameterInfo[] parameters = ctor.GetParameters();
            object[] args = new object[parameters.Length];
            bool[] used = new bool[extraArgs.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo p = parameters[i];
                int extra = Enumerable.Range(0, extraArgs.Length).FirstOrDefault(
                    k => !used[k] && extraArgs[k] != null && p.ParameterType.IsInstanceOfType(extraArgs[k]), -1);
                if (extra >= 0)
                {
                    used[extra] = true;
                    args[i] = extraArgs[extra];
                }
                else if (!TryResolve(p.ParameterType, type, out args[i]))
                {
                    args[i] = p.HasDefaultValue ? p.DefaultValue : Require(p.ParameterType, type, " for parameter '" + p.Name + "'");
                }
            }
            return ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private void InjectFields(object instance)
        {
            for (Type t = instance == null ? null : instance.GetType(); t != null; t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                // Only fields are filled here; Zenject also injects [Inject] properties and calls
                // [PostInject] methods.
                foreach (FieldInfo field in t.GetFields(flags).Where(f => f.IsDefined(typeof(InjectAttribute), false)))
                {
                    field.SetValue(instance, Require(field.FieldType, instance.GetType(), " for [Inject] field '" + field.Name + "'"));
                }
            }
        }
    }
}
