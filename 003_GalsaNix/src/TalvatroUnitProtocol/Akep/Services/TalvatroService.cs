/*
 * Drives one session with a unit over an injected communication service, using a shared context.
 * StartDeviceCommunication resets the context and authenticates: hello request in, hello response
 * out, an auth request in (up to three tries) and an auth response out. Each ExecuteCommandAsync
 * then exchanges a command request and response followed by a status request and response.
 * StopDeviceCommunication exchanges the done pair. After the auth request sets the nonce, every
 * later read or send first increments it, so the calls must happen in this order. For example, an
 * auth nonce of 10 gives 11 on the auth response, 13 on the command response and 15 on the status
 * response.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.Akep.Messages;
using GalsaNix.TalvatroUnitProtocol.Context;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    internal class TalvatroService : ITalvatroService
    {
        #region Private Fields

        private readonly IProtocolContext AkepContext;
        private readonly IAkepMessagesFactory AkepMessagesFactory;
        private readonly IAkepRequestVerificationService VerificationService;
        /// <summary>
        /// Must be set through CommunicationService before any exchange; reading it while null
        /// throws.
        /// </summary>
        private ICommunicationService communicationService;

        #endregion

        #region Constructor

        public TalvatroService(
            IProtocolContext akepContext,
            IAkepRequestVerificationService verificationService,
            IAkepMessagesFactory akepMessagesFactory)
        {
            AkepContext = akepContext;
            VerificationService = verificationService;
            AkepMessagesFactory = akepMessagesFactory;
        }

        #endregion

        #region Public Methods

        public ITalvatroUnitCommandFactory TalvatroUnitCommandFactory
        {
            get { return AkepContext.TalvatroUnitCommandFactory; }
            // Stored in the context, where the message factory passes it to status requests.
            set { AkepContext.TalvatroUnitCommandFactory = value; }
        }

        public ICommunicationService CommunicationService
        {
            get
            {
                if (communicationService == null)
                {
                    throw new Exception("CommunicationService should be set before communicating with units");
                }
                return communicationService;
            }
            set { communicationService = value; }
        }

        public async Task StartDeviceCommunication(
            CancellationToken cancellationToken,
            byte[] localMacAddress, byte[] authenticationKey, byte[] keyDeriveKey)
        {
            InitAkepContext(localMacAddress, authenticationKey, keyDeriveKey);
            // Authentication needs the keys and the reset context from the line above.
            await AuthenticateAsync(cancellationToken).ConfigureAwait(false);
        }

        public async Task<ITalvatroUnitCommand> ExecuteCommandAsync(
            CancellationToken cancellationToken,
            ITalvatroUnitCommand command,
            bool isLastCommand = true)
        {
            // A command request must arrive before the command is sent back in the command
            // response.
            await ReadCommandRequestAsync(cancellationToken).ConfigureAwait(false);
            await SendCommandResponse(cancellationToken, command).ConfigureAwait(false);

            try
            {
                var statusRequest = await ReadStatusRequestAsync(cancellationToken).ConfigureAwait(false);
                await SendStatusResponse(cancellationToken, isLastCommand).ConfigureAwait(false);

                // The returned command is the one parsed from the unit's status request, not the
                // command that was passed in.
                return statusRequest.TalvatroUnitCommand;
            }
            catch (EpUnknownCommandException)
            {
                // If parsing the status request raises EpUnknownCommandException, the status
                // response is still sent before rethrowing. The nonce was already advanced for the
                // failed read, so the response keeps the expected nonce sequence.
                await
                    SendStatusResponse(cancellationToken, isLastCommand).ConfigureAwait(false);
                throw;
            }
        }

        public async Task StopDeviceCommunication(CancellationToken cancellationToken)
        {
            await ReadDoneRequestAsync(cancellationToken).ConfigureAwait(false);
            await SendDoneResponse(cancellationToken).ConfigureAwait(false);
        }

        #endregion

        #region Private Methods

        private async Task<byte[]> ReadAkepRequestAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Any failure, including cancellation inside the receive, is rethrown as
                // EpIOException.
                return await CommunicationService.ReceiveDataAsync(cancellationToken);
            }
            catch (Exception e)
            {
                throw new EpIOException("Failed to read data", e);
            }
        }

        private async Task WriteAkepRequestAsync(AkepResponseMessage response, CancellationToken cancellationToken)
        {
            try
            {
                // Data serializes the response at this point; for the auth response, that is where
                // the length is computed.
                await CommunicationService.SendDataAsync(response.Data, cancellationToken);
            }
            catch (Exception e)
            {
                throw new EpIOException("Failed to write data", e);
            }
        }

        private async Task<T> ReadAkepRequestMessageAsync<T>(CancellationToken cancellationToken)
            where T : AkepRequestMessage
        {
            var responseData = await ReadAkepRequestAsync(cancellationToken).ConfigureAwait(false);
            // The factory parses the bytes and throws if they hold a different request type than
            // T. The verifier then runs before the caller sees the request.
            var request = AkepMessagesFactory.CreateAkepRequestMessage<T>(new MemoryStream(responseData));
            VerificationService.Verify(request);
            return request;
        }

        private void InitAkepContext(byte[] localMacAddress, byte[] authenticationKey, byte[] keyDeriveKey)
        {
            // Reset runs first, so values from an earlier session are cleared before the new keys
            // are stored.
            AkepContext.Reset();
            AkepContext.LocalMac = localMacAddress;
            AkepContext.AuthKey = authenticationKey;
            AkepContext.DeriveKey = keyDeriveKey;
        }

        private async Task AuthenticateAsync(CancellationToken cancellationToken)
        {
            await ReadHelloRequestAsync(cancellationToken).ConfigureAwait(false);

            var retryCount = 0;
            // Each pass sends a fresh hello response, which overwrites the context's client id and
            // random, and then waits for an auth request.
            while (true)
            {
                await SendHelloResponseAsync(cancellationToken).ConfigureAwait(false);
                try
                {
                    await ReadAuthRequestAsync(cancellationToken).ConfigureAwait(false);
                    break;
                }
                catch (Exception)
                {
                    // Any exception counts as a failed try: an I/O error, a wrong message type, a
                    // failed verification or a cancellation. Tries 1 and 2 loop again, and try 3
                    // throws, so at most three hello responses go out.
                    retryCount++;
                    if (retryCount >= 3)
                    {
                        throw new EpLogicException("Did not receive authRequest");
                    }
                }
            }

            await SendAuthResponseAsync(cancellationToken).ConfigureAwait(false);
        }

        private async Task ReadHelloRequestAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var helloRequest = await
                ReadAkepRequestMessageAsync<AkepHelloRequest>(cancellationToken).ConfigureAwait(false);

            // These values are echoed in the auth request and checked by the verifier.
            AkepContext.ServerID = helloRequest.ServerId;
            AkepContext.ServerRandom = helloRequest.ServerRandom;
            // Session key = OMAC(DeriveKey, ServerRandom, SALT_SK_DE). It must be set here, before
            // the auth request is created and decrypted with it.
            AkepContext.SessionKey = ProtocolUtilities
                .GenerateOmac(AkepContext.DeriveKey, AkepContext.ServerRandom,
                    ProtocolUtilities.SALT_SK_DE);
        }

        private async Task ReadAuthRequestAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var authRequest = await
                ReadAkepRequestMessageAsync<AkepAuthRequest>(cancellationToken).ConfigureAwait(false);

            // The nonce is stored only after the request passed verification. All later increments
            // start from it.
            AkepContext.Nonce = authRequest.Nonce;
        }

        private async Task<AkepStatusRequest> ReadStatusRequestAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // The nonce is incremented before reading, as for every message after authentication.
            AkepContext.Nonce++;

            return await
                ReadAkepRequestMessageAsync<AkepStatusRequest>(cancellationToken).ConfigureAwait(false);
        }

        private async Task ReadCommandRequestAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            AkepContext.Nonce++;

            await
                ReadAkepRequestMessageAsync<AkepCommandRequest>(cancellationToken).ConfigureAwait(false);
        }

        private async Task ReadDoneRequestAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            AkepContext.Nonce++;

            await
                ReadAkepRequestMessageAsync<AkepDoneRequest>(cancellationToken).ConfigureAwait(false);
        }

        private async Task SendHelloResponseAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var helloResponse = AkepMessagesFactory.CreateAkepResponseMessage<AkepHelloResponse>();
            await WriteAkepRequestAsync(helloResponse, cancellationToken).ConfigureAwait(false);
        }

        private async Task SendAuthResponseAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // The auth response is the first message after the auth request, so it carries that
            // request's nonce + 1.
            AkepContext.Nonce++;

            var authResponse = AkepMessagesFactory.CreateAkepResponseMessage<AkepAuthResponse>();
            await WriteAkepRequestAsync(authResponse, cancellationToken).ConfigureAwait(false);
        }

        private async Task SendStatusResponse(CancellationToken cancellationToken, bool isLastCommand)
        {
            cancellationToken.ThrowIfCancellationRequested();
            AkepContext.Nonce++;

            var response = AkepMessagesFactory.CreateAkepResponseMessage<AkepStatusResponse>();
            // Tells the unit whether another command follows.
            response.IsLastCommand = isLastCommand;
            await WriteAkepRequestAsync(response, cancellationToken).ConfigureAwait(false);
        }

        private async Task SendCommandResponse(CancellationToken cancellationToken, ITalvatroUnitCommand command)
        {
            cancellationToken.ThrowIfCancellationRequested();
            AkepContext.Nonce++;

            var response = AkepMessagesFactory.CreateAkepResponseMessage<AkepCommandResponse>();
            // The command to carry is attached after the factory has set the nonce and session
            // key.
            response.Command = command;
            await WriteAkepRequestAsync(response, cancellationToken).ConfigureAwait(false);
        }

        private async Task SendDoneResponse(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            AkepContext.Nonce++;

            var response = AkepMessagesFactory.CreateAkepResponseMessage<AkepDoneResponse>();
            await WriteAkepRequestAsync(response, cancellationToken).ConfigureAwait(false);
        }

        #endregion
    }
}
