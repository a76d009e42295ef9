// Stand-in for a door unit's bootloader: takes a firmware upload by the Nordic legacy DFU protocol on its control
// point (opcodes: 1 start, 2 init params, 3 receive image, 4 validate, 5 activate and reset, 6 reset, 8 packet
// receipt notification request) and packet characteristic, answering on the control point with
// [0x10, request opcode, status] and [0x11, bytes received u32 LE]. The init packet is device type u16,
// revision u16, application version u32 ("4.70" is 470), soft device count u16 and list, CRC-16 of the image;
// all little-endian. Activating sets the unit's software version to the image's.
using System;
using System.IO;
using System.Linq;

namespace TalvatroUnits
{
    public class UnitDfu
    {
        const byte Start = 1, InitParams = 2, ReceiveImage = 3, Validate = 4, Activate = 5, Reset = 6, ReceiptRequest = 8;
        const byte Response = 0x10, Receipt = 0x11;
        const byte Success = 1, Invalid = 2, NotSupported = 3, SizeExceeded = 4, CrcError = 5;
        const byte Application = 4;

        enum Expecting { Nothing, Sizes, Init, Image }

        readonly StandInUnit unit;
        readonly Action<byte[]> notify;
        readonly MemoryStream init = new MemoryStream(), image = new MemoryStream();
        Expecting expecting;
        bool validated;
        int imageSize, receiptEvery, packets;

        /// <summary>notify sends a notification of the control point.</summary>
        public UnitDfu(StandInUnit unit, Action<byte[]> notify)
        {
            this.unit = unit;
            this.notify = notify;
        }

        /// <summary>The unit left the bootloader (activated or reset): the link drops.</summary>
        public event EventHandler Restarted;

        public void WriteControlPoint(byte[] value)
        {
            lock (this)
            {
                switch (value[0])
                {
                    case Start:
                        validated = false;
                        init.SetLength(0);
                        image.SetLength(0);
                        expecting = value.Length > 1 && value[1] == Application ? Expecting.Sizes : Expecting.Nothing;
                        if (expecting == Expecting.Nothing) Answer(Start, NotSupported);
                        break;
                    case InitParams:
                        if (value.Length > 1 && value[1] == 1)
                            Answer(InitParams, init.Length >= 8 ? Success : Invalid);
                        else
                            expecting = Expecting.Init;
                        break;
                    case ReceiptRequest:
                        receiptEvery = value[1] | value[2] << 8;
                        break;
                    case ReceiveImage:
                        packets = 0;
                        expecting = Expecting.Image;
                        break;
                    case Validate:
                        var status = image.Length != imageSize ? Invalid : Crc(image.ToArray()) != InitCrc() ? CrcError : Success;
                        validated = status == Success;
                        Answer(Validate, status);
                        break;
                    case Activate:
                        if (!validated)
                        {
                            Answer(Activate, Invalid);
                            break;
                        }
                        var version = BitConverter.ToUInt32(init.ToArray(), 4);
                        unit.Activate(new Version((int)version / 100, (int)version % 100));
                        Restart();
                        break;
                    case Reset:
                        Restart();
                        break;
                    default:
                        Answer(value[0], NotSupported);
                        break;
                }
            }
        }

        public void WritePacket(byte[] value)
        {
            lock (this)
            {
                switch (expecting)
                {
                    case Expecting.Sizes:
                        // soft device, bootloader and application sizes; only an application is taken
                        imageSize = BitConverter.ToInt32(value, 8);
                        expecting = Expecting.Nothing;
                        Answer(Start, BitConverter.ToInt32(value, 0) == 0 && BitConverter.ToInt32(value, 4) == 0 && imageSize > 0 ? Success : NotSupported);
                        break;
                    case Expecting.Init:
                        init.Write(value, 0, value.Length);
                        break;
                    case Expecting.Image:
                        image.Write(value, 0, value.Length);
                        packets++;
                        if (image.Length > imageSize)
                        {
                            expecting = Expecting.Nothing;
                            Answer(ReceiveImage, SizeExceeded);
                        }
                        else if (image.Length == imageSize)
                        {
                            expecting = Expecting.Nothing;
                            Answer(ReceiveImage, Success);
                        }
                        else if (receiptEvery > 0 && packets % receiptEvery == 0)
                        {
                            notify(new[] { Receipt }.Concat(BitConverter.GetBytes((uint)image.Length)).ToArray());
                        }
                        break;
                }
            }
        }

        void Answer(byte opcode, byte status) => notify(new[] { Response, opcode, status });

        void Restart()
        {
            expecting = Expecting.Nothing;
            Restarted?.Invoke(this, EventArgs.Empty);
        }

        // The CRC at the end of the init packet: after the soft device list (count at offset 8).
        int InitCrc()
        {
            var data = init.ToArray();
            var at = 10 + 2 * BitConverter.ToUInt16(data, 8);
            return data.Length >= at + 2 ? BitConverter.ToUInt16(data, at) : -1;
        }

        // CRC-16 CCITT (polynomial 0x1021, start 0xFFFF).
        static int Crc(byte[] data)
        {
            var crc = 0xFFFF;
            foreach (var b in data)
            {
                crc ^= b << 8;
                for (var i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (crc << 1 ^ 0x1021) & 0xFFFF : crc << 1 & 0xFFFF;
            }
            return crc;
        }
    }
}
