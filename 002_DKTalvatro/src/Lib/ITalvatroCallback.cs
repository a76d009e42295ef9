using Android.Runtime;

namespace DK.Talvatro.Lib {

	// Metadata.xml XPath class reference: path="/api/package[@name='dk.talvatro.lib']/class[@name='TalvatroCallback']"
	[Register ("dk/talvatro/lib/TalvatroCallback", "", "DK.Talvatro.Lib.ITalvatroCallbackInvoker")]
	public interface ITalvatroCallback : IJavaObject, Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/class[@name='TalvatroCallback']/method[@name='onBluetoothEvent' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.model.BluetoothEvent']]"
		[Register ("onBluetoothEvent", "(Ldk/talvatro/lib/model/BluetoothEvent;)V", "GetOnBluetoothEvent_Ldk_talvatro_lib_model_BluetoothEvent_Handler:DK.Talvatro.Lib.ITalvatroCallbackInvoker, DalleNo")]
		void OnBluetoothEvent (DK.Talvatro.Lib.Model.BluetoothEvent p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/class[@name='TalvatroCallback']/method[@name='onKeysUpdated' and count(parameter)=0]"
		[Register ("onKeysUpdated", "()V", "GetOnKeysUpdatedHandler:DK.Talvatro.Lib.ITalvatroCallbackInvoker, DalleNo")]
		void OnKeysUpdated ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/class[@name='TalvatroCallback']/method[@name='onInternalError' and count(parameter)=1 and parameter[1][@type='dk.talvatro.lib.exception.TalvatroException']]"
		[Register ("onInternalError", "(Ldk/talvatro/lib/exception/TalvatroException;)V", "GetOnInternalError_Ldk_talvatro_lib_exception_TalvatroException_Handler:DK.Talvatro.Lib.ITalvatroCallbackInvoker, DalleNo")]
		void OnInternalError (DK.Talvatro.Lib.Exception.TalvatroException p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/class[@name='TalvatroCallback']/method[@name='onSignedOut' and count(parameter)=0]"
		[Register ("onSignedOut", "()V", "GetOnSignedOutHandler:DK.Talvatro.Lib.ITalvatroCallbackInvoker, DalleNo")]
		void OnSignedOut ();

	}
}
