/*
 * Managed wrapper for the Java class dk/talvatro/utils/Encryptor2, with no methods and no public
 * constructor. An instance can only come from the handle constructor, that is, from a Java object
 * that already exists. The overrides below only report the JNI class and managed type that the
 * runtime uses for lookups.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace DK.Talvatro.Utils
{
	[global::Android.Runtime.Register("dk/talvatro/utils/Encryptor2", DoNotGenerateAcw = true)]
	public class Encryptor2 : global::Java.Lang.Object
	{
		/// <summary>
		/// Built once per process; it identifies the Java class for every lookup made through this
		/// type.
		/// </summary>
		private static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("dk/talvatro/utils/Encryptor2", typeof(Encryptor2));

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
		/// Wraps an existing Java reference; transfer decides whether this wrapper takes over that
		/// reference.
		/// </summary>
		protected Encryptor2(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}
}
