using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.Services;
using TalvatroUnits;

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
    /// A classic link to a stand-in unit: what the phone writes goes to the unit, what the unit sends waits here.
    /// A unit that hangs up fails the next read.
    /// </summary>
    class StandInLink : ITalvatroUnit
    {
        readonly Queue<byte[]> outbox = new Queue<byte[]>();
        readonly UnitLink link;

        public StandInLink(StandInUnit unit)
        {
            link = new UnitLink(unit, message => { lock (outbox) outbox.Enqueue(message); });
            link.Start();
        }

        public BluetoothProtocolType BluetoothProtocolType => BluetoothProtocolType.Classic;

        public Task<byte[]> GetLengthAsync(CancellationToken ct)
        {
            lock (outbox)
                return link.IsClosed && outbox.Count == 0 ? Task.FromException<byte[]>(new System.IO.EndOfStreamException()) : Task.FromResult(new[] { (byte)outbox.Count });
        }

        public Task<byte[]> GetDataAsync(CancellationToken ct)
        {
            lock (outbox)
                return Task.FromResult(outbox.Dequeue());
        }

        public Task<bool> WriteDataAsync(byte[] data, CancellationToken ct)
        {
            link.Write(data);
            return Task.FromResult(true);
        }

        public void Dispose()
        {
        }
    }
}
