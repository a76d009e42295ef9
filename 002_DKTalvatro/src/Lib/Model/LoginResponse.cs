/*
 * Wraps an existing Java login response so managed code can read its latest version string,
 * message, token, user, and mobile and security configuration. Each property getter calls the
 * matching Java getter through the shared _members table and turns the returned JNI reference into
 * a managed string or wrapper. The n_ methods carry calls the other way: when Java calls a getter
 * on an object backed by a managed subclass, the runtime finds them through the handler names in
 * the Register attributes and they read the managed property. The class has no setters.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace DK.Talvatro.Lib.Model
{
	/// <summary>
	/// Binds this type to the named Java class. DoNotGenerateAcw means no Java wrapper class is
	/// produced for it, so that Java class must already exist in the app.
	/// </summary>
	[global::Android.Runtime.Register("dk/talvatro/lib/model/LoginResponse", DoNotGenerateAcw=true)]
	public class LoginResponse : global::Java.Lang.Object
	{
		/// <summary>
		/// JNI class handle for the bound Java class, taken from the cached peer members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// One instance serves all objects of this type. It resolves the Java class and caches
		/// method IDs by the "name.signature" strings used below, so a mistyped string fails only
		/// when that member is first called.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("dk/talvatro/lib/model/LoginResponse", typeof (LoginResponse));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists. The
		/// transfer value says whether this wrapper takes over the given JNI reference.
		/// </summary>
		protected LoginResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe LoginResponse () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when the Java side created this object and is now activating
			// its managed peer, so construction stops here instead of making a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			// The instance is created from GetType(), so a managed subclass gets an object of its
			// own Java type rather than this base class. The handle must be attached before
			// FinishCreateInstance runs the Java constructor.
			var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed calls of getLatestVersion. The handler below builds
		/// it on the first request and reuses it afterwards; the other cb_ fields work the same way
		/// for their getters.
		/// </summary>
		static Delegate cb_getLatestVersion;
#pragma warning disable 0169
		static Delegate GetGetLatestVersionHandler ()
		{
			if (cb_getLatestVersion == null)
				cb_getLatestVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLatestVersion);
			return cb_getLatestVersion;
		}

		/// <summary>
		/// Entry point when Java calls getLatestVersion on an object whose managed peer may
		/// override LatestVersion. It finds the peer without taking ownership of native__this and
		/// returns the string as a new Java local reference.
		/// </summary>
		static IntPtr n_GetLatestVersion (IntPtr jnienv, IntPtr native__this)
		{
			return Android.Runtime.JNIEnv.NewString (GetObject<DK.Talvatro.Lib.Model.LoginResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).LatestVersion);
		}
#pragma warning restore 0169

		public virtual unsafe string LatestVersion {
			[Register ("getLatestVersion", "()Ljava/lang/String;", "GetGetLatestVersionHandler")]
			get {
				// Calls the Java getter virtually. TransferLocalRef lets GetString release the
				// returned local reference after copying it, and a Java null comes back as null.
				return Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getLatestVersion.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getMessage;
#pragma warning disable 0169
		static Delegate GetGetMessageHandler ()
		{
			if (cb_getMessage == null)
				cb_getMessage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMessage);
			return cb_getMessage;
		}

		static IntPtr n_GetMessage (IntPtr jnienv, IntPtr native__this)
		{
			return Android.Runtime.JNIEnv.NewString (GetObject<DK.Talvatro.Lib.Model.LoginResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Message);
		}
#pragma warning restore 0169

		public virtual unsafe string Message {
			[Register ("getMessage", "()Ljava/lang/String;", "GetGetMessageHandler")]
			get {
				return Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getMessage.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getMobileConfig;
#pragma warning disable 0169
		static Delegate GetGetMobileConfigHandler ()
		{
			if (cb_getMobileConfig == null)
				cb_getMobileConfig = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMobileConfig);
			return cb_getMobileConfig;
		}

		static IntPtr n_GetMobileConfig (IntPtr jnienv, IntPtr native__this)
		{
			// Object results go through ToLocalJniHandle instead of NewString. This hands Java a
			// new local reference to the wrapper's Java object, or null when the property is null.
			return JNIEnv.ToLocalJniHandle (GetObject<DK.Talvatro.Lib.Model.LoginResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MobileConfig);
		}
#pragma warning restore 0169

		public virtual unsafe global::DK.Talvatro.Lib.Model.MobileConfig MobileConfig {
			[Register ("getMobileConfig", "()Ldk/talvatro/lib/model/MobileConfig;", "GetGetMobileConfigHandler")]
			get {
				// GetObject takes ownership of the returned local reference and wraps it as a
				// MobileConfig; a Java null yields null.
				return GetObject<global::DK.Talvatro.Lib.Model.MobileConfig> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getMobileConfig.()Ldk/talvatro/lib/model/MobileConfig;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSecurityConfig;
#pragma warning disable 0169
		static Delegate GetGetSecurityConfigHandler ()
		{
			if (cb_getSecurityConfig == null)
				cb_getSecurityConfig = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSecurityConfig);
			return cb_getSecurityConfig;
		}

		static IntPtr n_GetSecurityConfig (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetObject<DK.Talvatro.Lib.Model.LoginResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SecurityConfig);
		}
#pragma warning restore 0169

		public virtual unsafe global::DK.Talvatro.Lib.Model.SecurityConfig SecurityConfig {
			[Register ("getSecurityConfig", "()Ldk/talvatro/lib/model/SecurityConfig;", "GetGetSecurityConfigHandler")]
			get {
				return GetObject<global::DK.Talvatro.Lib.Model.SecurityConfig> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSecurityConfig.()Ldk/talvatro/lib/model/SecurityConfig;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getToken;
#pragma warning disable 0169
		static Delegate GetGetTokenHandler ()
		{
			if (cb_getToken == null)
				cb_getToken = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetToken);
			return cb_getToken;
		}

		static IntPtr n_GetToken (IntPtr jnienv, IntPtr native__this)
		{
			return Android.Runtime.JNIEnv.NewString (GetObject<DK.Talvatro.Lib.Model.LoginResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Token);
		}
#pragma warning restore 0169

		public virtual unsafe string Token {
			[Register ("getToken", "()Ljava/lang/String;", "GetGetTokenHandler")]
			get {
				return Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getToken.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getUser;
#pragma warning disable 0169
		static Delegate GetGetUserHandler ()
		{
			if (cb_getUser == null)
				cb_getUser = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUser);
			return cb_getUser;
		}

		static IntPtr n_GetUser (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetObject<DK.Talvatro.Lib.Model.LoginResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).User);
		}
#pragma warning restore 0169

		public virtual unsafe global::DK.Talvatro.Lib.Model.User User {
			[Register ("getUser", "()Ldk/talvatro/lib/model/User;", "GetGetUserHandler")]
			get {
				return GetObject<global::DK.Talvatro.Lib.Model.User> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getUser.()Ldk/talvatro/lib/model/User;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
