using System;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.Lib {

	// Metadata.xml XPath interface reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='SyncManagerBridge']"
	[global::Android.Runtime.Register ("dk/talvatro/lib/SyncManagerBridge", "", "DK.Talvatro.Lib.ISyncManagerBridgeInvoker")]
	public interface ISyncManagerBridge : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='SyncManagerBridge']/method[@name='cancel' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("cancel", "(Ljava/lang/Object;)V", "GetCancel_Ljava_lang_Object_Handler:DK.Talvatro.Lib.ISyncManagerBridgeInvoker, DalleNo")]
		void Cancel (global::Java.Lang.Object p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='SyncManagerBridge']/method[@name='enter' and count(parameter)=0]"
		[Register ("enter", "()Ljava/lang/Object;", "GetEnterHandler:DK.Talvatro.Lib.ISyncManagerBridgeInvoker, DalleNo")]
		global::Java.Lang.Object Enter ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='SyncManagerBridge']/method[@name='exit' and count(parameter)=0]"
		[Register ("exit", "()V", "GetExitHandler:DK.Talvatro.Lib.ISyncManagerBridgeInvoker, DalleNo")]
		void Exit ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='SyncManagerBridge']/method[@name='lock' and count(parameter)=0]"
		[Register ("lock", "()V", "GetLockHandler:DK.Talvatro.Lib.ISyncManagerBridgeInvoker, DalleNo")]
		void Lock ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='SyncManagerBridge']/method[@name='unlock' and count(parameter)=0]"
		[Register ("unlock", "()V", "GetUnlockHandler:DK.Talvatro.Lib.ISyncManagerBridgeInvoker, DalleNo")]
		void Unlock ();

	}
}
