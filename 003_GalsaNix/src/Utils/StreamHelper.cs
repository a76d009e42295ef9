using System;
using System.IO;

namespace GalsaNix.Utils
{
    /// <summary>
    /// Reads and writes protocol fields in big-endian order over a stream. A helper made without a
    /// stream writes into its own memory stream, which ToArray returns.
    /// </summary>
    public class StreamHelper : IDisposable
    {
        private readonly Stream stream;

        public StreamHelper() : this(new MemoryStream())
        {
        }

        public StreamHelper(Stream stream)
        {
            this.stream = stream;
        }

        public long Position => stream.Position;

        public void Seek(long position)
        {
            stream.Seek(position, SeekOrigin.Begin);
        }

        public void WriteShort(short value)
        {
            Write(value.GetBytes());
        }

        public void WriteInt32(int value)
        {
            Write(value.GetBytes());
        }

        public void Write(byte[] data)
        {
            stream.Write(data, 0, data.Length);
        }

        public byte[] ToArray()
        {
            var memoryStream = stream as MemoryStream;
            if (memoryStream != null)
            {
                return memoryStream.ToArray();
            }

            var position = stream.Position;
            stream.Seek(0, SeekOrigin.Begin);
            var result = Read();
            stream.Seek(position, SeekOrigin.Begin);
            return result;
        }

        public short ReadShort()
        {
            return Read(0, 2).GetInt16();
        }

        public int ReadInt32()
        {
            return Read(0, 4).GetInt32();
        }

        /// <summary>
        /// Reads the next count bytes into a new array, placed at offset in it. Throws
        /// EndOfStreamException when the stream ends first.
        /// </summary>
        public byte[] Read(int offset, int count)
        {
            var result = new byte[offset + count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(result, offset + read, count - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return result;
        }

        /// <summary>
        /// Reads the rest of the stream.
        /// </summary>
        public byte[] Read()
        {
            using (var rest = new MemoryStream())
            {
                stream.CopyTo(rest);
                return rest.ToArray();
            }
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }
}
