/*
 * Builds a new Ninject kernel from TalvatroNinjectModule on each call and resolves
 * ITalvatroService from it, so singletons are shared only within one call.
 */
using Ninject;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    public static class Talvatro
    {
        public static ITalvatroService CreateService()
        {
            var kernel = new StandardKernel(new TalvatroNinjectModule());
            var service = kernel.Get<ITalvatroService>();
            return service;
        }
    }
}
