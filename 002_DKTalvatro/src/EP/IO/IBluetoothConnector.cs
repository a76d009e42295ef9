/*
 * Binds the Java interface dk/talvatro/ep/io/BluetoothConnector to C#: a connector that exposes an
 * input stream and an output stream and can be opened and closed. Each Register entry pairs the
 * Java method name and JNI signature with a handler on IBluetoothConnectorInvoker in assembly
 * DalleNo, which is how Java reaches a managed implementation. IEpClient.Connect takes one of
 * these as its second argument.
 */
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

namespace DK.Talvatro.EP.IO;

// Metadata.xml XPath interface reference: path="/api/package[@name='dk.talvatro.ep.io']/interface[@name='BluetoothConnector']"
[_P_.Register ("dk/talvatro/ep/io/BluetoothConnector", "", "DK.Talvatro.EP.IO.IBluetoothConnectorInvoker")]
public partial interface IBluetoothConnector : _N_.IJavaObject, _L_.IDisposable, _J_.IJavaPeerable
{

	/// <summary>
	/// Java InputStream bound as System.IO.Stream; the invoker wraps the Java stream on the way in
	/// and adapts a managed Stream on the way out.
	/// </summary>
	_G_.Stream? InputStream {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep.io']/interface[@name='BluetoothConnector']/method[@name='getInputStream' and count(parameter)=0]"
		[_P_.Register ("getInputStream", "()Ljava/io/InputStream;", "GetGetInputStreamHandler:DK.Talvatro.EP.IO.IBluetoothConnectorInvoker, DalleNo")]
		get;
	}

	/// <summary>
	/// Java OutputStream, bound and converted the same way as InputStream.
	/// </summary>
	_G_.Stream? OutputStream {
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep.io']/interface[@name='BluetoothConnector']/method[@name='getOutputStream' and count(parameter)=0]"
		[_P_.Register ("getOutputStream", "()Ljava/io/OutputStream;", "GetGetOutputStreamHandler:DK.Talvatro.EP.IO.IBluetoothConnectorInvoker, DalleNo")]
		get;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep.io']/interface[@name='BluetoothConnector']/method[@name='close' and count(parameter)=0]"
	[_P_.Register ("close", "()V", "GetCloseHandler:DK.Talvatro.EP.IO.IBluetoothConnectorInvoker, DalleNo")]
	void Close ();

	// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep.io']/interface[@name='BluetoothConnector']/method[@name='open' and count(parameter)=0]"
	[_P_.Register ("open", "()V", "GetOpenHandler:DK.Talvatro.EP.IO.IBluetoothConnectorInvoker, DalleNo")]
	void Open ();

}
