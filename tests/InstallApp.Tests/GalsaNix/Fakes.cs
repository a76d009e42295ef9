using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.Utils;
using Xunit;

namespace InstallApp.Tests.GalsaNix
{
    /// <summary>
    /// Test stand-in for any interface: calls go to the handler, or return defaults.
    /// </summary>
    public class Fake<T> : DispatchProxy
    {
        Func<string, object[], object> handler;

        public static T Of(Func<string, object[], object> handler = null)
        {
            var proxy = Create<T, Fake<T>>();
            ((Fake<T>)(object)proxy).handler = handler;
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            var result = handler?.Invoke(method.Name, args);
            if (result != null || method.ReturnType == typeof(void)) return result;
            if (method.ReturnType == typeof(Task)) return Task.CompletedTask;
            return method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }

    /// <summary>
    /// Test stand-in for a door unit on a classic link: answers the unit side of AKEP with its keys
    /// and replies to a read with the given value bytes. Tamper flips a byte of the auth request's MAC.
    /// </summary>
    class FakeAkepUnit : ITalvatroUnit
    {
        public byte[] AuthKey = Utilities.CreateRandomBytes(16), DeriveKey = Utilities.CreateRandomBytes(16);
        public byte[] ReadValue = { 0, 15 };
        public bool Tamper;
        public short RequestedDataType;
        readonly Queue<byte[]> outbox = new Queue<byte[]>();
        readonly byte[] serverId = Utilities.CreateRandomBytes(16), serverRandom = Utilities.CreateRandomBytes(16);
        byte[] sessionKey;
        int nonce = 1000;

        public FakeAkepUnit()
        {
            outbox.Enqueue(Utilities.CombineByteArrays(((short)20).GetBytes(), ((short)36).GetBytes(), serverId, serverRandom));
        }

        public BluetoothProtocolType BluetoothProtocolType => BluetoothProtocolType.Classic;

        public Task<byte[]> GetLengthAsync(CancellationToken ct) => Task.FromResult(((short)(outbox.Count > 0 ? outbox.Peek().Length : 0)).GetBytes());

        public Task<byte[]> GetDataAsync(CancellationToken ct) => Task.FromResult(outbox.Dequeue());

        public Task<bool> ReadDataAsync(byte[] data, CancellationToken ct)
        {
            var type = data.GetInt16();
            if (type == 21)
            {
                var clientRandom = data.Skip(52).Take(16).ToArray();
                Assert.Equal(ProtocolUtilities.GenerateOmac(AuthKey, data.Skip(4).Take(64).ToArray()), data.Skip(68).ToArray());
                sessionKey = ProtocolUtilities.GenerateOmac(DeriveKey, serverRandom, ProtocolUtilities.SALT_SK_DE);
                var omac = ProtocolUtilities.GenerateOmac(AuthKey, serverId, clientRandom);
                if (Tamper) omac[0] ^= 1;
                var head = Utilities.CombineByteArrays(((short)22).GetBytes(), ((short)76).GetBytes(), serverId, clientRandom, omac);
                outbox.Enqueue(Utilities.CombineByteArrays(head, nonce.GetBytes(), EncryptionUtils.Encrypt(nonce, sessionKey, 0.GetBytes(), head)));
            }
            else if (type == 23 || type == 25 || type == 27)
            {
                var plain = EncryptionUtils.Decrypt(data.GetInt32(4), sessionKey, data.Skip(8).ToArray(), data.Take(4).ToArray());
                Assert.Equal(++nonce, data.GetInt32(4));
                if (type == 23) Send(24, new byte[] { 0, 1, 1 });
                if (type == 25)
                {
                    RequestedDataType = plain.GetInt16(2);
                    Send(26, Utilities.CombineByteArrays(((short)1).GetBytes(), new byte[2], RequestedDataType.GetBytes(), ReadValue));
                }
                if (type == 27) Send(28, 0.GetBytes());
            }
            return Task.FromResult(true);
        }

        void Send(short type, byte[] plain)
        {
            var length = (short)(8 + plain.Length + 16);
            outbox.Enqueue(Utilities.CombineByteArrays(type.GetBytes(), length.GetBytes(), (++nonce).GetBytes(),
                EncryptionUtils.Encrypt(nonce, sessionKey, plain, Utilities.CombineByteArrays(type.GetBytes(), length.GetBytes()))));
        }

        public void Dispose()
        {
        }
    }
}
