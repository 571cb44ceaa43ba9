// Stand-in for Ninject.Web.Common, which no registry here serves: the Bootstrapper that
// App_Start/NinjectWebCommon.cs starts and stops, and the HTTP modules it names, which have nothing to do here.
using System;
using System.Web;
using System.Web.Mvc;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernelInstance;

        public IKernel Kernel
        {
            get { return kernelInstance; }
        }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernelInstance = createKernelCallback();
            DependencyResolver.SetResolver(kernelInstance.TryGet, kernelInstance.GetAll);
        }

        public void ShutDown()
        {
            if (kernelInstance != null)
                kernelInstance.Dispose();
            kernelInstance = null;
        }
    }

    public class HttpModuleBase : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }

    public class OnePerRequestHttpModule : HttpModuleBase
    {
    }

    public class NinjectHttpModule : HttpModuleBase
    {
    }

    public class HttpApplicationInitializationHttpModule : HttpModuleBase
    {
    }
}
