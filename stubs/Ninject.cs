// Stand-in for Ninject, which no registry here serves: only the members that
// App_Start/NinjectWebCommon.cs calls, plus what Bootstrapper needs to resolve with it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        BindingBuilder<T> Bind<T>();
        object TryGet(Type service);
        IEnumerable<object> GetAll(Type service);
    }

    public class BindingBuilder<T>
    {
        private readonly Dictionary<Type, Func<IKernel, object>> bindings;

        internal BindingBuilder(Dictionary<Type, Func<IKernel, object>> bindings)
        {
            this.bindings = bindings;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            bindings[typeof(T)] = kernel => ((StandardKernel)kernel).Create(typeof(TImplementation));
        }

        public void ToMethod(Func<IKernel, T> method)
        {
            bindings[typeof(T)] = kernel => method(kernel);
        }
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, Func<IKernel, object>> bindings = new Dictionary<Type, Func<IKernel, object>>();

        public BindingBuilder<T> Bind<T>()
        {
            return new BindingBuilder<T>(bindings);
        }

        // A bound type comes from its binding; an unbound concrete class (a controller) is made
        // with the constructor whose parameters can all be had; anything else gives null.
        public object TryGet(Type service)
        {
            Func<IKernel, object> binding;
            if (bindings.TryGetValue(service, out binding))
                return binding(this);
            return Create(service);
        }

        public IEnumerable<object> GetAll(Type service)
        {
            Func<IKernel, object> binding;
            return bindings.TryGetValue(service, out binding) ? new[] { binding(this) } : new object[0];
        }

        internal object Create(Type type)
        {
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters || type.IsPrimitive || type == typeof(string))
                return null;
            foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var arguments = constructor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray();
                if (arguments.All(a => a != null))
                    return constructor.Invoke(arguments);
            }
            return null;
        }

        public void Dispose()
        {
            bindings.Clear();
        }
    }
}
