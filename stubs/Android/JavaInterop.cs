// Stand-in for the Android host: the Java.Interop and Android.Runtime members the JNI bindings call.
// There is no Java VM behind them: a call that would reach Java throws NotSupportedException.
using System;
using System.Collections.Generic;
using System.IO;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters)
        {
            TypeParameters = typeParameters;
        }

        public string[] TypeParameters { get; }
    }

    public struct JniObjectReference
    {
        /// <summary>
        /// Has no constructor or setter, so Handle is always zero, unlike the real struct, which
        /// wraps a JNI reference.
        /// </summary>
        public IntPtr Handle { get; }
    }

    public struct JniArgumentValue
    {
        readonly long value;

        public JniArgumentValue(IntPtr value) { this.value = (long)value; }
        public JniArgumentValue(int value) { this.value = value; }
        public JniArgumentValue(long value) { this.value = value; }
        public JniArgumentValue(bool value) { this.value = value ? 1 : 0; }
    }

    public sealed class JniType
    {
        internal JniType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>No class is loaded without a VM, so the reference is null.</summary>
        public JniObjectReference PeerReference => default(JniObjectReference);
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods();
            StaticMethods = new JniStaticMethods();
            StaticFields = new JniStaticFields();
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniStaticFields StaticFields { get; }

        internal static Exception NoVm() => new NotSupportedException("No Java VM in the Android stand-in.");

        public sealed unsafe class JniInstanceMethods
        {
            public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) => throw NoVm();
            public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
            public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
            public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
            public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
            public long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
            public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
            public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
            public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
            public bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
            public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
            public JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
            public int InvokeNonvirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm();
        }

        public sealed unsafe class JniStaticMethods
        {
            public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => throw NoVm();
            public short InvokeInt16Method(string encodedMember, JniArgumentValue* parameters) => throw NoVm();
            public bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => throw NoVm();
            public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => throw NoVm();
        }

        public sealed class JniStaticFields
        {
            public JniObjectReference GetObjectValue(string encodedMember) => throw NoVm();
        }
    }
}

namespace Android.Runtime
{
    using Java.Interop;

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector) : this(name)
        {
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedArrayAttribute : Attribute
    {
        public GeneratedArrayAttribute(Type elementType)
        {
            ElementType = elementType;
        }

        public Type ElementType { get; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public struct JValue
    {
        readonly long value;

        public JValue(IntPtr value) { this.value = (long)value; }
        public JValue(bool value) { this.value = value ? 1 : 0; }
    }

    public static class JNINativeWrapper
    {
        /// <summary>Without a VM nothing calls back from Java, so the delegate is handed back as it is.</summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static unsafe class JNIEnv
    {
        static Exception NoVm() => JniPeerMembers.NoVm();

        /// <summary>
        /// Even a zero handle or a null argument throws here, while Xamarin.Android handles some of
        /// those without Java: NewString(null) gives IntPtr.Zero and GetString(IntPtr.Zero, ...)
        /// gives null.
        /// </summary>
        public static void DeleteLocalRef(IntPtr jobject) => throw NoVm();
        public static void DeleteGlobalRef(IntPtr jobject) => throw NoVm();
        public static IntPtr NewGlobalRef(IntPtr jobject) => throw NoVm();
        public static IntPtr NewString(string text) => throw NoVm();
        public static string GetString(IntPtr value, JniHandleOwnership transfer) => throw NoVm();
        public static IntPtr NewArray(byte[] array) => throw NoVm();
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => throw NoVm();
        public static void CopyArray(IntPtr src, byte[] dest) => throw NoVm();
        public static void CopyArray(byte[] src, IntPtr dest) => throw NoVm();
        public static IntPtr ToLocalJniHandle(IJavaObject value) => throw NoVm();
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => throw NoVm();
        public static IntPtr GetObjectClass(IntPtr jobject) => throw NoVm();
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => throw NoVm();
        public static string GetClassNameFromInstance(IntPtr jobject) => throw NoVm();
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => throw NoVm();
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoVm();
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => throw NoVm();
        public static long CallLongMethod(IntPtr jobject, IntPtr jmethod) => throw NoVm();
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => throw NoVm();
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => throw NoVm();
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoVm();
    }

    public class JavaList<T>
    {
        public static IntPtr ToLocalJniHandle(IList<T> items) => throw JniPeerMembers.NoVm();
        /// <summary>
        /// A zero handle throws too, where Xamarin.Android's FromJniHandle returns null for it.
        /// </summary>
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => throw JniPeerMembers.NoVm();
    }

    public class InputStreamAdapter
    {
        public static IntPtr ToLocalJniHandle(Stream value) => throw JniPeerMembers.NoVm();
    }

    public class OutputStreamAdapter
    {
        public static IntPtr ToLocalJniHandle(Stream value) => throw JniPeerMembers.NoVm();
    }

    public class InputStreamInvoker
    {
        /// <summary>
        /// A zero handle throws here as well, where Xamarin.Android gives null.
        /// </summary>
        public static Stream FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => throw JniPeerMembers.NoVm();
    }

    public class OutputStreamInvoker
    {
        public static Stream FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => throw JniPeerMembers.NoVm();
    }
}
