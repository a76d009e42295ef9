/*
 * Checks received requests against the shared context and throws EpLogicException when a check
 * fails. For an auth request, the echoed server id and client random must match, and the OMAC must
 * equal OMAC(AuthKey, ServerID + ClientRandom). The encrypted status must then decrypt, with the
 * session key and the request's own nonce, to the bytes of 0. A done request only needs a Status
 * of 0.
 */
using System.Linq;
using GalsaNix.TalvatroUnitProtocol.Akep.Messages;
using GalsaNix.TalvatroUnitProtocol.Context;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    internal class AkepRequestVerificationService : IAkepRequestVerificationService
    {
        #region Private Fields

        private readonly IProtocolContext AkepContext;

        #endregion

        #region Constructor

        public AkepRequestVerificationService(IProtocolContext akepContext)
        {
            AkepContext = akepContext;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Verify selected requests.
        /// </summary>
        /// <param name="request">Current request</param>
        /// <exception cref="EpLogicException">If verification is failed,</exception>
        public void Verify(AkepRequestMessage request)
        {
            // Requests of other types pass without any check.
            if (request is AkepAuthRequest)
            {
                Verify(request as AkepAuthRequest);
            }
            else if (request is AkepDoneRequest)
            {
                Verify(request as AkepDoneRequest);
            }
        }

        #endregion

        #region Private Methods

        private void Verify(AkepAuthRequest request)
        {
            // The expected OMAC is recomputed from the context, not from the request, so the
            // request must echo exactly what was sent in the hello response.
            if (
                !request.ServerId.SequenceEqual(AkepContext.ServerID)
                || !request.ClientRandom.SequenceEqual(AkepContext.ClientRandom)
                || !request.RemoteOmac.SequenceEqual(
                    ProtocolUtilities.GenerateOmac(AkepContext.AuthKey,
                        Utilities.CombineByteArrays(AkepContext.ServerID, AkepContext.ClientRandom))))
            {
                throw new EpLogicException("Auth failed");
            }

            // The header and the three identity fields, in wire order, are rebuilt and passed to
            // Decrypt as its fourth argument.
            var nonceStatus = Utilities.CombineByteArrays(
                ByteArrayExtentions.GetBytes((short) request.RequestType),
                ByteArrayExtentions.GetBytes(request.Length),
                request.ServerId,
                request.ClientRandom,
                request.RemoteOmac);

            byte[] decryptedStatus;
            try
            {
                decryptedStatus = EncryptionUtils.Decrypt(
                    request.Nonce, AkepContext.SessionKey, request.StatusEncrypted, nonceStatus);
            }
            catch (System.Exception e)
            {
                throw new EpLogicException("Auth request decryption failed", e);
            }

            // The decrypted bytes must equal the byte form of int 0 exactly; a different length
            // also fails.
            if (!ByteArrayExtentions.GetBytes(0).SequenceEqual(decryptedStatus))
            {
                throw new EpLogicException("Auth status in not 0");
            }
        }

        private void Verify(AkepDoneRequest request)
        {
            if (request.Status != 0)
            {
                throw new EpLogicException("Done request status in not 0");
            }
        }


        #endregion
    }
}
