/*
 * Exposes an existing Java class to managed code as four integer properties (open and close
 * timeouts and their dividers) and a string serializer. Each property get or set is forwarded
 * through JNI to the Java getter or setter of the same name. An instance is built from four ints
 * or from one string, each handed to the matching Java constructor. The shared static _members
 * resolves the Java class and caches method IDs by their __id keys. The cb_ fields and n_
 * callbacks handle the reverse direction, letting Java calls reach a managed subclass that
 * overrides a property or Serialize.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.EP
{
    /// <summary>
    /// Binds the existing Java class dk/talvatro/ep/MotorControls. No Java wrapper class is
    /// generated for it, because one already exists.
    /// </summary>
    [Register("dk/talvatro/ep/MotorControls", DoNotGenerateAcw = true)]
    public class MotorControls : Java.Lang.Object
    {
        /// <summary>
        /// Shared by all instances; each method ID is looked up on first use of its
        /// "name.signature" key and cached for later calls.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("dk/talvatro/ep/MotorControls", typeof(MotorControls));

        /// <summary>
        /// Each cb_ field holds the delegate built by the matching Get*Handler, created once on
        /// first request and null before that; the getter and setter of one property have separate
        /// fields because Java sees them as two methods.
        /// </summary>
        static Delegate cb_getCloseTimeout;
        static Delegate cb_setCloseTimeout_I;
        static Delegate cb_getCloseTimeoutDivider;
        static Delegate cb_setCloseTimeoutDivider_I;
        static Delegate cb_getOpenTimeout;
        static Delegate cb_setOpenTimeout_I;
        static Delegate cb_getOpenTimeoutDivider;
        static Delegate cb_setOpenTimeoutDivider_I;
        static Delegate cb_serialize;

        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType tell the base class where this binding sits in the type
        /// chain, so it can tell when it is handling a managed subclass.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime when wrapping a Java object that already exists; transfer decides
        /// whether this wrapper takes over the given reference.
        /// </summary>
        protected MotorControls(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "(IIII)V", "")]
        public unsafe MotorControls(int p0, int p1, int p2, int p3) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "(IIII)V";

            // Handle is already set when the Java object came first and the runtime is only
            // attaching this managed peer, so no second Java object is made.
            if (Handle != IntPtr.Zero)
                return;

            // The four ints go to the Java constructor in the order given; the managed side does
            // not check or map them.
            JniArgumentValue* __args = stackalloc JniArgumentValue[4];
            __args[0] = new JniArgumentValue(p0);
            __args[1] = new JniArgumentValue(p1);
            __args[2] = new JniArgumentValue(p2);
            __args[3] = new JniArgumentValue(p3);
            // Passing GetType() lets a managed subclass create its own Java peer. SetHandle comes
            // before FinishCreateInstance so the peer is bound before the Java constructor runs;
            // TransferLocalRef gives the new local reference to this object.
            var __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), __args);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
        }

        [Register(".ctor", "(Ljava/lang/String;)V", "")]
        public unsafe MotorControls(string p0) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "(Ljava/lang/String;)V";

            if (Handle != IntPtr.Zero)
                return;

            // The string's local reference belongs to this constructor, and the finally releases
            // it even if the Java constructor throws.
            IntPtr native_p0 = JNIEnv.NewString(p0);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_p0);
                var __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p0);
            }
        }

        /// <summary>
        /// The Register attribute on the CloseTimeout getter names this method, and the runtime
        /// calls it when a managed subclass overrides that getter.
        /// </summary>
        static Delegate GetGetCloseTimeoutHandler()
        {
            if (cb_getCloseTimeout == null)
                cb_getCloseTimeout = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_I(n_GetCloseTimeout));
            return cb_getCloseTimeout;
        }

        static int n_GetCloseTimeout(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because native__this is a reference borrowed from the JNI call, which
            // this lookup must not release.
            var __this = Java.Lang.Object.GetObject<MotorControls>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CloseTimeout;
        }

        static Delegate GetSetCloseTimeout_IHandler()
        {
            if (cb_setCloseTimeout_I == null)
                cb_setCloseTimeout_I = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPI_V(n_SetCloseTimeout_I));
            return cb_setCloseTimeout_I;
        }

        /// <summary>
        /// Runs when Java calls setCloseTimeout on a managed subclass's peer; p0 is passed to the
        /// managed setter unchanged, so the override sees exactly the value Java sent.
        /// </summary>
        static void n_SetCloseTimeout_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var __this = Java.Lang.Object.GetObject<MotorControls>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.CloseTimeout = p0;
        }

        /// <summary>
        /// Every read and write crosses into Java; nothing is cached on the managed side, so two
        /// reads can differ if Java code changes the value in between.
        /// </summary>
        public virtual unsafe int CloseTimeout
        {
            [Register("getCloseTimeout", "()I", "GetGetCloseTimeoutHandler")]
            get
            {
                const string __id = "getCloseTimeout.()I";
                return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
            }
            [Register("setCloseTimeout", "(I)V", "GetSetCloseTimeout_IHandler")]
            set
            {
                // The setter passes any int, zero and negatives included, to Java without a check.
                // For example, a value of 0 is packed into the single stackalloc slot and sent as
                // is.
                const string __id = "setCloseTimeout.(I)V";
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
        }

        /// <summary>
        /// Same getter handler pattern as CloseTimeout, for getCloseTimeoutDivider.
        /// </summary>
        static Delegate GetGetCloseTimeoutDividerHandler()
        {
            if (cb_getCloseTimeoutDivider == null)
                cb_getCloseTimeoutDivider = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_I(n_GetCloseTimeoutDivider));
            return cb_getCloseTimeoutDivider;
        }

        static int n_GetCloseTimeoutDivider(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<MotorControls>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CloseTimeoutDivider;
        }

        /// <summary>
        /// Setter handler for setCloseTimeoutDivider, built and cached like the others.
        /// </summary>
        static Delegate GetSetCloseTimeoutDivider_IHandler()
        {
            if (cb_setCloseTimeoutDivider_I == null)
                cb_setCloseTimeoutDivider_I = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPI_V(n_SetCloseTimeoutDivider_I));
            return cb_setCloseTimeoutDivider_I;
        }

        static void n_SetCloseTimeoutDivider_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var __this = Java.Lang.Object.GetObject<MotorControls>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.CloseTimeoutDivider = p0;
        }

        /// <summary>
        /// Like CloseTimeout, this is a direct pass-through to the Java getter and setter; the
        /// managed code gives the divider no special meaning.
        /// </summary>
        public virtual unsafe int CloseTimeoutDivider
        {
            [Register("getCloseTimeoutDivider", "()I", "GetGetCloseTimeoutDividerHandler")]
            get
            {
                const string __id = "getCloseTimeoutDivider.()I";
                return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
            }
            [Register("setCloseTimeoutDivider", "(I)V", "GetSetCloseTimeoutDivider_IHandler")]
            set
            {
                const string __id = "setCloseTimeoutDivider.(I)V";
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
        }

        /// <summary>
        /// Handler pair for getOpenTimeout and setOpenTimeout, following the same lazy creation as
        /// the close-timeout handlers.
        /// </summary>
        static Delegate GetGetOpenTimeoutHandler()
        {
            if (cb_getOpenTimeout == null)
                cb_getOpenTimeout = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_I(n_GetOpenTimeout));
            return cb_getOpenTimeout;
        }

        static int n_GetOpenTimeout(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<MotorControls>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.OpenTimeout;
        }

        static Delegate GetSetOpenTimeout_IHandler()
        {
            if (cb_setOpenTimeout_I == null)
                cb_setOpenTimeout_I = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPI_V(n_SetOpenTimeout_I));
            return cb_setOpenTimeout_I;
        }

        static void n_SetOpenTimeout_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var __this = Java.Lang.Object.GetObject<MotorControls>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OpenTimeout = p0;
        }

        /// <summary>
        /// Reads and writes go to the Java object on each access, and the setter does no range
        /// check.
        /// </summary>
        public virtual unsafe int OpenTimeout
        {
            [Register("getOpenTimeout", "()I", "GetGetOpenTimeoutHandler")]
            get
            {
                const string __id = "getOpenTimeout.()I";
                return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
            }
            [Register("setOpenTimeout", "(I)V", "GetSetOpenTimeout_IHandler")]
            set
            {
                const string __id = "setOpenTimeout.(I)V";
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
        }

        /// <summary>
        /// Handlers for the open-timeout divider, created lazily and cached like the rest.
        /// </summary>
        static Delegate GetGetOpenTimeoutDividerHandler()
        {
            if (cb_getOpenTimeoutDivider == null)
                cb_getOpenTimeoutDivider = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_I(n_GetOpenTimeoutDivider));
            return cb_getOpenTimeoutDivider;
        }

        static int n_GetOpenTimeoutDivider(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<MotorControls>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.OpenTimeoutDivider;
        }

        static Delegate GetSetOpenTimeoutDivider_IHandler()
        {
            if (cb_setOpenTimeoutDivider_I == null)
                cb_setOpenTimeoutDivider_I = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPI_V(n_SetOpenTimeoutDivider_I));
            return cb_setOpenTimeoutDivider_I;
        }

        static void n_SetOpenTimeoutDivider_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var __this = Java.Lang.Object.GetObject<MotorControls>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OpenTimeoutDivider = p0;
        }

        /// <summary>
        /// Like the other three properties, this forwards the int in both directions without any
        /// check.
        /// </summary>
        public virtual unsafe int OpenTimeoutDivider
        {
            [Register("getOpenTimeoutDivider", "()I", "GetGetOpenTimeoutDividerHandler")]
            get
            {
                const string __id = "getOpenTimeoutDivider.()I";
                return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
            }
            [Register("setOpenTimeoutDivider", "(I)V", "GetSetOpenTimeoutDivider_IHandler")]
            set
            {
                const string __id = "setOpenTimeoutDivider.(I)V";
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
        }

        static Delegate GetSerializeHandler()
        {
            if (cb_serialize == null)
                cb_serialize = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_L(n_Serialize));
            return cb_serialize;
        }

        /// <summary>
        /// The managed string is turned into a new Java string whose local reference is returned to
        /// the Java caller.
        /// </summary>
        static IntPtr n_Serialize(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<MotorControls>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.Serialize());
        }

        [Register("serialize", "()Ljava/lang/String;", "GetSerializeHandler")]
        public virtual unsafe string Serialize()
        {
            const string __id = "serialize.()Ljava/lang/String;";
            // The virtual call lets a Java subclass's serialize run; the result comes back as a
            // local reference.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            // TransferLocalRef makes GetString release that local reference after copying the
            // characters into a .NET string.
            return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }
}
