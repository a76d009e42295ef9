using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.Lib {
	// Metadata.xml XPath interface reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='ProgressCallback']"
	[global::Android.Runtime.Register ("dk/talvatro/lib/ProgressCallback", "", "DK.Talvatro.Lib.IProgressCallbackInvoker")]
	public interface IProgressCallback : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/interface[@name='ProgressCallback']/method[@name='onProgress' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("onProgress", "(II)V", "GetOnProgress_IIHandler:DK.Talvatro.Lib.IProgressCallbackInvoker, DalleNo")]
		void OnProgress (int p0, int p1);

	}
}
