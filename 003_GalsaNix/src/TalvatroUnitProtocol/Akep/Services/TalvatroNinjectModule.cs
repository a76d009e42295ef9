/*
 * Registers the Akep service graph with Ninject. Every binding is singleton-scoped, so everything
 * resolved from one kernel shares one ProtocolContext, verification service, message factory and
 * TalvatroService.
 */
using GalsaNix.TalvatroUnitProtocol.Context;
using Ninject.Modules;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    public class TalvatroNinjectModule : NinjectModule
    {
        #region Overrides

        public override void Load()
        {
            Bind<IProtocolContext>().To<ProtocolContext>().InSingletonScope();            
            Bind<IAkepRequestVerificationService>().To<AkepRequestVerificationService>().InSingletonScope();
            Bind<IAkepMessagesFactory>().To<AkepMessagesFactory>().InSingletonScope();
            Bind<ITalvatroService>().To<TalvatroService>().InSingletonScope();            
        }

        #endregion
    }
}
