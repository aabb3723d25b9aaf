// Stand-in for Nancy 1.x's bootstrapper and container (not the real library): it finds the program's
// NancyModule classes and builds each with the instances registered in the container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Nancy.TinyIoc;

namespace Nancy.TinyIoc
{
    public class TinyIoCContainer
    {
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public void Register<T>(T instance)
        {
            _instances[typeof(T)] = instance;
        }

        // The constructor whose parameters the container can all supply, most parameters first.
        internal object Resolve(Type type)
        {
            // Parameters are filled only from registered instances, and First throws
            // InvalidOperationException when no constructor fits; the real TinyIoC also builds
            // unregistered concrete types itself.
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .First(c => c.GetParameters().All(p => _instances.ContainsKey(p.ParameterType)));
            return constructor.Invoke(constructor.GetParameters().Select(p => _instances[p.ParameterType]).ToArray());
        }
    }
}

namespace Nancy.Bootstrapper
{
    public interface INancyBootstrapper
    {
        void Initialise();

        IEnumerable<NancyModule> GetModules();
    }
}

namespace Nancy
{
    public class DefaultNancyBootstrapper : Bootstrapper.INancyBootstrapper
    {
        private readonly TinyIoCContainer _container = new TinyIoCContainer();
        private List<Type> _moduleTypes;

        protected virtual void ConfigureApplicationContainer(TinyIoCContainer container)
        {
        }

        public void Initialise()
        {
            ConfigureApplicationContainer(_container);
            _moduleTypes = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(n => n.Name == typeof(NancyModule).Assembly.GetName().Name))
                .SelectMany(LoadableTypes)
                .Where(t => t.IsSubclassOf(typeof(NancyModule)) && !t.IsAbstract)
                .ToList();
        }

        public IEnumerable<NancyModule> GetModules()
        {
            return _moduleTypes.Select(t => (NancyModule)_container.Resolve(t));
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
