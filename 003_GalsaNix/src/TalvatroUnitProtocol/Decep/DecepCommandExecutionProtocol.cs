/*
 * Runs the Decep unit protocol directly over the communication service and keeps all session state
 * in the protocol context. SayHello resets the context, exchanges plaintext hello and auth
 * messages and checks the server's OMAC on the hello reply. It then derives an AES session key
 * from the server random and confirms the protocol version under encryption. Later requests and
 * replies are encrypted with that key, and the context's nonce is stepped around each exchange.
 * All writes and reads go through two helpers that wrap transport failures in EpIOException and
 * reject replies of the wrong type.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.Akep.Services;
using GalsaNix.TalvatroUnitProtocol.Context;
using GalsaNix.TalvatroUnitProtocol.Decep.Messages;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services.DeviceInfo;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Utils;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace GalsaNix.TalvatroUnitProtocol.Decep
{
    internal class DecepCommandExecutionProtocol: IDecepCommandExecutionProtocol
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly ITalvatroServerDateTimeHelper TalvatroServerDateTimeHelper;
        private readonly IProtocolContext ProtocolContext;
        private ICommunicationService CommunicationService;

        public DecepCommandExecutionProtocol(IDeviceInfoProvider deviceInfoProvider, ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper, IProtocolContext protocolContext)
        {
            _deviceInfoProvider = deviceInfoProvider;
            ProtocolContext = protocolContext;
            TalvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
        }

        public void InitWith(ICommunicationService communicationService)
        {
            CommunicationService = communicationService;
        }

        public async Task SayHello(UnitKey unitKey, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // InitContext must come first. It zeroes the nonce and fills in the keys, the client
            // id and a fresh client random, all of which the hello exchange uses.
            InitContext(unitKey);

            await ExchangeHelloMessagesAsync(cancellationToken);

            await ExchangeAuthMessagesAsync(cancellationToken);

            // The session key can be derived only after the hello reply has stored ServerRandom.
            // It must exist before the version step, which is the first exchange encrypted with
            // it.
            ProtocolContext.SessionKey = CalculateSessionKey(ProtocolContext.DeriveKey, ProtocolContext.ServerRandom);

            await ExchangeVersionMessagesAsync(cancellationToken);
        }

        public async Task SayGoodbye(CancellationToken cancellationToken)
        {
			cancellationToken.ThrowIfCancellationRequested();

			// After a version step with no open command in between, the nonce is 2. The done
			// request therefore carries 3, and the context holds 4 while the reply is read. An
			// open command in between moves both values up by one.
			ProtocolContext.Nonce++;

			await WriteRequestAsync(new DecepDoneRequest(ProtocolContext.Nonce, ProtocolContext.SessionKey), cancellationToken).ConfigureAwait(false);
			ProtocolContext.Nonce++;
            var doneResponse = await ReadResponseAsync<DecepDoneResponse>(cancellationToken).ConfigureAwait(false);

            // The done reply must decrypt to an empty payload, like the one the done request
            // encrypts. Any bytes at all count as failure.
            if (doneResponse.Data.Any())
            {
                throw new EpCommandExecutionUnsuccessfull("Failed to pass done step");
            }
        }

        public async Task<ITalvatroUnitCommand> ExecuteCommandAsync(TalvatroServerCommand command, bool isLast, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Only OpenDoor is handled, and every other command type throws
            // NotImplementedException. The returned DecepOpenUnitCommand is created with no values
            // taken from the reply.
            if (command.CommandType == TalvatroServerCommandType.OpenDoor)
            {
                await ExchangeOpenCommandMessagesAsync(command, cancellationToken);

                return new DecepOpenUnitCommand();
            }

            throw new NotImplementedException();
        }

        private async Task ExchangeHelloMessagesAsync(CancellationToken cancellationToken)
        {
            await WriteRequestAsync(new DecepHelloRequest(ProtocolContext.ClientID, ProtocolContext.ClientRandom), cancellationToken).ConfigureAwait(false);

            var helloResponse = await ReadResponseAsync<DecepHelloResponse>(cancellationToken).ConfigureAwait(false);

            ProtocolContext.ServerID = helloResponse.ServerId;
            ProtocolContext.ServerRandom = helloResponse.ServerRandom;

            // The expected OMAC covers the reply's type and length plus this client's id and
            // random as stored in the context. A reply built over other client values therefore
            // fails the comparison.
            var generatedOmac = ProtocolUtilities.GenerateOmac(ProtocolContext.AuthKey, ((short)helloResponse.RequestType).GetBytes(), helloResponse.Length.GetBytes(),
                ProtocolContext.ClientID, ProtocolContext.ClientRandom, ProtocolContext.ServerID, ProtocolContext.ServerRandom);

            if (!generatedOmac.SequenceEqual(helloResponse.Omac))
            {
                throw new EpCommandExecutionUnsuccessfull("Failed to pass hello step");
            }
        }

        private async Task ExchangeAuthMessagesAsync(CancellationToken cancellationToken)
        {
            // The auth request carries the server's random and is OMAC-signed with the auth key.
            // The reply is read so that ReadResponseAsync checks its type.
            await WriteRequestAsync(new DecepAuthRequest(ProtocolContext.ClientID, ProtocolContext.ServerRandom, ProtocolContext.AuthKey), cancellationToken).ConfigureAwait(false);

			await ReadResponseAsync<DecepAuthResponse>(cancellationToken).ConfigureAwait(false);
        }

        private async Task ExchangeVersionMessagesAsync(CancellationToken cancellationToken)
        {
            // Version 1 is both sent and required back. Starting from nonce 0 after InitContext,
            // the request goes out with 1 and the reply must carry 2.
            int version = 1;

			ProtocolContext.Nonce++;
			await WriteRequestAsync(new DecepVersionRequest(version, ProtocolContext.SessionKey, ProtocolContext.Nonce), cancellationToken).ConfigureAwait(false);
			ProtocolContext.Nonce++;
            var versionResponse = await ReadResponseAsync<DecepVersionResponse>(cancellationToken).ConfigureAwait(false);

			if (ProtocolContext.Nonce != versionResponse.Nonce ||  versionResponse.Version != version)
			{
				throw new EpCommandExecutionUnsuccessfull("Failed to pass version step");
			}
        }

        private async Task ExchangeOpenCommandMessagesAsync(TalvatroServerCommand command, CancellationToken cancellationToken)
        {
            // The request goes out with the nonce the previous exchange left, which is 2 after the
            // version step. The context then moves to 3 before the reply is read.
            await WriteRequestAsync(new DecepOpenCommandRequest(ProtocolContext.Nonce, ProtocolContext.SessionKey, command.OpenTime, command.BeforeDoorOpenDelay,
                command.EncryptValidPeriod, TalvatroServerDateTimeHelper.ServerTimeUtc), cancellationToken).ConfigureAwait(false);

			ProtocolContext.Nonce++;
			var openCommandResponse = await ReadResponseAsync<DecepOpenCommandResponse>(cancellationToken).ConfigureAwait(false);

			// A reply is treated as a refusal only when Delay and OpenTime are both zero. The
			// exception message is just the command type name.
			if (openCommandResponse.Delay == 0 && openCommandResponse.OpenTime == 0)
			{
				throw new EpCommandExecutionUnsuccessfull(command.CommandType.ToString());
			}
        }

        private async Task WriteRequestAsync(DecepRequest request, CancellationToken cancellationToken)
        {
            try
            {
                // Every exception from SendDataAsync, cancellation included, is rewrapped as
                // EpIOException, so callers see one error type for transport failures.
                await CommunicationService.SendDataAsync(request.Data, cancellationToken);
            }
            catch (Exception ex)
            {
                throw new EpIOException("Failed to write data", ex);
            }
        }

        private async Task<T> ReadResponseAsync<T>(CancellationToken cancellationToken) where T : DecepResponse
        {
            byte[] data;

            try
            {
                data = await CommunicationService.ReceiveDataAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                throw new EpIOException("Failed to read data", ex);
            }

            using (var input = new StreamHelper(new System.IO.MemoryStream(data ?? new byte[0])))
            {
                DecepResponse response = null;
                // The 2-byte message type is consumed here, so each reply's Read starts at the
                // length field.
                DecepMessageType messageType = (DecepMessageType) input.ReadShort();
                switch (messageType)
                {
                    case DecepMessageType.HelloResponse: response = new DecepHelloResponse(); break;
					case DecepMessageType.AuthResponse: response = new DecepAuthResponse(); break;
                    // Encrypted reply types get the session key current at read time, which is why
                    // SessionKey must be set before the version exchange.
                    case DecepMessageType.VersionResponse: response = new DecepVersionResponse(ProtocolContext.SessionKey); break;
                    case DecepMessageType.OpenCommandResponse: response = new DecepOpenCommandResponse(ProtocolContext.SessionKey); break;
                    case DecepMessageType.DoneResponse: response = new DecepDoneResponse(ProtocolContext.SessionKey); break;
                }

                // An unknown type leaves response null, which also fails this test. The message
                // then shows the raw type value instead of a class name.
                if (!(response is T))
                {
                    throw new EpLogicException(string.Format("{0} received while {1} expected", (object)response?.GetType() ?? messageType, typeof (T)));
                }

                response.Read(input);
                return response as T;
            }
        }

        private void InitContext(UnitKey key)
        {
            // Resetting the nonce to 0 makes each SayHello start a fresh count, and the version
            // check relies on that count.
            ProtocolContext.Nonce = 0;
            ProtocolContext.AuthKey = key.AuthenticationKey;
            ProtocolContext.DeriveKey = key.KeyDeriveKey;
            ProtocolContext.ClientID = _deviceInfoProvider.BluetoothAddress.ToByteArray();
            ProtocolContext.ClientRandom = Utilities.CreateRandomBytes(16);
        }

        private static byte[] CalculateSessionKey(byte[] deriveKey, byte[] serverRandom)
        {
            // AES encrypts the 16-byte server random as a single block under the derive key, which
            // must be 16, 24 or 32 bytes for AesEngine. The resulting 16-byte block becomes the
            // session key.
            byte[] sessionKey = new byte[16];

            var aes = new AesEngine();
            aes.Init(true, new KeyParameter(deriveKey));
            aes.ProcessBlock(serverRandom, 0, sessionKey, 0);

            return sessionKey;
        }
    }
}
