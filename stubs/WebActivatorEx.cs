// Stand-in for WebActivatorEx, which no registry here serves: the two attributes that
// App_Start/NinjectWebCommon.cs carries, and the activation that calls the methods they name.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;

[assembly: PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    public abstract class MethodAttribute : Attribute
    {
        protected MethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; private set; }
        public string MethodName { get; private set; }

        public void InvokeMethod()
        {
            Type.GetMethod(MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : MethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : MethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    // ASP.NET calls Run before Application_Start; it runs the start methods named in the
    // assemblies of bin that reference this one, and the shutdown methods when the application unloads.
    public static class ActivationManager
    {
        public static void Run()
        {
            string self = typeof(ActivationManager).Assembly.GetName().Name;
            var assemblies = Directory.GetFiles(HttpRuntime.BinDirectory, "*.dll")
                .Select(file => Assembly.Load(AssemblyName.GetAssemblyName(file)))
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == self))
                .ToList();
            foreach (var assembly in assemblies)
                foreach (PreApplicationStartMethodAttribute start in assembly.GetCustomAttributes(typeof(PreApplicationStartMethodAttribute), false))
                    start.InvokeMethod();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) =>
            {
                foreach (var assembly in assemblies)
                    foreach (ApplicationShutdownMethodAttribute stop in assembly.GetCustomAttributes(typeof(ApplicationShutdownMethodAttribute), false))
                        stop.InvokeMethod();
            };
        }
    }
}
