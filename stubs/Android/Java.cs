// Stand-in for the Android host: the Java.Lang, Java.Util, Java.IO and Java.Text members the parts call.
// Objects live in .NET only; a peer wrapping a Java handle needs a VM and is not supported.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        public Object()
        {
        }

        /// <summary>
        /// A nonzero handle throws here, where Xamarin.Android would wrap that Java object.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
                throw JniPeerMembers.NoVm();
        }

        /// <summary>Zero: no Java object stands behind a stand-in object.</summary>
        public IntPtr Handle { get; private set; }

        public virtual JniPeerMembers JniPeerMembers => null;
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();

        public Class Class => new Class(GetType());

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            if (value != IntPtr.Zero)
                throw JniPeerMembers.NoVm();
            Handle = value;
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            if (handle == IntPtr.Zero)
                return null;
            throw JniPeerMembers.NoVm();
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty, unlike Xamarin.Android, which releases the Java reference here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public abstract class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public sealed class Boolean : Object
    {
    }

    public sealed class Integer : Object
    {
    }

    public sealed class Long : Object
    {
    }

    public class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        public Throwable(string message) : base(message)
        {
        }

        protected Throwable(IntPtr javaReference, JniHandleOwnership transfer)
        {
            if (javaReference != IntPtr.Zero)
                throw JniPeerMembers.NoVm();
        }

        public IntPtr Handle => IntPtr.Zero;

        public void Dispose()
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception(string message) : base(message)
        {
        }

        protected Exception(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    /// <summary>A Java class seen through .NET reflection: its methods are the type's own, named alike.</summary>
    public sealed class Class : Object
    {
        readonly Type type;

        internal Class(Type type)
        {
            this.type = type;
        }

        /// <summary>Null when the type has no method of that name (hidden methods included).</summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            var count = parameterTypes?.Length ?? 0;
            // The name is matched ignoring case and only the parameter count is checked, so the
            // first overload with that count wins; Java's getMethod needs the exact name and
            // parameter types.
            var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == count);
            return method == null ? null : new Reflect.Method(method);
        }
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
        readonly MethodInfo method;

        internal Method(MethodInfo method)
        {
            this.method = method;
        }

        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            var result = method.Invoke(receiver, args);
            // A result that is not a Java.Lang.Object, such as a string or a boxed number, becomes
            // null here, unlike Java's invoke.
            return result as Java.Lang.Object;
        }
    }
}

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
    }

    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid value;

        UUID(Guid value)
        {
            this.value = value;
        }

        /// <summary>
        /// Bad text throws FormatException here, where Java's UUID.fromString throws
        /// IllegalArgumentException.
        /// </summary>
        public static UUID FromString(string name) => new UUID(Guid.Parse(name));

        public override bool Equals(object obj) => obj is UUID other && other.value == value;

        public override int GetHashCode() => value.GetHashCode();

        public override string ToString() => value.ToString();
    }
}

namespace Java.Text
{
    /// <summary>Only the namespace is used; nothing in it is called.</summary>
    public abstract class DateFormat : Java.Lang.Object
    {
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname;
        }

        public string Path { get; }

        /// <summary>
        /// GetFullPath resolves ".." segments, which Java's getAbsolutePath keeps in the path.
        /// </summary>
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
    }

    /// <summary>Reads big-endian values from a stream, blocking until the bytes arrive.</summary>
    public class DataInputStream : Java.Lang.Object
    {
        readonly Stream stream;

        public DataInputStream(Stream @in)
        {
            stream = @in;
        }

        public int ReadUnsignedShort()
        {
            var b = new byte[2];
            ReadFully(b, 0, 2);
            return (b[0] << 8) | b[1];
        }

        public void ReadFully(byte[] b, int off, int len)
        {
            while (len > 0)
            {
                var read = stream.Read(b, off, len);
                // Java throws EOFException, a subclass of IOException, at the end of the stream;
                // this stub throws a plain IOException.
                if (read <= 0)
                    throw new IOException("End of stream");
                off += read;
                len -= read;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                stream.Dispose();
            base.Dispose(disposing);
        }
    }

    public class DataOutputStream : Java.Lang.Object
    {
        readonly Stream stream;

        public DataOutputStream(Stream @out)
        {
            stream = @out;
        }

        public Task WriteAsync(byte[] buffer) => stream.WriteAsync(buffer, 0, buffer.Length);

        public Task FlushAsync() => stream.FlushAsync();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                stream.Dispose();
            base.Dispose(disposing);
        }
    }
}
