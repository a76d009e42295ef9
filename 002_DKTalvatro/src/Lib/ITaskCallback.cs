using System;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.Lib {

	// Metadata.xml XPath interface reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TaskCallback']"
	[global::Android.Runtime.Register ("dk/talvatro/lib/TaskCallback", "", "DK.Talvatro.Lib.ITaskCallbackInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
	public interface ITaskCallback : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TaskCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.exception.TaskException']]"
		[Register ("onError", "(Ldk/talvatro/lib/exception/TaskException;)V", "GetOnError_Ldk_talvatro_lib_exception_TaskException_Handler:DK.Talvatro.Lib.ITaskCallbackInvoker, DalleNo")]
		void OnError (global::DK.Talvatro.Lib.Exception.TaskException p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TaskCallback']/method[@name='onSuccess' and count(parameter)=1 and parameter[1][@type='T']]"
		[Register ("onSuccess", "(Ljava/lang/Object;)V", "GetOnSuccess_Ljava_lang_Object_Handler:DK.Talvatro.Lib.ITaskCallbackInvoker, DalleNo")]
		void OnSuccess (global::Java.Lang.Object p0);

	}
}
