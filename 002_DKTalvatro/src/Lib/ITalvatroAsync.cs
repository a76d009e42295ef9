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

namespace DK.Talvatro.Lib;

// Metadata.xml XPath interface reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']"
[_P_.Register ("dk/talvatro/lib/TalvatroAsync", "", "DK.Talvatro.Lib.ITalvatroAsyncInvoker")]
public partial interface ITalvatroAsync : _N_.IJavaObject, _L_.IDisposable, _J_.IJavaPeerable {

	/// <summary>
	/// Members are bound to the Java interface dk/talvatro/lib/TalvatroAsync. Each Register gives
	/// the Java method name, the JNI signature and the handler on ITalvatroAsyncInvoker in assembly
	/// DalleNo. Overloads such as the two Init, LockDoor and OpenDoor variants are told apart only
	/// by their signatures, so those strings must match the Java side exactly. Operations return
	/// ITalvatroTask rather than a direct result. The token is a nullable string, and a Java null
	/// arrives as C# null.
	/// </summary>
	string? CurrentSessionToken {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='getCurrentSessionToken' and count(parameter)=0]"
		[_P_.Register ("getCurrentSessionToken", "()Ljava/lang/String;", "GetGetCurrentSessionTokenHandler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// The Java getter is named isSignedIn rather than getSignedIn, and the Register keeps that
	/// exact name. Signature "()Z" makes it a bool.
	/// </summary>
	bool IsSignedIn {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='isSignedIn' and count(parameter)=0]"
		[_P_.Register ("isSignedIn", "()Z", "GetIsSignedInHandler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// The JNI signature "()Ljava/util/List;" carries no element type. DoorUnit as the element type
	/// comes from the binding declaration, not from the Java method signature. The list itself is
	/// nullable.
	/// </summary>
	global::System.Collections.Generic.IList<_FQ_.Model.DoorUnit>? Keys {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='getKeys' and count(parameter)=0]"
		[_P_.Register ("getKeys", "()Ljava/util/List;", "GetGetKeysHandler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// Read-only nullable string bound from getMyBluetoothAddress. No format is checked in the
	/// binding.
	/// </summary>
	string? MyBluetoothAddress {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='getMyBluetoothAddress' and count(parameter)=0]"
		[_P_.Register ("getMyBluetoothAddress", "()Ljava/lang/String;", "GetGetMyBluetoothAddressHandler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
		get;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='close' and count(parameter)=0]"
	[_P_.Register ("close", "()V", "GetCloseHandler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	void Close ();

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='init' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.model.InitRequest']]"
	[_P_.Register ("init", "(Ldk/talvatro/lib/model/InitRequest;)Ldk/talvatro/lib/TalvatroTask;", "GetInit_Ldk_talvatro_lib_model_InitRequest_Handler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	_FQ_.ITalvatroTask? Init (_FT_.InitRequest? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='init' and count(parameter)=2 and parameter[1][@type='dk.talvatro.lib.model.InitRequest'] and parameter[2][@type='dk.talvatro.lib.TalvatroCallback']]"
	[_P_.Register ("init", "(Ldk/talvatro/lib/model/InitRequest;Ldk/talvatro/lib/TalvatroCallback;)Ldk/talvatro/lib/TalvatroTask;", "GetInit_Ldk_talvatro_lib_model_InitRequest_Ldk_talvatro_lib_TalvatroCallback_Handler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	_FQ_.ITalvatroTask? Init (_FT_.InitRequest? p0, _FQ_.ITalvatroCallback? p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='lockDoor' and count(parameter)=0]"
	[_P_.Register ("lockDoor", "()Ldk/talvatro/lib/TalvatroTask;", "GetLockDoorHandler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	_FQ_.ITalvatroTask? LockDoor ();

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='lockDoor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[_P_.Register ("lockDoor", "(Ljava/lang/String;)Ldk/talvatro/lib/TalvatroTask;", "GetLockDoor_Ljava_lang_String_Handler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	_FQ_.ITalvatroTask? LockDoor (string? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='login' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.model.LoginRequest']]"
	[_P_.Register ("login", "(Ldk/talvatro/lib/model/LoginRequest;)Ldk/talvatro/lib/TalvatroTask;", "GetLogin_Ldk_talvatro_lib_model_LoginRequest_Handler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	_FQ_.ITalvatroTask? Login (_FT_.LoginRequest? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='logout' and count(parameter)=0]"
	[_P_.Register ("logout", "()Ldk/talvatro/lib/TalvatroTask;", "GetLogoutHandler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	_FQ_.ITalvatroTask? Logout ();

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='openDoor' and count(parameter)=0]"
	[_P_.Register ("openDoor", "()Ldk/talvatro/lib/TalvatroTask;", "GetOpenDoorHandler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	_FQ_.ITalvatroTask? OpenDoor ();

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='openDoor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[_P_.Register ("openDoor", "(Ljava/lang/String;)Ldk/talvatro/lib/TalvatroTask;", "GetOpenDoor_Ljava_lang_String_Handler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	_FQ_.ITalvatroTask? OpenDoor (string? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='prelogin' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.model.PreloginRequest']]"
	[_P_.Register ("prelogin", "(Ldk/talvatro/lib/model/PreloginRequest;)Ldk/talvatro/lib/TalvatroTask;", "GetPrelogin_Ldk_talvatro_lib_model_PreloginRequest_Handler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	_FQ_.ITalvatroTask? Prelogin (_FT_.PreloginRequest? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='relogin' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.model.LoginRequest']]"
	[_P_.Register ("relogin", "(Ldk/talvatro/lib/model/LoginRequest;)Ldk/talvatro/lib/TalvatroTask;", "GetRelogin_Ldk_talvatro_lib_model_LoginRequest_Handler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	_FQ_.ITalvatroTask? Relogin (_FT_.LoginRequest? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='setCallback' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.TalvatroCallback']]"
	[_P_.Register ("setCallback", "(Ldk/talvatro/lib/TalvatroCallback;)V", "GetSetCallback_Ldk_talvatro_lib_TalvatroCallback_Handler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	void SetCallback (_FQ_.ITalvatroCallback? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='setHost' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[_P_.Register ("setHost", "(Ljava/lang/String;)V", "GetSetHost_Ljava_lang_String_Handler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	void SetHost (string? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroAsync']/method[@name='syncKeys' and count(parameter)=0]"
	[_P_.Register ("syncKeys", "()V", "GetSyncKeysHandler:DK.Talvatro.Lib.ITalvatroAsyncInvoker, DalleNo")]
	void SyncKeys ();

}
