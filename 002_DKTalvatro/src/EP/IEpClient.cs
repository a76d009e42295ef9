using _P_ = global::Android.Runtime;
using _J_ =  global::Java.Interop;
using _L_ = global::System;
using _G_ = global::System.IO;
using _A_ = global::Android.Runtime.InputStreamAdapter;
using _B_ = global::Android.Runtime.OutputStreamAdapter;
using _N_ =  global::Android.Runtime;
using _O_ = global::Java.Lang;
using _K_ =  DK.Talvatro.EP.IO;
using _M_ =  Android.Runtime;
using _FN_ = global::DK.Talvatro.EP;
using _FW_ = global::DK.Talvatro.EP.IO;
using _FQ_ = global::DK.Talvatro.Lib;
using _FT_ = global::DK.Talvatro.Lib.Model;

namespace DK.Talvatro.EP;

// Metadata.xml XPath interface reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']"
[_P_.Register ("dk/talvatro/ep/IEpClient", "", "DK.Talvatro.EP.IEpClientInvoker")]
public partial interface IEpClient : _N_.IJavaObject, _L_.IDisposable, _J_.IJavaPeerable
{

	/// <summary>
	/// Each Register names the Java getter, its JNI signature and the handler on IEpClientInvoker
	/// in assembly DalleNo. That handler is what Java reaches when it calls a managed
	/// implementation, so renaming the getter, the handler or the invoker breaks that path.
	/// Signature "()Z" is a Java boolean, which is bound as bool.
	/// </summary>
	bool BatteryStatus {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='getBatteryStatus' and count(parameter)=0]"
		[_P_.Register ("getBatteryStatus", "()Z", "GetGetBatteryStatusHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// "()I" is a 32-bit Java int, which maps exactly onto C# int. No conversion or scaling happens
	/// in the binding.
	/// </summary>
	int BatteryVoltage {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='getBatteryVoltage' and count(parameter)=0]"
		[_P_.Register ("getBatteryVoltage", "()I", "GetGetBatteryVoltageHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// "()J" is a 64-bit Java long, so the property must stay long. Narrowing it to int would
	/// truncate values above 2147483647.
	/// </summary>
	long ConnectionCounter {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='getConnectionCounter' and count(parameter)=0]"
		[_P_.Register ("getConnectionCounter", "()J", "GetGetConnectionCounterHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// Bound as bool from "()Z", the same way as BatteryStatus.
	/// </summary>
	bool DoorRelayStatus {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='getDoorRelayStatus' and count(parameter)=0]"
		[_P_.Register ("getDoorRelayStatus", "()Z", "GetGetDoorRelayStatusHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// Read-only: only getHardwareType is registered, so there is no setter to bind.
	/// </summary>
	int HardwareType {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='getHardwareType' and count(parameter)=0]"
		[_P_.Register ("getHardwareType", "()I", "GetGetHardwareTypeHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// Read-only int from "()I". The value passes through unchanged.
	/// </summary>
	int HardwareVersion {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='getHardwareVersion' and count(parameter)=0]"
		[_P_.Register ("getHardwareVersion", "()I", "GetGetHardwareVersionHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// The getter and the setter are registered separately, as getMotorControls and
	/// setMotorControls, each with its own handler. Removing either accessor drops the matching
	/// Java method from the binding. The type is nullable because a Java object reference can be
	/// null.
	/// </summary>
	_FN_.MotorControls? MotorControls {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='getMotorControls' and count(parameter)=0]"
		[_P_.Register ("getMotorControls", "()Ldk/talvatro/ep/MotorControls;", "GetGetMotorControlsHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		get;
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='setMotorControls' and count(parameter)=1]"
		[_P_.Register ("setMotorControls", "(Ldk/talvatro/ep/MotorControls;)V", "GetSetMotorControls_Ldk_talvatro_ep_MotorControls_Handler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		set;
	}

	/// <summary>
	/// Read-only int bound from getSoftwareVersion "()I".
	/// </summary>
	int SoftwareVersion {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='getSoftwareVersion' and count(parameter)=0]"
		[_P_.Register ("getSoftwareVersion", "()I", "GetGetSoftwareVersionHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// Read-only int bound from getTemperature "()I". The binding applies no unit conversion.
	/// </summary>
	int Temperature {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='getTemperature' and count(parameter)=0]"
		[_P_.Register ("getTemperature", "()I", "GetGetTemperatureHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// Settable object property. The setter signature "(Ldk/talvatro/ep/Timeouts;)V" takes a
	/// Timeouts reference, and null is allowed by the nullable annotation.
	/// </summary>
	_FN_.Timeouts? Timeouts {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='getTimeouts' and count(parameter)=0]"
		[_P_.Register ("getTimeouts", "()Ldk/talvatro/ep/Timeouts;", "GetGetTimeoutsHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		get;
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='setTimeouts' and count(parameter)=1]"
		[_P_.Register ("setTimeouts", "(Ldk/talvatro/ep/Timeouts;)V", "GetSetTimeouts_Ldk_talvatro_ep_Timeouts_Handler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		set;
	}

	/// <summary>
	/// Same get/set pairing as Timeouts, with TxSignalStrength references in both directions.
	/// </summary>
	_FN_.TxSignalStrength? TxSignalStrength {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='getTxSignalStrength' and count(parameter)=0]"
		[_P_.Register ("getTxSignalStrength", "()Ldk/talvatro/ep/TxSignalStrength;", "GetGetTxSignalStrengthHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		get;
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='setTxSignalStrength' and count(parameter)=1]"
		[_P_.Register ("setTxSignalStrength", "(Ldk/talvatro/ep/TxSignalStrength;)V", "GetSetTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_Handler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
		set;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='authenticate' and count(parameter)=0]"
	[_P_.Register ("authenticate", "()V", "GetAuthenticateHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
	void Authenticate ();

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='changeAllKeys' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[_P_.Register ("changeAllKeys", "(Ljava/lang/String;)V", "GetChangeAllKeys_Ljava_lang_String_Handler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
	void ChangeAllKeys (string? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='changeKeys' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[_P_.Register ("changeKeys", "(Ljava/lang/String;)V", "GetChangeKeys_Ljava_lang_String_Handler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
	void ChangeKeys (string? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='close' and count(parameter)=0]"
	[_P_.Register ("close", "()V", "GetCloseHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
	void Close ();

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='connect' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='dk.talvatro.ep.io.BluetoothConnector'] and parameter[3][@type='java.util.Date']]"
	[_P_.Register ("connect", "(Ljava/lang/String;Ldk/talvatro/ep/io/BluetoothConnector;Ljava/util/Date;)V", "GetConnect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_Handler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
	void Connect (string p0, global::DK.Talvatro.EP.IO.IBluetoothConnector? p1, global::Java.Util.Date? p2);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='disconnect' and count(parameter)=0]"
	[_P_.Register ("disconnect", "()V", "GetDisconnectHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
	void Disconnect ();

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='onlineExchange' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='boolean']]"
	[_P_.Register ("onlineExchange", "([BZ)[B", "GetOnlineExchange_arrayBZHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
	byte[] OnlineExchange (byte[]? p0, bool p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='open' and count(parameter)=1 and parameter[1][@type='dk.talvatro.ep.EpCommand']]"
	[_P_.Register ("open", "(Ldk/talvatro/ep/EpCommand;)V", "GetOpen_Ldk_talvatro_ep_EpCommand_Handler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
	void Open (global::DK.Talvatro.EP.EpCommand? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='sendCommand' and count(parameter)=1 and parameter[1][@type='dk.talvatro.ep.EpCommand']]"
	[_P_.Register ("sendCommand", "(Ldk/talvatro/ep/EpCommand;)Ljava/lang/String;", "GetSendCommand_Ldk_talvatro_ep_EpCommand_Handler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
	string SendCommand (global::DK.Talvatro.EP.EpCommand? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/interface[@name='IEpClient']/method[@name='setLedStatus' and count(parameter)=3 and parameter[1][@type='boolean'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean']]"
	[_P_.Register ("setLedStatus", "(ZZZ)V", "GetSetLedStatus_ZZZHandler:DK.Talvatro.EP.IEpClientInvoker, DalleNo")]
	void SetLedStatus (bool p0, bool p1, bool p2);

}
