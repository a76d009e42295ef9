// Stand-in for a door unit's side of one Bluetooth connection: takes the phone's bytes, cuts them into messages
// by the length in their header ([type u16][length u16, whole message][body]) and answers each with the unit's
// keys: AKEP (the unit speaks first) or, for firmware below 4.00, DECEP (the phone speaks first).
// A message the unit can't accept ends the session: the unit answers nothing more and raises Closed (it hangs up).
using System;
using System.IO;
using System.Linq;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.Utils;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace TalvatroUnits
{
    public class UnitLink
    {
        const short HelloRequest = 20, HelloResponse = 21, AuthRequest = 22, AuthResponse = 23, CommandRequest = 24,
            CommandResponse = 25, StatusRequest = 26, StatusResponse = 27, DoneRequest = 28, DoneResponse = 29;
        const short DecepHello = 1, DecepAuth = 3, DecepVersion = 5, DecepOpen = 7, DecepDone = 0x0B;

        readonly StandInUnit unit;
        readonly Action<byte[]> send;
        readonly MemoryStream pending = new MemoryStream();
        readonly bool decep;
        byte[] serverRandom, clientId, clientRandom, sessionKey;
        short expected;
        int nonce, lastRequestNonce;

        /// <summary>send takes each message the unit sends, whole.</summary>
        public UnitLink(StandInUnit unit, Action<byte[]> send)
        {
            this.unit = unit;
            this.send = send;
            decep = unit.SpeaksDecep;
            expected = decep ? DecepHello : HelloResponse;
        }

        public event EventHandler Closed;

        public bool IsClosed { get; private set; }

        /// <summary>The connection is up: an AKEP unit sends its hello.</summary>
        public void Start()
        {
            lock (this)
            {
                unit.ConnectionCounter++;
                if (decep)
                    return;
                serverRandom = Utilities.CreateRandomBytes(16);
                sessionKey = ProtocolUtilities.GenerateOmac(unit.KeyDeriveKey, serverRandom, ProtocolUtilities.SALT_SK_DE);
                send(Utilities.CombineByteArrays(HelloRequest.GetBytes(), ((short)36).GetBytes(), unit.ServerId, serverRandom));
            }
        }

        /// <summary>Bytes written by the phone, in any pieces.</summary>
        public void Write(byte[] bytes)
        {
            lock (this)
            {
                pending.Write(bytes, 0, bytes.Length);
                var buffer = pending.ToArray();
                while (!IsClosed && buffer.Length >= 4 && buffer.Length >= (ushort)buffer.GetInt16(2))
                {
                    var length = (ushort)buffer.GetInt16(2);
                    if (length < 4)
                    {
                        Close();
                        break;
                    }
                    var message = buffer.Take(length).ToArray();
                    buffer = buffer.Skip(length).ToArray();
                    try
                    {
                        if (decep) OnDecep(message); else OnAkep(message);
                    }
                    catch (Exception)
                    {
                        // a tag that doesn't verify, a short or malformed message
                        Close();
                    }
                }
                pending.SetLength(0);
                pending.Write(buffer, 0, buffer.Length);
            }
        }

        public void Close()
        {
            if (IsClosed)
                return;
            IsClosed = true;
            Closed?.Invoke(this, EventArgs.Empty);
        }

        void OnAkep(byte[] message)
        {
            var type = message.GetInt16();
            if (type != expected)
            {
                Close();
                return;
            }
            if (type == HelloResponse)
            {
                // serverId, serverRandom, clientId, clientRandom, CMAC(auth key) of the four; 84 bytes
                var fields = message.Skip(4).Take(64).ToArray();
                var accepted = message.Length == 84 && fields.Take(16).SequenceEqual(unit.ServerId) && fields.Skip(16).Take(16).SequenceEqual(serverRandom)
                    && ProtocolUtilities.GenerateOmac(unit.AuthenticationKey, fields).SequenceEqual(message.Skip(68));
                clientRandom = fields.Skip(48).ToArray();
                nonce = Utilities.CreateRandomBytes(4).GetInt32() & 0x3FFFFFFF;
                var head = Utilities.CombineByteArrays(AuthRequest.GetBytes(), ((short)76).GetBytes(), unit.ServerId, clientRandom,
                    ProtocolUtilities.GenerateOmac(unit.AuthenticationKey, unit.ServerId, clientRandom));
                // A phone that proves no knowledge of the key gets a refusing status and stays before authentication.
                send(Utilities.CombineByteArrays(head, nonce.GetBytes(), EncryptionUtils.Encrypt(nonce, sessionKey, (accepted ? 0 : 1).GetBytes(), head)));
                if (accepted) expected = AuthResponse;
                return;
            }
            var plain = OpenAkep(message);
            switch (type)
            {
                case AuthResponse:
                    if (plain.GetInt32() != 0) { Close(); return; }
                    SendCommandRequest();
                    break;
                case CommandResponse:
                    bool ok;
                    var commandType = (TalvatroUnitCommandType)plain.GetInt16();
                    var result = unit.Execute(commandType, plain.Skip(2).ToArray(), out ok);
                    SendAkep(StatusRequest, Utilities.CombineByteArrays(((short)commandType).GetBytes(), ((short)(ok ? 0 : 1)).GetBytes(), result));
                    expected = StatusResponse;
                    break;
                case StatusResponse:
                    if (plain.GetInt32() == 0)
                    {
                        SendCommandRequest();
                        break;
                    }
                    SendAkep(DoneRequest, 0.GetBytes());
                    expected = DoneResponse;
                    break;
                case DoneResponse:
                    expected = 0;
                    break;
            }
        }

        void SendCommandRequest()
        {
            var types = new[] { TalvatroUnitCommandType.Open, TalvatroUnitCommandType.Read, TalvatroUnitCommandType.Write, TalvatroUnitCommandType.Lock };
            SendAkep(CommandRequest, new byte[] { 0, (byte)types.Length }.Concat(types.Select(t => (byte)t)).ToArray());
            expected = CommandResponse;
        }

        // type ‖ length ‖ nonce ‖ Enc(nonce, session key, body, type ‖ length); each message takes the next nonce.
        byte[] OpenAkep(byte[] message)
        {
            if (message.GetInt32(4) != nonce + 1)
                throw new InvalidDataException("nonce");
            nonce++;
            return EncryptionUtils.Decrypt(nonce, sessionKey, message.Skip(8).ToArray(), message.Take(4).ToArray());
        }

        void SendAkep(short type, byte[] plain)
        {
            var header = Utilities.CombineByteArrays(type.GetBytes(), ((short)(8 + plain.Length + 16)).GetBytes());
            nonce++;
            send(Utilities.CombineByteArrays(header, nonce.GetBytes(), EncryptionUtils.Encrypt(nonce, sessionKey, plain, header)));
        }

        void OnDecep(byte[] message)
        {
            var type = message.GetInt16();
            if (type != expected)
            {
                Close();
                return;
            }
            switch (type)
            {
                case DecepHello:
                    clientId = message.Skip(4).Take(6).ToArray();
                    clientRandom = message.Skip(10).Take(16).ToArray();
                    serverRandom = Utilities.CreateRandomBytes(16);
                    var serverId = unit.BluetoothAddress.ToByteArray();
                    var header = Utilities.CombineByteArrays(((short)(DecepHello + 1)).GetBytes(), ((short)64).GetBytes());
                    send(Utilities.CombineByteArrays(header, clientId, clientRandom, serverId, serverRandom,
                        ProtocolUtilities.GenerateOmac(unit.AuthenticationKey, header, clientId, clientRandom, serverId, serverRandom)));
                    expected = DecepAuth;
                    break;
                case DecepAuth:
                    // clientId, serverRandom, 6 zero bytes, CMAC(auth key) of type ‖ length ‖ those
                    var signed = message.Take(32).ToArray();
                    if (message.Length != 48 || !signed.Skip(4).Take(6).SequenceEqual(clientId) || !signed.Skip(10).Take(16).SequenceEqual(serverRandom)
                        || !ProtocolUtilities.GenerateOmac(unit.AuthenticationKey, signed).SequenceEqual(message.Skip(32)))
                    {
                        Close();
                        return;
                    }
                    sessionKey = new byte[16];
                    var aes = new AesEngine();
                    aes.Init(true, new KeyParameter(unit.KeyDeriveKey));
                    aes.ProcessBlock(serverRandom, 0, sessionKey, 0);
                    send(Utilities.CombineByteArrays(((short)(DecepAuth + 1)).GetBytes(), ((short)4).GetBytes()));
                    expected = DecepVersion;
                    break;
                case DecepVersion:
                    var version = OpenDecep(message).GetInt32();
                    SendDecep(DecepVersion + 1, (version == 1 ? 1 : 0).GetBytes());
                    expected = version == 1 ? DecepOpen : (short)0;
                    break;
                case DecepOpen:
                    // openTime:int32 ‖ delay:int32 ‖ year:int16, month, day, hour, minute ‖ valid block
                    var data = OpenDecep(message);
                    var time = new DateTime(data.GetInt16(8), data[10], data[11], data[12], data[13], 0, DateTimeKind.Utc);
                    SendDecep(DecepOpen + 1, unit.OpenDecep(data.GetInt32(), data.GetInt32(4), time));
                    expected = DecepDone;
                    break;
                case DecepDone:
                    OpenDecep(message);
                    SendDecep(DecepDone + 1, new byte[0]);
                    expected = 0;
                    break;
            }
        }

        // type ‖ length ‖ nonce ‖ tag ‖ cipher, EAX over the nonce's low 16 bits, with type ‖ length ‖ nonce as associated data.
        // A request carries a nonce above the last one; the answer takes the next one.
        byte[] OpenDecep(byte[] message)
        {
            var requestNonce = message.GetInt32(4);
            if (requestNonce <= lastRequestNonce)
                throw new InvalidDataException("nonce");
            lastRequestNonce = requestNonce;
            nonce = requestNonce + 1;
            var body = message.Skip(8).ToArray();
            return EncryptionUtils.Decrypt(((short)requestNonce).GetBytes(), sessionKey, Utilities.CombineByteArrays(body.Skip(16).ToArray(), body.Take(16).ToArray()),
                message.Take(8).ToArray());
        }

        void SendDecep(int type, byte[] plain)
        {
            var header = Utilities.CombineByteArrays(((short)type).GetBytes(), ((short)(8 + 16 + plain.Length)).GetBytes(), nonce.GetBytes());
            var sealedData = EncryptionUtils.Encrypt(((short)nonce).GetBytes(), sessionKey, plain, header);
            send(Utilities.CombineByteArrays(header, sealedData.Skip(plain.Length).ToArray(), sealedData.Take(plain.Length).ToArray()));
        }
    }
}
