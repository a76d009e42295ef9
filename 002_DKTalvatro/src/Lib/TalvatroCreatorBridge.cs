using Android.Runtime;

namespace DK.Talvatro.Lib {

	// Metadata.xml XPath class reference: path="/api/package[@name='dk.talvatro.lib']/class[@name='TalvatroCreatorBridge']"
	[Register ("dk/talvatro/lib/TalvatroCreatorBridge", "", "DK.Talvatro.Lib.ITalvatroCreatorBridgeInvoker")]
	public interface ITalvatroCreatorBridge : IJavaObject, Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/class[@name='TalvatroCreatorBridge']/method[@name='createSyncTalvatro' and count(parameter)=0]"
		[Register ("createSyncTalvatro", "()Ljava/lang/Object;", "GetCreateSyncTalvatroHandler:DK.Talvatro.Lib.ITalvatroCreatorBridgeInvoker, DalleNo")]
		Java.Lang.Object CreateSyncTalvatro ();

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/class[@name='TalvatroCreatorBridge']/method[@name='init' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("init", "(Landroid/content/Context;)V", "GetInit_Landroid_content_Context_Handler:DK.Talvatro.Lib.ITalvatroCreatorBridgeInvoker, DalleNo")]
		void Init (Android.Content.Context p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.lib']/class[@name='TalvatroCreatorBridge']/method[@name='getSyncManager' and count(parameter)=0]"
		Java.Lang.Object SyncManager {
			// The getter carries the Register attribute because the Java side exposes this as the
			// method getSyncManager; the binding maps that Java getter onto a C# property. The
			// return is typed as a plain Java object, so callers must cast it to the concrete peer
			// type.
			[Register ("getSyncManager", "()Ljava/lang/Object;", "GetGetSyncManagerHandler:DK.Talvatro.Lib.ITalvatroCreatorBridgeInvoker, DalleNo")]
			get;
		}
	}
}
