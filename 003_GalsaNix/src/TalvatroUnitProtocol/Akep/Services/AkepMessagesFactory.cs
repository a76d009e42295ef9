/*
 * Builds protocol messages from the shared context. For incoming bytes, it reads a 2-byte type,
 * picks the matching request class, rejects it unless it is the caller's expected T, hands it the
 * context's session key and lets it parse the rest of the stream. Responses are chosen by exact
 * type and filled with the context's current nonce and session key. The hello response is the
 * exception: it takes the MAC and auth key and writes its client id and random back into the
 * context. The context therefore has to be filled before each call, in protocol order.
 */
using System.IO;
using GalsaNix.TalvatroUnitProtocol.Akep.Messages;
using GalsaNix.TalvatroUnitProtocol.Context;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    internal class AkepMessagesFactory : IAkepMessagesFactory
    {
        #region Private Fields

        /// <summary>
        /// Shared with the service and the verifier. This class reads keys and the nonce from it,
        /// and writes it when creating a hello response.
        /// </summary>
        private readonly IProtocolContext AkepContext;

        #endregion

        #region Constructor

        public AkepMessagesFactory(IProtocolContext akepContext)
        {
            AkepContext = akepContext;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates akep request message parsed from the stream
        /// </summary>
        /// <typeparam name="T">Specific request message class inherited from AkepRequestMessage</typeparam>
        /// <param name="stream">Stream with the akep request within</param>
        /// <returns>
        /// Instance of AkepRequestMessage inherited class specified in T
        /// </returns>
        /// <exception cref="EpLogicException">If received request type doesn't inherit
        /// from the specified one by T</exception>
        public T CreateAkepRequestMessage<T>(Stream stream) where T : AkepRequestMessage
        {
            using (var streamHelper = new StreamHelper(stream))
            {
                AkepRequestMessage requestMessage = null;
                // The two type bytes are consumed here, so each message's Read continues from the
                // byte after the type.
                var type = (AkepRequestType) streamHelper.ReadShort();

                // A type with no case leaves requestMessage null, and the check below then rejects
                // it.
                switch (type)
                {
                    case AkepRequestType.HelloRequest:
                        requestMessage = new AkepHelloRequest();
                        break;
                    case AkepRequestType.AuthRequest:
                        requestMessage = new AkepAuthRequest();
                        break;
                    case AkepRequestType.CommandRequest:
                        requestMessage = new AkepCommandRequest();
                        break;
                    case AkepRequestType.StatusRequest:
                        // Only the status request is constructed with the context's unit command
                        // factory.
                        requestMessage = new AkepStatusRequest(AkepContext.TalvatroUnitCommandFactory);
                        break;
                    case AkepRequestType.DoneRequest:
                        requestMessage = new AkepDoneRequest();
                        break;
                }

                // `is T` is false for null, so an unrecognized type also throws. The message then
                // starts empty because `?.GetType()` yields null.
                if (!(requestMessage is T))
                {
                    throw new EpLogicException(
                        $"{requestMessage?.GetType()} received while {typeof (T)} expected");
                }

                // The session key is set before Read, so it is already present while the message
                // parses itself.
                requestMessage.SessionKey = AkepContext.SessionKey;

                requestMessage.Read(streamHelper);
                return requestMessage as T;
            }
        }

        /// <summary>
        /// Creates an Akep response.
        /// </summary>
        /// <typeparam name="T">Specific response message class inherited from AkepResponseMessage</typeparam>
        /// <returns>
        /// Instance of AkepResponseMessage inherited class specified in T
        /// </returns>
        /// <exception cref="EpLogicException">If received response type is not specified
        /// in T generic parameter</exception>
        public T CreateAkepResponseMessage<T>() where T : AkepResponseMessage
        {
            // These are exact type comparisons, so a subclass of a listed response falls through
            // to the exception at the end.
            if (typeof (T) == typeof (AkepHelloResponse))
            {
                return CreateAkepHelloResponse() as T;
            }
            if (typeof(T) == typeof(AkepAuthResponse))
            {
                return CreateAkepAuthResponse() as T;
            }
            if (typeof(T) == typeof(AkepStatusResponse))
            {
                return CreateAkepStatusResponse() as T;
            }
            if (typeof(T) == typeof(AkepCommandResponse))
            {
                return CreateAkepCommandResponse() as T;
            }
            if (typeof(T) == typeof(AkepDoneResponse))
            {
                return CreateAkepDoneResponse() as T;
            }
            throw new EpLogicException(
                $"Cannot create AkepResponseMessage of {typeof (T)}");
        }

        #endregion

        #region Private Methods

        private AkepHelloResponse CreateAkepHelloResponse()
        {
            // Uses the context's local MAC and auth key plus the server id and random stored from
            // the hello request.
            var akepHelloResponse = new AkepHelloResponse(AkepContext.LocalMac, AkepContext.AuthKey)
            {
                ServerId = AkepContext.ServerID,
                ServerRandom = AkepContext.ServerRandom,
            };

            // Each call overwrites the context's client id and client random, so the later auth
            // request is checked against the most recently created hello response.
            AkepContext.ClientID = akepHelloResponse.ClientId;
            AkepContext.ClientRandom = akepHelloResponse.ClientRandom;

            return akepHelloResponse;
        }

        private AkepAuthResponse CreateAkepAuthResponse()
        {
            // Nonce is copied at creation. The caller has already advanced the context nonce, so
            // the response carries the advanced value.
            return new AkepAuthResponse
            {
                SessionKey = AkepContext.SessionKey,
                Nonce = AkepContext.Nonce
            };
        }

        private AkepStatusResponse CreateAkepStatusResponse()
        {
            return new AkepStatusResponse
            {
                Nonce = AkepContext.Nonce,
                SessionKey = AkepContext.SessionKey
            };
        }

        /// <summary>
        /// Declared as the base response type; the caller's `as T` cast still yields
        /// AkepCommandResponse.
        /// </summary>
        private AkepResponseMessage CreateAkepCommandResponse()
        {
            return new AkepCommandResponse
            {
                Nonce = AkepContext.Nonce,
                SessionKey = AkepContext.SessionKey
            };
        }

        private AkepDoneResponse CreateAkepDoneResponse()
        {
            return new AkepDoneResponse()
            {
                Nonce = AkepContext.Nonce,
                SessionKey = AkepContext.SessionKey
            };
        }

        #endregion
    }
}
