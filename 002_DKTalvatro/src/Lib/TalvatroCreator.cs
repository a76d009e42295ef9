/*
 * Lets managed code call a Java class and lets managed subclasses override three of its methods.
 * Managed calls to SyncManager, CreateSyncTalvatro and Init go through _members to the Java
 * methods getSyncManager, createSyncTalvatro and init. Calls also run the other way. Each Register
 * attribute names a Get...Handler method, which the runtime calls to get a cached delegate to an
 * n_ method. Java invokes that n_ method, which finds the managed peer for the Java 'this' and
 * calls the virtual member on it. An instance comes either from the public constructor, which
 * creates a new Java object, or from the handle constructor, which wraps one that already exists.
 */
using Android.Content;
using Android.Runtime;
using Java.Interop;
using System;

namespace DK.Talvatro.Lib
{
	[global::Android.Runtime.Register("dk/talvatro/lib/TalvatroCreator", DoNotGenerateAcw = true)]
	public class TalvatroCreator : global::Java.Lang.Object, global::DK.Talvatro.Lib.ITalvatroCreatorBridge
	{
		/// <summary>
		/// Shared by every instance, this holds the JNI class and the method lookups, keyed by the
		/// 'name.signature' strings used below. Passing typeof(TalvatroCreator) lets the runtime
		/// tell this exact type apart from managed subclasses.
		/// </summary>
		private static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("dk/talvatro/lib/TalvatroCreator", typeof(TalvatroCreator));

		/// <summary>
		/// This field and the two below hold the delegates for the three Java-to-managed entry
		/// points. Each is created on first request by its Get...Handler method and then kept in
		/// the static field.
		/// </summary>
		static global::System.Delegate cb_getSyncManager;

		static global::System.Delegate cb_createSyncTalvatro;

		static global::System.Delegate cb_init_Landroid_content_Context_;
		internal new static nint class_ref
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get
			{
				return _members;
			}
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override nint ThresholdClass
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType
		{
			get
			{
				return _members.ManagedPeerType;
			}
		}
		/// <summary>
		/// Used when a Java object already exists; transfer states whether this wrapper takes over
		/// the reference or leaves it with the caller.
		/// </summary>
		protected TalvatroCreator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
		/// <summary>
		/// Builds the Java object in two steps. StartCreateInstance allocates it for
		/// this.GetType(), so a managed subclass gets its own Java type, and SetHandle binds it to
		/// this wrapper. Then FinishCreateInstance runs the Java no-argument constructor. The
		/// handle must be set before that second step because the call targets this object.
		/// </summary>
		[global::Android.Runtime.Register(".ctor", "()V", "")]
		public unsafe TalvatroCreator() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When the Java side has already created the object and attached its handle before
			// this constructor runs, it returns here so that a second Java object is not created.
			if (base.Handle != IntPtr.Zero)
				return;
			JniObjectReference __rm = _members.InstanceMethods.StartCreateInstance("()V", ((object)this).GetType(), null);
			base.SetHandle(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance("()V", (global::Java.Interop.IJavaPeerable)(object)this, null);
		}

		/// <summary>
		/// Returns the cached delegate and creates it only on the first call.
		/// JNINativeWrapper.CreateDelegate wraps n_GetSyncManager so that managed exceptions are
		/// dealt with before control returns to Java.
		/// </summary>
		static global::System.Delegate GetGetSyncManagerHandler()
		{
			if (cb_getSyncManager == null)
				cb_getSyncManager = (global::System.Delegate)JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSyncManager);
			return cb_getSyncManager;
		}

		/// <summary>
		/// Called from Java. It looks up the existing managed peer without taking over the 'this'
		/// reference (DoNotTransfer) and reads SyncManager, which may be a managed override. The
		/// value goes back as a new local JNI reference that Java then owns.
		/// </summary>
		static nint n_GetSyncManager(nint jnienv, nint native__this)
		{
			global::DK.Talvatro.Lib.TalvatroCreator __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.TalvatroCreator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.SyncManager);
		}

		/// <summary>
		/// Virtual so that subclasses can replace it. The base getter calls Java getSyncManager and
		/// wraps the result, taking over the returned local reference.
		/// </summary>
		public virtual unsafe global::Java.Lang.Object? SyncManager
		{
			[global::Android.Runtime.Register("getSyncManager", "()Ljava/lang/Object;", "GetGetSyncManagerHandler")]
			get
			{
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object>((_members.InstanceMethods.InvokeVirtualObjectMethod("getSyncManager.()Ljava/lang/Object;", (global::Java.Interop.IJavaPeerable)(object)this, null)).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static global::System.Delegate GetCreateSyncTalvatroHandler()
		{
			if (cb_createSyncTalvatro == null)
				cb_createSyncTalvatro = (global::System.Delegate)JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_CreateSyncTalvatro);
			return cb_createSyncTalvatro;
		}

		static nint n_CreateSyncTalvatro(nint jnienv, nint native__this)
		{
			global::DK.Talvatro.Lib.TalvatroCreator __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.TalvatroCreator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.CreateSyncTalvatro());
		}

		/// <summary>
		/// Follows the same pattern as SyncManager, as a method. The managed result reaches Java
		/// through n_CreateSyncTalvatro, and the base version calls Java createSyncTalvatro.
		/// </summary>
		[global::Android.Runtime.Register("createSyncTalvatro", "()Ljava/lang/Object;", "GetCreateSyncTalvatroHandler")]
		public virtual unsafe global::Java.Lang.Object? CreateSyncTalvatro()
		{
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object>((_members.InstanceMethods.InvokeVirtualObjectMethod("createSyncTalvatro.()Ljava/lang/Object;", (global::Java.Interop.IJavaPeerable)(object)this, null)).Handle, JniHandleOwnership.TransferLocalRef);
		}

		static global::System.Delegate GetInit_Landroid_content_Context_Handler()
		{
			if (cb_init_Landroid_content_Context_ == null)
				cb_init_Landroid_content_Context_ = (global::System.Delegate)JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_Init_Landroid_content_Context_);
			return cb_init_Landroid_content_Context_;
		}

		/// <summary>
		/// Java entry point for init. Both the receiver and the Context are looked up without
		/// taking over their references, which stay with the Java caller.
		/// </summary>
		static void n_Init_Landroid_content_Context_(nint jnienv, nint native__this, nint native_p0)
		{
			global::DK.Talvatro.Lib.TalvatroCreator __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.TalvatroCreator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context>(native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Init(p0);
		}

		/// <summary>
		/// Passes p0's handle to Java init, or a null reference when p0 is null. GC.KeepAlive in
		/// finally keeps p0 from being collected, and its handle from being released, until the
		/// Java call returns.
		/// </summary>
		[global::Android.Runtime.Register("init", "(Landroid/content/Context;)V", "GetInit_Landroid_content_Context_Handler")]
		public virtual unsafe void Init(Context? p0)
		{
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				*__args = new JniArgumentValue(((object)p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod("init.(Landroid/content/Context;)V", (global::Java.Interop.IJavaPeerable)(object)this, __args);
			}
			finally
			{
				GC.KeepAlive((object?)p0);
			}
		}
	}
}
