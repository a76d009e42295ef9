using System;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.Lib {

	// Metadata.xml XPath interface reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroTask']"
	[global::Android.Runtime.Register ("dk/talvatro/lib/TalvatroTask", "", "DK.Talvatro.Lib.ITalvatroTaskInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
	public interface ITalvatroTask : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroTask']/method[@name='cancel' and count(parameter)=0]"
		[Register ("cancel", "()V", "GetCancelHandler:DK.Talvatro.Lib.ITalvatroTaskInvoker, DalleNo")]
		void Cancel ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroTask']/method[@name='execute' and count(parameter)=0]"
		[Register ("execute", "()Ljava/lang/Object;", "GetExecuteHandler:DK.Talvatro.Lib.ITalvatroTaskInvoker, DalleNo")]
		Java.Lang.Object Execute ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='TalvatroTask']/method[@name='execute' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.TaskCallback&lt;T&gt;']]"
		[Register ("execute", "(Ldk/talvatro/lib/TaskCallback;)V", "GetExecute_Ldk_talvatro_lib_TaskCallback_Handler:DK.Talvatro.Lib.ITalvatroTaskInvoker, DalleNo")]
		void Execute (ITaskCallback p0);

	}
}
