/*
 * Exposes an existing Java class to managed code: three boolean queries and a string serializer,
 * each forwarded to the Java method of the same name through JNI. A new instance is built from
 * three booleans or from one string, each passed straight to the matching Java constructor. Every
 * call goes through the shared static _members, which holds the Java class and caches method IDs
 * keyed by the __id strings. The cb_ fields and n_ methods handle calls in the other direction, so
 * that Java calls can reach a managed subclass's overrides.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.EP
{
    /// <summary>
    /// Binds the existing Java class dk/talvatro/ep/LEDMask. DoNotGenerateAcw keeps the build from
    /// emitting a second Java class with the same name.
    /// </summary>
    [Register("dk/talvatro/ep/LEDMask", DoNotGenerateAcw = true)]
    public class LEDMask : Java.Lang.Object
    {
        /// <summary>
        /// One instance serves the whole class; it resolves each method ID on first use of its __id
        /// key and reuses it after that.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("dk/talvatro/ep/LEDMask", typeof(LEDMask));

        /// <summary>
        /// Each cb_ field caches the delegate that its Get*Handler method builds, so the wrapper is
        /// made at most once per member; it stays null until that handler first runs.
        /// </summary>
        static Delegate cb_isBluetooth;
        static Delegate cb_isPower;
        static Delegate cb_isRelay;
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
        /// ThresholdClass and ThresholdType give the base class this binding's Java class and
        /// managed type, so it can tell calls on a managed subclass apart from calls on this class
        /// itself.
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
        /// Used by the runtime to wrap a Java object that already exists; transfer decides whether
        /// this wrapper takes over the given reference.
        /// </summary>
        protected LEDMask(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "(ZZZ)V", "")]
        public unsafe LEDMask(bool p0, bool p1, bool p2) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "(ZZZ)V";

            // Handle is already set when the Java side created the object and the runtime is
            // attaching this managed peer to it; returning here avoids creating a second Java
            // object.
            if (Handle != IntPtr.Zero)
                return;

            JniArgumentValue* __args = stackalloc JniArgumentValue[3];
            __args[0] = new JniArgumentValue(p0);
            __args[1] = new JniArgumentValue(p1);
            __args[2] = new JniArgumentValue(p2);
            // GetType() rather than typeof(LEDMask) lets a managed subclass get its own Java peer.
            // The handle is set between the two calls so the managed object is already bound when
            // the Java constructor runs.
            var __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), __args);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
        }

        [Register(".ctor", "(Ljava/lang/String;)V", "")]
        public unsafe LEDMask(string p0) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "(Ljava/lang/String;)V";

            if (Handle != IntPtr.Zero)
                return;

            // The Java string is a local reference owned by this constructor, and the finally
            // releases it even when construction throws.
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
        /// The Register attribute on IsBluetooth names this method, and the runtime calls it when a
        /// managed subclass overrides the property.
        /// </summary>
        static Delegate GetIsBluetoothHandler()
        {
            if (cb_isBluetooth == null)
                cb_isBluetooth = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_Z(n_IsBluetooth));
            return cb_isBluetooth;
        }

        static bool n_IsBluetooth(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because native__this is only borrowed for the length of this JNI call.
            var __this = Java.Lang.Object.GetObject<LEDMask>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsBluetooth;
        }

        public virtual unsafe bool IsBluetooth
        {
            [Register("isBluetooth", "()Z", "GetIsBluetoothHandler")]
            get
            {
                const string __id = "isBluetooth.()Z";
                // The virtual JNI call means a Java subclass's isBluetooth runs if there is one.
                return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
            }
        }

        /// <summary>
        /// Same handler pattern as IsBluetooth, for isPower.
        /// </summary>
        static Delegate GetIsPowerHandler()
        {
            if (cb_isPower == null)
                cb_isPower = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_Z(n_IsPower));
            return cb_isPower;
        }

        static bool n_IsPower(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<LEDMask>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsPower;
        }

        public virtual unsafe bool IsPower
        {
            [Register("isPower", "()Z", "GetIsPowerHandler")]
            get
            {
                const string __id = "isPower.()Z";
                return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
            }
        }

        /// <summary>
        /// Same handler pattern as IsBluetooth, for isRelay.
        /// </summary>
        static Delegate GetIsRelayHandler()
        {
            if (cb_isRelay == null)
                cb_isRelay = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_Z(n_IsRelay));
            return cb_isRelay;
        }

        static bool n_IsRelay(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<LEDMask>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsRelay;
        }

        public virtual unsafe bool IsRelay
        {
            [Register("isRelay", "()Z", "GetIsRelayHandler")]
            get
            {
                const string __id = "isRelay.()Z";
                return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
            }
        }

        static Delegate GetSerializeHandler()
        {
            if (cb_serialize == null)
                cb_serialize = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_L(n_Serialize));
            return cb_serialize;
        }

        static IntPtr n_Serialize(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<LEDMask>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The managed result becomes a new Java string whose local reference is returned to
            // Java as the method's result.
            return JNIEnv.NewString(__this.Serialize());
        }

        [Register("serialize", "()Ljava/lang/String;", "GetSerializeHandler")]
        public virtual unsafe string Serialize()
        {
            const string __id = "serialize.()Ljava/lang/String;";
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            // TransferLocalRef lets GetString release the returned local reference once the text
            // is copied into a .NET string.
            return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }
}
