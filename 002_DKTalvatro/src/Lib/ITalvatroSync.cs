using System;
using Android.Runtime;
using System.Collections.Generic;
using Java.Interop;
using Java.Lang;
using DK.Talvatro.Lib.Model;

namespace DK.Talvatro.Lib {

	// Metadata.xml XPath interface reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']"
	[global::Android.Runtime.Register ("dk/talvatro/lib/TalvatroSync", "", "DK.Talvatro.Lib.ITalvatroSyncInvoker")]
	public interface ITalvatroSync : global::Android.Runtime.IJavaObject {

		/// <summary>
		/// Read through the Java getter getCurrentSessionToken; the binding maps the Java String to
		/// a .NET string, so a null from Java arrives here as null.
		/// </summary>
		string CurrentSessionToken {
			// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='getCurrentSessionToken' and count(parameter)=0]"
			[Register ("getCurrentSessionToken", "()Ljava/lang/String;", "GetGetCurrentSessionTokenHandler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")] get;
		}

		/// <summary>
		/// The Java side returns a raw java.util.List, so the binding marshals it into
		/// IList&lt;DoorUnit&gt;; every element must be a DoorUnit or reading it here fails at the
		/// cast.
		/// </summary>
		IList<DoorUnit> Keys {
			// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='getKeys' and count(parameter)=0]"
			[Register ("getKeys", "()Ljava/util/List;", "GetGetKeysHandler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")] get;
		}

		/// <summary>
		/// Bound as a read-only property because the Java interface declares only
		/// getMyBluetoothAddress, with no matching setter.
		/// </summary>
		string MyBluetoothAddress {
			// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='getMyBluetoothAddress' and count(parameter)=0]"
			[Register ("getMyBluetoothAddress", "()Ljava/lang/String;", "GetGetMyBluetoothAddressHandler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='close' and count(parameter)=0]"
		[Register ("close", "()V", "GetCloseHandler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		void Close ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='init' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.model.InitRequest']]"
		[Register ("init", "(Ldk/talvatro/lib/model/InitRequest;)V", "GetInit_Ldk_talvatro_lib_model_InitRequest_Handler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		void Init (InitRequest p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='init' and count(parameter)=2 and parameter[1][@type='dk.talvatro.lib.model.InitRequest'] and parameter[2][@type='dk.talvatro.lib.TalvatroCallback']]"
		[Register ("init", "(Ldk/talvatro/lib/model/InitRequest;Ldk/talvatro/lib/TalvatroCallback;)V", "GetInit_Ldk_talvatro_lib_model_InitRequest_Ldk_talvatro_lib_TalvatroCallback_Handler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		void Init (InitRequest p0, ITalvatroCallback p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='isSignedIn' and count(parameter)=0]"
		[Register ("isSignedIn", "()Ljava/lang/Boolean;", "GetIsSignedInHandler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		global::Java.Lang.Boolean IsSignedIn ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='lockDoor' and count(parameter)=0]"
		[Register ("lockDoor", "()V", "GetLockDoorHandler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		void LockDoor ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='lockDoor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("lockDoor", "(Ljava/lang/String;)V", "GetLockDoor_Ljava_lang_String_Handler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		void LockDoor (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='login' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.model.LoginRequest']]"
		[Register ("login", "(Ldk/talvatro/lib/model/LoginRequest;)Ldk/talvatro/lib/model/LoginResponse;", "GetLogin_Ldk_talvatro_lib_model_LoginRequest_Handler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		LoginResponse Login (LoginRequest p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='logout' and count(parameter)=0]"
		[Register ("logout", "()V", "GetLogoutHandler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		void Logout ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='openDoor' and count(parameter)=0]"
		[Register ("openDoor", "()V", "GetOpenDoorHandler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		void OpenDoor ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='openDoor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("openDoor", "(Ljava/lang/String;)V", "GetOpenDoor_Ljava_lang_String_Handler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		void OpenDoor (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='prelogin' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.model.PreloginRequest']]"
		[Register ("prelogin", "(Ldk/talvatro/lib/model/PreloginRequest;)Ldk/talvatro/lib/model/PreloginResponse;", "GetPrelogin_Ldk_talvatro_lib_model_PreloginRequest_Handler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		PreloginResponse Prelogin (PreloginRequest p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='relogin' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.model.LoginRequest']]"
		[Register ("relogin", "(Ldk/talvatro/lib/model/LoginRequest;)Ldk/talvatro/lib/model/LoginResponse;", "GetRelogin_Ldk_talvatro_lib_model_LoginRequest_Handler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		LoginResponse Relogin (LoginRequest p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='setCallback' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.TalvatroCallback']]"
		[Register ("setCallback", "(Ldk/talvatro/lib/TalvatroCallback;)V", "GetSetCallback_Ldk_talvatro_lib_TalvatroCallback_Handler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		void SetCallback (ITalvatroCallback p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='setHost' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setHost", "(Ljava/lang/String;)V", "GetSetHost_Ljava_lang_String_Handler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		void SetHost (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroSync']/method[@name='syncKeys' and count(parameter)=0]"
		[Register ("syncKeys", "()V", "GetSyncKeysHandler:DK.Talvatro.Lib.ITalvatroSyncInvoker, DalleNo")]
		void SyncKeys ();

	}
}
