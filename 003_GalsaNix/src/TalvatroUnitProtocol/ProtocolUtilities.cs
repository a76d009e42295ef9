/*
 * Computes AES-CMAC tags over the byte arrays it is given, holds three salt arrays of KEY_LENGTH
 * bytes each, and registers the unit-protocol services with Ninject. GenerateOmac passes its
 * arguments through Utilities.CombineByteArrays into one buffer and MACs that buffer in a single
 * pass. It builds a fresh MAC object on each call, so concurrent callers share no MAC state. The
 * Ninject module maps each protocol interface to one implementation, and every binding is in
 * singleton scope.
 */
using GalsaNix.Utils;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Crypto.Parameters;

namespace GalsaNix.TalvatroUnitProtocol
{
    public static class ProtocolUtilities
    {
        public static readonly byte[] SALT_CHALLENGE_USER = new byte[]
        {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        public static readonly byte[] SALT_ID_ME = new byte[]
        {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        public static readonly byte[] SALT_SK_DE = new byte[]
        {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        /// <summary>
        /// 16 bytes is the AES block size, which is also the length of the CMAC tag written into
        /// the mac buffer.
        /// </summary>
        public const int KEY_LENGTH = 16;

        /// <summary>
        /// The key must be a valid AES key length of 16, 24 or 32 bytes, or Init throws. The result
        /// is always 16 bytes.
        /// </summary>
        public static byte[] GenerateOmac(byte[] key, params byte[][] args)
        {
            var combinedArgs = Utilities.CombineByteArrays(args);
            var mac = new byte[KEY_LENGTH];
            // CMac over AES yields a full 128-bit tag by default, which fills the 16-byte buffer
            // exactly.
            var cMac = new CMac(new AesEngine());
            cMac.Init(new KeyParameter(key));
            cMac.BlockUpdate(combinedArgs, 0, combinedArgs.Length);
            // DoFinal writes the tag at offset 0 and resets the MAC, and the instance is then
            // dropped.
            cMac.DoFinal(mac, 0);
            return mac;
        }
    }

    /// <summary>
    /// Loading this module into a kernel registers every binding below, and each keeps one instance
    /// per binding for the kernel's lifetime.
    /// </summary>
    public class TalvatroUnitsNinjectModule : Ninject.Modules.NinjectModule 
    {
        public override void Load()
        {
			Bind<GalsaNix.TalvatroUnitProtocol.Context.IProtocolContext>().To<GalsaNix.TalvatroUnitProtocol.Context.ProtocolContext>().InSingletonScope();

            Bind<GalsaNix.TalvatroUnitProtocol.Services.CommandExecution.ITalvatroCommandExecutor>().To<GalsaNix.TalvatroUnitProtocol.Services.CommandExecution.TalvatroCommandExecutor>().InSingletonScope();
            Bind<GalsaNix.TalvatroUnitProtocol.Services.CommandExecution.IUnitUnlocker>().To<GalsaNix.TalvatroUnitProtocol.Services.CommandExecution.UnitUnlocker>().InSingletonScope();

            Bind<GalsaNix.TalvatroUnitProtocol.Akep.Commands.ITalvatroUnitCommandFactory>().To<GalsaNix.TalvatroUnitProtocol.Akep.Services.TalvatroUnitCommandFactory>().InSingletonScope();

            // In Ninject each Bind call has its own singleton scope, so the open and lock
            // blacklist interfaces each get a separate BlackListService instance.
            Bind<GalsaNix.TalvatroUnitProtocol.Services.BlackList.IOpenCommandBlackListService>().To<GalsaNix.TalvatroUnitProtocol.Services.BlackList.BlackListService>().InSingletonScope();
            Bind<GalsaNix.TalvatroUnitProtocol.Services.BlackList.ILockCommandBlackListService>().To<GalsaNix.TalvatroUnitProtocol.Services.BlackList.BlackListService>().InSingletonScope();

            Bind<GalsaNix.TalvatroUnitProtocol.Services.CommandExecution.ICommandExecutorKeyHelper>().To<GalsaNix.TalvatroUnitProtocol.Services.CommandExecution.CommandExecutorKeyHelper>().InSingletonScope();

            Bind<GalsaNix.TalvatroUnitProtocol.Akep.Services.ITalvatroServiceFactory>().To<GalsaNix.TalvatroUnitProtocol.Akep.Services.TalvatroServiceFactory>().InSingletonScope();
            Bind<GalsaNix.TalvatroUnitProtocol.Services.CommunicationService.ICommunicationServiceFactory>().To<GalsaNix.TalvatroUnitProtocol.Services.CommunicationService.CommunicationServiceFactory>().InSingletonScope();

            // The Akep and Decep protocols sit behind distinct interfaces, so both can be injected
            // side by side.
            Bind<GalsaNix.TalvatroUnitProtocol.Services.CommandExecution.IAkepCommandExecutionProtocol>().To<GalsaNix.TalvatroUnitProtocol.Akep.AkepCommandExecutionProtocol>().InSingletonScope();
            Bind<GalsaNix.TalvatroUnitProtocol.Services.CommandExecution.IDecepCommandExecutionProtocol>().To<GalsaNix.TalvatroUnitProtocol.Decep.DecepCommandExecutionProtocol>().InSingletonScope();

            Bind<GalsaNix.TalvatroUnitProtocol.Akep.Services.ITalvatroServerToAkepCommandConverter>().To<GalsaNix.TalvatroUnitProtocol.Akep.Services.TalvatroServerToAkepCommandConverter>().InSingletonScope();
        }
    }
}
