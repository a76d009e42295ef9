/*
 * Wraps a Java client class so that .NET code can call it and managed subclasses can override it.
 * Calls from C# go through the shared _members table, which finds each Java method by name and JNI
 * signature and invokes it virtually on the Java object. Calls from Java into a managed subclass
 * arrive through static n_ callbacks. The Get…Handler method named in each Register attribute
 * creates the delegate for its callback on first request. Strings and arrays are copied into new
 * JNI local references, which are freed in finally blocks, and object arguments are kept alive
 * until the Java call returns. The public constructor must attach a Java instance before any other
 * member is used.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.EP {
	[global::Android.Runtime.Register ("dk/talvatro/ep/EpClient", DoNotGenerateAcw=true)]
	public abstract partial class EpClient : global::Java.Lang.Object, global::DK.Talvatro.EP.IEpClient {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='authenticate' and count(parameter)=0]"
		[Register ("authenticate", "()V", "GetAuthenticateHandler")]
		public abstract void Authenticate ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='disconnect' and count(parameter)=0]"
		[Register ("disconnect", "()V", "GetDisconnectHandler")]
		public abstract void Disconnect ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='isCommandSupported' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("isCommandSupported", "(I)Z", "GetIsCommandSupported_IHandler")]
		public abstract bool IsCommandSupported (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='readData' and count(parameter)=0]"
		[Register ("readData", "()[B", "GetReadDataHandler")]
		protected abstract byte[] ReadData ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='sendCommand' and count(parameter)=1 and parameter[1][@type='dk.talvatro.ep.EpCommand']]"
		[Register ("sendCommand", "(Ldk/talvatro/ep/EpCommand;)Ljava/lang/String;", "GetSendCommand_Ldk_talvatro_ep_EpCommand_Handler")]
		public abstract string SendCommand (global::DK.Talvatro.EP.EpCommand p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='writeData' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("writeData", "([B)V", "GetWriteData_arrayBHandler")]
		protected abstract void WriteData (byte[] p0);


		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getBatteryStatus' and count(parameter)=0]"
		public virtual unsafe bool BatteryStatus {
			// Ties this getter to the Java method getBatteryStatus, whose JNI signature ()Z means
			// no arguments and a boolean result. The last argument names the static method below
			// that supplies the callback Java uses when a managed subclass overrides the property.
			[Register ("getBatteryStatus", "()Z", "GetGetBatteryStatusHandler")]
			get {
				// The id joins the Java method name and JNI signature with a dot. _members looks
				// the method up by this exact string, so it must match the Register attribute or
				// the lookup fails at run time.
				const string __id = "getBatteryStatus.()Z";
				try {
					// A virtual invoke dispatches on the Java object's runtime class, so an
					// override in a subclass is what runs. The argument pointer is null because
					// the method takes no arguments.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getBatteryVoltage' and count(parameter)=0]"
		public virtual unsafe int BatteryVoltage {
			[Register ("getBatteryVoltage", "()I", "GetGetBatteryVoltageHandler")]
			get {
				const string __id = "getBatteryVoltage.()I";
				try {
					// A primitive result comes back by value, so unlike the object-returning
					// getters there is no JNI reference to release.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getConnectionCounter' and count(parameter)=0]"
		public virtual unsafe long ConnectionCounter {
			// ()J is the JNI code for a Java long, which is why the property is 64-bit and uses
			// the Int64 invoke.
			[Register ("getConnectionCounter", "()J", "GetGetConnectionCounterHandler")]
			get {
				const string __id = "getConnectionCounter.()J";
				try {
					// The Int64 invoke must match the ()J signature; with it the full 64-bit value
					// arrives without truncation.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getDoorRelayStatus' and count(parameter)=0]"
		public virtual unsafe bool DoorRelayStatus {
			// Same shape as BatteryStatus: a no-argument boolean getter read through a virtual
			// call.
			[Register ("getDoorRelayStatus", "()Z", "GetGetDoorRelayStatusHandler")]
			get {
				const string __id = "getDoorRelayStatus.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getHardwareType' and count(parameter)=0]"
		public virtual unsafe int HardwareType {
			// The int is passed through exactly as Java returns it; no mapping to a .NET enum
			// happens here.
			[Register ("getHardwareType", "()I", "GetGetHardwareTypeHandler")]
			get {
				const string __id = "getHardwareType.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getHardwareVersion' and count(parameter)=0]"
		public virtual unsafe int HardwareVersion {
			// HardwareVersion follows the same int path as HardwareType, differing only in the
			// Java method id.
			[Register ("getHardwareVersion", "()I", "GetGetHardwareVersionHandler")]
			get {
				const string __id = "getHardwareVersion.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getInputStream' and count(parameter)=0]"
		public virtual unsafe global::Java.IO.DataInputStream InputStream {
			// This getter returns an object, so its signature names java.io.DataInputStream and
			// the result is a reference that must be wrapped.
			[Register ("getInputStream", "()Ljava/io/DataInputStream;", "GetGetInputStreamHandler")]
			get {
				const string __id = "getInputStream.()Ljava/io/DataInputStream;";
				try {
					// The object invoke yields a JNI local reference rather than a managed object;
					// the next line converts it.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetObject with TransferLocalRef takes over the local reference and releases
					// it. It returns the managed wrapper for that Java stream, or null when Java
					// returned null.
					return global::Java.Lang.Object.GetObject<global::Java.IO.DataInputStream> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getKey' and count(parameter)=0]"
		public virtual unsafe global::DK.Talvatro.EP.Key Key {
			// Reads the client's Key from Java on every access; no field here caches the wrapper.
			[Register ("getKey", "()Ldk/talvatro/ep/Key;", "GetGetKeyHandler")]
			get {
				const string __id = "getKey.()Ldk/talvatro/ep/Key;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Ownership of the returned local reference passes to the wrapper layer, just
					// as for InputStream.
					return global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.Key> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getMobileBluetoothAddress' and count(parameter)=0]"
		public virtual unsafe string MobileBluetoothAddress {
			// The Java result is a java.lang.String, which is converted to a .NET string rather
			// than wrapped.
			[Register ("getMobileBluetoothAddress", "()Ljava/lang/String;", "GetGetMobileBluetoothAddressHandler")]
			get {
				const string __id = "getMobileBluetoothAddress.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetString copies the Java string's characters into a new .NET string and,
					// because of TransferLocalRef, frees the local reference afterward.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getMotorControls' and count(parameter)=0]"
		public virtual unsafe global::DK.Talvatro.EP.MotorControls MotorControls {
			// MotorControls is read-write: this getter and the setter below map to two separate
			// Java methods.
			[Register ("getMotorControls", "()Ldk/talvatro/ep/MotorControls;", "GetGetMotorControlsHandler")]
			get {
				const string __id = "getMotorControls.()Ldk/talvatro/ep/MotorControls;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.MotorControls> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// The setter's signature takes one MotorControls reference and returns void (V). Its
			// handler name points to the setter callback further down.
			[Register ("setMotorControls", "(Ldk/talvatro/ep/MotorControls;)V", "GetSetMotorControls_Ldk_talvatro_ep_MotorControls_Handler")]
			set {
				const string __id = "setMotorControls.(Ldk/talvatro/ep/MotorControls;)V";
				try {
					// stackalloc puts the one-element argument buffer on the stack, so it needs no
					// freeing and lives only until this accessor returns.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value is sent as a zero handle, which Java receives as null.
					// Otherwise the wrapper's own handle is passed, without creating a new
					// reference.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// KeepAlive keeps the wrapper reachable until the Java call has returned. If
					// it were collected sooner, its handle could be released while Java still used
					// it.
					GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getNow' and count(parameter)=0]"
		public virtual unsafe global::Java.Util.Date Now {
			// The result stays a java.util.Date wrapper; it is not converted to a .NET DateTime.
			[Register ("getNow", "()Ljava/util/Date;", "GetGetNowHandler")]
			get {
				const string __id = "getNow.()Ljava/util/Date;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// A null Java Date comes back as a null wrapper.
					return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getOutputStream' and count(parameter)=0]"
		public virtual unsafe global::Java.IO.DataOutputStream OutputStream {
			// Counterpart of InputStream, returning the DataOutputStream wrapper fetched freshly
			// from Java on each read.
			[Register ("getOutputStream", "()Ljava/io/DataOutputStream;", "GetGetOutputStreamHandler")]
			get {
				const string __id = "getOutputStream.()Ljava/io/DataOutputStream;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Java.IO.DataOutputStream> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getSoftwareVersion' and count(parameter)=0]"
		public virtual unsafe int SoftwareVersion {
			// SoftwareVersion uses the same int path as the hardware getters.
			[Register ("getSoftwareVersion", "()I", "GetGetSoftwareVersionHandler")]
			get {
				const string __id = "getSoftwareVersion.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getTemperature' and count(parameter)=0]"
		public virtual unsafe int Temperature {
			// The Java int is returned raw, with no scaling or unit conversion applied here.
			[Register ("getTemperature", "()I", "GetGetTemperatureHandler")]
			get {
				const string __id = "getTemperature.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getTimeouts' and count(parameter)=0]"
		public virtual unsafe global::DK.Talvatro.EP.Timeouts Timeouts {
			// Timeouts is read-write in the same way as MotorControls, with separate Java get and
			// set methods.
			[Register ("getTimeouts", "()Ldk/talvatro/ep/Timeouts;", "GetGetTimeoutsHandler")]
			get {
				const string __id = "getTimeouts.()Ldk/talvatro/ep/Timeouts;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.Timeouts> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setTimeouts", "(Ldk/talvatro/ep/Timeouts;)V", "GetSetTimeouts_Ldk_talvatro_ep_Timeouts_Handler")]
			set {
				const string __id = "setTimeouts.(Ldk/talvatro/ep/Timeouts;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Uses the same null-to-zero-handle rule as the MotorControls setter.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='getTxSignalStrength' and count(parameter)=0]"
		public virtual unsafe global::DK.Talvatro.EP.TxSignalStrength TxSignalStrength {
			// TxSignalStrength is exchanged as a Java object wrapper in both directions, not as a
			// number.
			[Register ("getTxSignalStrength", "()Ldk/talvatro/ep/TxSignalStrength;", "GetGetTxSignalStrengthHandler")]
			get {
				const string __id = "getTxSignalStrength.()Ldk/talvatro/ep/TxSignalStrength;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.TxSignalStrength> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setTxSignalStrength", "(Ldk/talvatro/ep/TxSignalStrength;)V", "GetSetTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_Handler")]
			set {
				const string __id = "setTxSignalStrength.(Ldk/talvatro/ep/TxSignalStrength;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The handle is borrowed from the wrapper, and the finally block keeps that
					// wrapper alive until Java returns.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='changeAllKeys' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("changeAllKeys", "(Ljava/lang/String;)V", "GetChangeAllKeys_Ljava_lang_String_Handler")]
		public virtual unsafe void ChangeAllKeys (string? p0)
		{
			const string __id = "changeAllKeys.(Ljava/lang/String;)V";
			// The string argument has to become a Java string before the call. NewString creates
			// one as a local reference that this method owns and must delete.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The argument value carries only the raw handle of the new Java string.
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deleting in finally frees the reference even when the Java method throws.
				// Leaking local references, for example in a loop, could exhaust the JNI local
				// reference table.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='changeKeys' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("changeKeys", "(Ljava/lang/String;)V", "GetChangeKeys_Ljava_lang_String_Handler")]
		public virtual unsafe void ChangeKeys (string? p0)
		{
			const string __id = "changeKeys.(Ljava/lang/String;)V";
			// ChangeKeys marshals its string exactly as ChangeAllKeys does; only the Java method
			// id differs.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='close' and count(parameter)=0]"
		[Register ("close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			const string __id = "close.()V";
			try {
				// Close takes no arguments, so there is nothing to convert, free or keep alive.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='connect' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='dk.talvatro.ep.io.BluetoothConnector'] and parameter[3][@type='java.util.Date']]"
		[Register ("connect", "(Ljava/lang/String;Ldk/talvatro/ep/io/BluetoothConnector;Ljava/util/Date;)V", "GetConnect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_Handler")]
		public virtual unsafe void Connect (string? p0, global::DK.Talvatro.EP.IO.IBluetoothConnector? p1, global::Java.Util.Date? p2)
		{
			// The three parameters are, in order, a Java String, a BluetoothConnector and a
			// java.util.Date, matching the argument slots below.
			const string __id = "connect.(Ljava/lang/String;Ldk/talvatro/ep/io/BluetoothConnector;Ljava/util/Date;)V";
			// Only the string needs a new Java object. The connector and date already have Java
			// objects, and their handles are passed directly.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				// p1 is typed as an interface, so it is cast to Java.Lang.Object to reach its
				// handle. An implementation not derived from Java.Lang.Object would throw
				// InvalidCastException here.
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Only native_p0 was created by this method, so it is the only reference deleted.
				// The handles of p1 and p2 belong to their wrappers, which are just kept alive.
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p1);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='onlineExchange' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='boolean']]"
		[Register ("onlineExchange", "([BZ)[B", "GetOnlineExchange_arrayBZHandler")]
		public virtual unsafe byte[] OnlineExchange (byte[]? p0, bool p1)
		{
			// The signature ([BZ)[B takes a byte array and a boolean and returns a new byte array.
			const string __id = "onlineExchange.([BZ)[B";
			// NewArray copies the managed bytes into a new Java byte[]. From here on, the managed
			// array and the Java array are separate copies.
			var native_p0 = JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// The boolean goes across by value, with no reference involved.
				__args [1] = new JniArgumentValue (p1);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned Java array is copied into a fresh managed byte[], and its local
				// reference is released.
				return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// Java may have changed the argument array, so its contents are copied back into
				// p0 before the reference is deleted. For example, if p0 was {1,2,3} and Java set
				// element 0 to 9, the caller sees {9,2,3}. Both the copy-back and the delete are
				// skipped for a null p0.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='open' and count(parameter)=1 and parameter[1][@type='dk.talvatro.ep.EpCommand']]"
		[Register ("open", "(Ldk/talvatro/ep/EpCommand;)V", "GetOpen_Ldk_talvatro_ep_EpCommand_Handler")]
		public virtual unsafe void Open (global::DK.Talvatro.EP.EpCommand? p0)
		{
			// Open passes an EpCommand object and returns nothing. SendCommand, by contrast, is
			// abstract and returns a string.
			const string __id = "open.(Ldk/talvatro/ep/EpCommand;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null command reaches Java as a null reference.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='setLedStatus' and count(parameter)=3 and parameter[1][@type='boolean'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean']]"
		[Register ("setLedStatus", "(ZZZ)V", "GetSetLedStatus_ZZZHandler")]
		public virtual unsafe void SetLedStatus (bool p0, bool p1, bool p2)
		{
			// The three booleans map to the JNI signature (ZZZ)V and are passed in the order p0,
			// p1, p2.
			const string __id = "setLedStatus.(ZZZ)V";
			// There is no try/finally because every argument is a primitive, so no reference needs
			// releasing or keeping alive.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			__args [2] = new JniArgumentValue (p2);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Caches the callback delegate for getBatteryStatus. It stays null until the handler is
		/// first requested, and the same delegate is reused after that.
		/// </summary>
		static Delegate? cb_getBatteryStatus;
#pragma warning disable 0169
		/// <summary>
		/// This method is named in the getter's Register attribute. The runtime calls it when
		/// registering Java-callable methods for a managed subclass, and it wraps
		/// n_GetBatteryStatus in a delegate.
		/// </summary>
		static Delegate GetGetBatteryStatusHandler ()
		{
			// The null check makes creation lazy; every later call returns the cached delegate.
			if (cb_getBatteryStatus == null)
				cb_getBatteryStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetBatteryStatus);
			return cb_getBatteryStatus;
		}

		/// <summary>
		/// Entry point from Java: Java passes its JNIEnv and the calling object's reference, and
		/// the method returns the managed property value as a Java boolean.
		/// </summary>
		static bool n_GetBatteryStatus (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the this reference belongs to the calling Java frame.
			// The lookup returns the managed object tied to that Java instance, and the ! asserts
			// that it exists.
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reading the virtual property lets a managed override supply the value.
			return __this.BatteryStatus;
		}
#pragma warning restore 0169

		static Delegate? cb_getBatteryVoltage;
#pragma warning disable 0169
		static Delegate GetGetBatteryVoltageHandler ()
		{
			if (cb_getBatteryVoltage == null)
				cb_getBatteryVoltage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBatteryVoltage);
			return cb_getBatteryVoltage;
		}

		/// <summary>
		/// The int property value goes back to Java directly as a jint.
		/// </summary>
		static int n_GetBatteryVoltage (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.BatteryVoltage;
		}
#pragma warning restore 0169

		static Delegate? cb_getConnectionCounter;
#pragma warning disable 0169
		static Delegate GetGetConnectionCounterHandler ()
		{
			if (cb_getConnectionCounter == null)
				cb_getConnectionCounter = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetConnectionCounter);
			return cb_getConnectionCounter;
		}

		/// <summary>
		/// The long value is returned as a 64-bit jlong, matching the ()J signature.
		/// </summary>
		static long n_GetConnectionCounter (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ConnectionCounter;
		}
#pragma warning restore 0169

		static Delegate? cb_getDoorRelayStatus;
#pragma warning disable 0169
		static Delegate GetGetDoorRelayStatusHandler ()
		{
			if (cb_getDoorRelayStatus == null)
				cb_getDoorRelayStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetDoorRelayStatus);
			return cb_getDoorRelayStatus;
		}

		static bool n_GetDoorRelayStatus (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java receives the bool returned by the managed DoorRelayStatus property.
			return __this.DoorRelayStatus;
		}
#pragma warning restore 0169

		static Delegate? cb_getHardwareType;
#pragma warning disable 0169
		static Delegate GetGetHardwareTypeHandler ()
		{
			if (cb_getHardwareType == null)
				cb_getHardwareType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHardwareType);
			return cb_getHardwareType;
		}

		static int n_GetHardwareType (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HardwareType;
		}
#pragma warning restore 0169

		static Delegate? cb_getHardwareVersion;
#pragma warning disable 0169
		static Delegate GetGetHardwareVersionHandler ()
		{
			if (cb_getHardwareVersion == null)
				cb_getHardwareVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHardwareVersion);
			return cb_getHardwareVersion;
		}

		static int n_GetHardwareVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HardwareVersion;
		}
#pragma warning restore 0169

		static Delegate? cb_getInputStream;
#pragma warning disable 0169
		static Delegate GetGetInputStreamHandler ()
		{
			if (cb_getInputStream == null)
				cb_getInputStream = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInputStream);
			return cb_getInputStream;
		}

		/// <summary>
		/// Object results must travel back to Java as JNI references, so the return type here is
		/// IntPtr rather than the wrapper type.
		/// </summary>
		static IntPtr n_GetInputStream (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle creates a new local reference to the stream's Java object, and the
			// calling Java frame owns that reference.
			return JNIEnv.ToLocalJniHandle (__this.InputStream);
		}
#pragma warning restore 0169

		static Delegate? cb_getKey;
#pragma warning disable 0169
		static Delegate GetGetKeyHandler ()
		{
			if (cb_getKey == null)
				cb_getKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetKey);
			return cb_getKey;
		}

		static IntPtr n_GetKey (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Key wrapper is turned back into a local reference in the same way, and the
			// caller owns it.
			return JNIEnv.ToLocalJniHandle (__this.Key);
		}
#pragma warning restore 0169

		static Delegate? cb_getMobileBluetoothAddress;
#pragma warning disable 0169
		static Delegate GetGetMobileBluetoothAddressHandler ()
		{
			if (cb_getMobileBluetoothAddress == null)
				cb_getMobileBluetoothAddress = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMobileBluetoothAddress);
			return cb_getMobileBluetoothAddress;
		}

		static IntPtr n_GetMobileBluetoothAddress (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed string is copied into a new Java string. Ownership of that local
			// reference passes to the Java caller, so it is not deleted here.
			return JNIEnv.NewString (__this.MobileBluetoothAddress);
		}
#pragma warning restore 0169

		static Delegate? cb_getMotorControls;
#pragma warning disable 0169
		static Delegate GetGetMotorControlsHandler ()
		{
			if (cb_getMotorControls == null)
				cb_getMotorControls = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMotorControls);
			return cb_getMotorControls;
		}

		static IntPtr n_GetMotorControls (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.MotorControls);
		}
#pragma warning restore 0169

		/// <summary>
		/// Setters get their own cached delegate, separate from the getter's, because their
		/// signature differs: one extra reference argument and no result.
		/// </summary>
		static Delegate? cb_setMotorControls_Ldk_talvatro_ep_MotorControls_;
#pragma warning disable 0169
		static Delegate GetSetMotorControls_Ldk_talvatro_ep_MotorControls_Handler ()
		{
			if (cb_setMotorControls_Ldk_talvatro_ep_MotorControls_ == null)
				cb_setMotorControls_Ldk_talvatro_ep_MotorControls_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMotorControls_Ldk_talvatro_ep_MotorControls_);
			return cb_setMotorControls_Ldk_talvatro_ep_MotorControls_;
		}

		/// <summary>
		/// The setter callback receives the new value as a third raw handle alongside JNIEnv and
		/// this.
		/// </summary>
		static void n_SetMotorControls_Ldk_talvatro_ep_MotorControls_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument handle also belongs to the Java caller, so it is wrapped with
			// DoNotTransfer. The result is nullable because Java may pass null.
			global::DK.Talvatro.EP.MotorControls? p0 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.MotorControls> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Assigning through the virtual property runs the managed setter, so a subclass
			// override sees the value.
			__this.MotorControls = p0;
		}
#pragma warning restore 0169

		static Delegate? cb_getNow;
#pragma warning disable 0169
		static Delegate GetGetNowHandler ()
		{
			if (cb_getNow == null)
				cb_getNow = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetNow);
			return cb_getNow;
		}

		static IntPtr n_GetNow (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Date wrapper goes back to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.Now);
		}
#pragma warning restore 0169

		static Delegate? cb_getOutputStream;
#pragma warning disable 0169
		static Delegate GetGetOutputStreamHandler ()
		{
			if (cb_getOutputStream == null)
				cb_getOutputStream = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOutputStream);
			return cb_getOutputStream;
		}

		static IntPtr n_GetOutputStream (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.OutputStream);
		}
#pragma warning restore 0169

		static Delegate? cb_getSoftwareVersion;
#pragma warning disable 0169
		static Delegate GetGetSoftwareVersionHandler ()
		{
			if (cb_getSoftwareVersion == null)
				cb_getSoftwareVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSoftwareVersion);
			return cb_getSoftwareVersion;
		}

		static int n_GetSoftwareVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SoftwareVersion;
		}
#pragma warning restore 0169

		static Delegate? cb_getTemperature;
#pragma warning disable 0169
		static Delegate GetGetTemperatureHandler ()
		{
			if (cb_getTemperature == null)
				cb_getTemperature = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetTemperature);
			return cb_getTemperature;
		}

		static int n_GetTemperature (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Temperature;
		}
#pragma warning restore 0169

		static Delegate? cb_getTimeouts;
#pragma warning disable 0169
		static Delegate GetGetTimeoutsHandler ()
		{
			if (cb_getTimeouts == null)
				cb_getTimeouts = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTimeouts);
			return cb_getTimeouts;
		}

		static IntPtr n_GetTimeouts (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Timeouts);
		}
#pragma warning restore 0169

		static Delegate? cb_setTimeouts_Ldk_talvatro_ep_Timeouts_;
#pragma warning disable 0169
		static Delegate GetSetTimeouts_Ldk_talvatro_ep_Timeouts_Handler ()
		{
			if (cb_setTimeouts_Ldk_talvatro_ep_Timeouts_ == null)
				cb_setTimeouts_Ldk_talvatro_ep_Timeouts_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTimeouts_Ldk_talvatro_ep_Timeouts_);
			return cb_setTimeouts_Ldk_talvatro_ep_Timeouts_;
		}

		static void n_SetTimeouts_Ldk_talvatro_ep_Timeouts_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DK.Talvatro.EP.Timeouts? p0 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.Timeouts> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Assigning runs the managed Timeouts setter with the unwrapped value.
			__this.Timeouts = p0;
		}
#pragma warning restore 0169

		static Delegate? cb_getTxSignalStrength;
#pragma warning disable 0169
		static Delegate GetGetTxSignalStrengthHandler ()
		{
			if (cb_getTxSignalStrength == null)
				cb_getTxSignalStrength = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTxSignalStrength);
			return cb_getTxSignalStrength;
		}

		static IntPtr n_GetTxSignalStrength (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.TxSignalStrength);
		}
#pragma warning restore 0169

		static Delegate? cb_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_;
#pragma warning disable 0169
		static Delegate GetSetTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_Handler ()
		{
			if (cb_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_ == null)
				cb_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_);
			return cb_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_;
		}

		static void n_SetTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DK.Talvatro.EP.TxSignalStrength? p0 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.TxSignalStrength> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Hands the incoming TxSignalStrength, possibly null, to the managed setter.
			__this.TxSignalStrength = p0;
		}
#pragma warning restore 0169

		static Delegate? cb_authenticate;
#pragma warning disable 0169
		static Delegate GetAuthenticateHandler ()
		{
			if (cb_authenticate == null)
				cb_authenticate = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Authenticate);
			return cb_authenticate;
		}

		/// <summary>
		/// Authenticate is abstract in this class, so this callback ends in a subclass
		/// implementation.
		/// </summary>
		static void n_Authenticate (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Authenticate ();
		}
#pragma warning restore 0169

		static Delegate? cb_changeAllKeys_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetChangeAllKeys_Ljava_lang_String_Handler ()
		{
			if (cb_changeAllKeys_Ljava_lang_String_ == null)
				cb_changeAllKeys_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ChangeAllKeys_Ljava_lang_String_);
			return cb_changeAllKeys_Ljava_lang_String_;
		}

		static void n_ChangeAllKeys_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The string argument is copied into a .NET string. DoNotTransfer leaves the Java
			// reference with the caller instead of deleting it.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Calling the virtual method lets a subclass override of ChangeAllKeys receive the
			// call.
			__this.ChangeAllKeys (p0);
		}
#pragma warning restore 0169

		static Delegate? cb_changeKeys_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetChangeKeys_Ljava_lang_String_Handler ()
		{
			if (cb_changeKeys_Ljava_lang_String_ == null)
				cb_changeKeys_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ChangeKeys_Ljava_lang_String_);
			return cb_changeKeys_Ljava_lang_String_;
		}

		static void n_ChangeKeys_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Same string handling as the ChangeAllKeys callback, forwarding to ChangeKeys.
			__this.ChangeKeys (p0);
		}
#pragma warning restore 0169

		static Delegate? cb_close;
#pragma warning disable 0169
		static Delegate GetCloseHandler ()
		{
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Close, like the other void callbacks, returns nothing to Java.
			__this.Close ();
		}
#pragma warning restore 0169

		static Delegate? cb_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_;
#pragma warning disable 0169
		static Delegate GetConnect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_Handler ()
		{
			if (cb_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_ == null)
				cb_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_Connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_);
			return cb_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_;
		}

		/// <summary>
		/// Each of the three Java arguments arrives as its own handle, in the same order as the
		/// connect signature.
		/// </summary>
		static void n_Connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The connector is unwrapped as the interface type, so any managed implementation
			// registered for that Java object is returned.
			global::DK.Talvatro.EP.IO.IBluetoothConnector? p1 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IO.IBluetoothConnector> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Date? p2 = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_p2, JniHandleOwnership.DoNotTransfer);
			// Forwards all three values, any of which may be null, to the virtual Connect.
			__this.Connect (p0, p1, p2);
		}
#pragma warning restore 0169

		static Delegate? cb_disconnect;
#pragma warning disable 0169
		static Delegate GetDisconnectHandler ()
		{
			if (cb_disconnect == null)
				cb_disconnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Disconnect);
			return cb_disconnect;
		}

		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Disconnect is abstract, so only a subclass implementation can handle this call.
			__this.Disconnect ();
		}
#pragma warning restore 0169

		static Delegate? cb_isCommandSupported_I;
#pragma warning disable 0169
		static Delegate GetIsCommandSupported_IHandler ()
		{
			if (cb_isCommandSupported_I == null)
				cb_isCommandSupported_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_Z) n_IsCommandSupported_I);
			return cb_isCommandSupported_I;
		}

		/// <summary>
		/// The int command code arrives by value and is forwarded unchanged. The bool answer goes
		/// straight back to Java.
		/// </summary>
		static bool n_IsCommandSupported_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsCommandSupported (p0);
		}
#pragma warning restore 0169

		static Delegate? cb_onlineExchange_arrayBZ;
#pragma warning disable 0169
		static Delegate GetOnlineExchange_arrayBZHandler ()
		{
			if (cb_onlineExchange_arrayBZ == null)
				cb_onlineExchange_arrayBZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_L) n_OnlineExchange_arrayBZ);
			return cb_onlineExchange_arrayBZ;
		}

		static IntPtr n_OnlineExchange_arrayBZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java argument array is copied into a new managed byte[]; a null reference gives
			// null.
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// The managed result is copied into a new Java array before the argument is synced
			// back, so __ret is independent of p0.
			var __ret = JNIEnv.NewArray (__this.OnlineExchange (p0, p1));
			// Changes the managed override made to p0 are copied into the Java array, so the Java
			// caller sees them, mirroring the copy-back in OnlineExchange.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		static Delegate? cb_open_Ldk_talvatro_ep_EpCommand_;
#pragma warning disable 0169
		static Delegate GetOpen_Ldk_talvatro_ep_EpCommand_Handler ()
		{
			if (cb_open_Ldk_talvatro_ep_EpCommand_ == null)
				cb_open_Ldk_talvatro_ep_EpCommand_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Open_Ldk_talvatro_ep_EpCommand_);
			return cb_open_Ldk_talvatro_ep_EpCommand_;
		}

		static void n_Open_Ldk_talvatro_ep_EpCommand_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DK.Talvatro.EP.EpCommand? p0 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpCommand> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Open receives the unwrapped EpCommand, possibly null.
			__this.Open (p0);
		}
#pragma warning restore 0169

		static Delegate? cb_readData;
#pragma warning disable 0169
		static Delegate GetReadDataHandler ()
		{
			if (cb_readData == null)
				cb_readData = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ReadData);
			return cb_readData;
		}

		/// <summary>
		/// ReadData is protected and abstract. This callback is how Java reaches a managed
		/// subclass's implementation.
		/// </summary>
		static IntPtr n_ReadData (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The bytes the subclass returns are copied into a new Java byte[], whose local
			// reference goes to the caller.
			return JNIEnv.NewArray (__this.ReadData ());
		}
#pragma warning restore 0169

		static Delegate? cb_sendCommand_Ldk_talvatro_ep_EpCommand_;
#pragma warning disable 0169
		static Delegate GetSendCommand_Ldk_talvatro_ep_EpCommand_Handler ()
		{
			if (cb_sendCommand_Ldk_talvatro_ep_EpCommand_ == null)
				cb_sendCommand_Ldk_talvatro_ep_EpCommand_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SendCommand_Ldk_talvatro_ep_EpCommand_);
			return cb_sendCommand_Ldk_talvatro_ep_EpCommand_;
		}

		static IntPtr n_SendCommand_Ldk_talvatro_ep_EpCommand_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DK.Talvatro.EP.EpCommand? p0 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpCommand> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The abstract SendCommand's string result is converted to a new Java string for the
			// caller.
			return JNIEnv.NewString (__this.SendCommand (p0));
		}
#pragma warning restore 0169

		static Delegate? cb_setLedStatus_ZZZ;
#pragma warning disable 0169
		static Delegate GetSetLedStatus_ZZZHandler ()
		{
			if (cb_setLedStatus_ZZZ == null)
				cb_setLedStatus_ZZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZZZ_V) n_SetLedStatus_ZZZ);
			return cb_setLedStatus_ZZZ;
		}

		static void n_SetLedStatus_ZZZ (IntPtr jnienv, IntPtr native__this, bool p0, bool p1, bool p2)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The three flags are forwarded in the order they arrived.
			__this.SetLedStatus (p0, p1, p2);
		}
#pragma warning restore 0169

		static Delegate? cb_writeData_arrayB;
#pragma warning disable 0169
		static Delegate GetWriteData_arrayBHandler ()
		{
			if (cb_writeData_arrayB == null)
				cb_writeData_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_WriteData_arrayB);
			return cb_writeData_arrayB;
		}

		static void n_WriteData_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.EpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The bytes Java wants written are copied into a managed array before the abstract
			// WriteData runs.
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.WriteData (p0);
			// If WriteData modifies the managed array, the changes are copied back into the Java
			// array afterward; a null argument skips this.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// One static table per class caches the Java class reference and method ids for every call
		/// in this file. Its class name must match the one in the class's Register attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("dk/talvatro/ep/EpClient", typeof (EpClient));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Exposes the shared table so the base class resolves members against this Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Gives the base class the Java class handle held by _members.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			// Gives the base class the managed type that _members was created for, EpClient.
			get { return _members.ManagedPeerType; }
		}


		/// <summary>
		/// Offers the same Java class handle to other code in this assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Used when a Java object already exists and needs a managed wrapper. transfer states
		/// whether the wrapper takes over the given reference.
		/// </summary>
		protected EpClient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/constructor[@name='EpClient' and count(parameter)=1 and parameter[1][@type='dk.talvatro.ep.Key']]"
		[Register (".ctor", "(Ldk/talvatro/ep/Key;)V", "")]
		public unsafe EpClient (global::DK.Talvatro.EP.Key? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already non-zero only if a Java instance was attached while the base
			// constructor ran. Returning here avoids creating a second Java object for the same
			// wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() is passed below so that a managed subclass creates an instance of its own
			// Java type rather than of the base class.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// StartCreateInstance starts the Java instance for the constructor that takes a
				// Key. The constructor signature string must match the Register attribute.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ldk/talvatro/ep/Key;)V", GetType (), __args);
				// The handle is stored before FinishCreateInstance, so Java callbacks made during
				// construction can find this wrapper.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Finishes creation with the same signature and arguments that were passed to
				// StartCreateInstance.
				_members.InstanceMethods.FinishCreateInstance ("(Ldk/talvatro/ep/Key;)V", this, __args);
			} finally {
				// Keeps the Key wrapper alive until the Java constructor has used its handle.
				GC.KeepAlive (p0);
			}
		}

	}
}
