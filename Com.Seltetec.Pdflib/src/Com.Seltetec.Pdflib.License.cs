/*
 * Wraps a Java License object for .NET code. The static peer-member table binds this type to its
 * Java class. The string constructor builds the Java object through JNI and attaches it to this
 * wrapper.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Seltetec.Pdflib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='License']"
	[global::Android.Runtime.Register ("com/seltetec/pdflib/License", DoNotGenerateAcw=true)]
	public class License : global::Java.Lang.Object {
		/// <summary>
		/// License wraps the Java class com/seltetec/pdflib/License that PdfCore's constructor checks.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/seltetec/pdflib/License", typeof (License));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when an existing Java reference is wrapped rather than a new Java object created;
		/// transfer says who owns that reference.
		/// </summary>
		protected License (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='License']/constructor[@name='License' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe License (string? key)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already present means a Java object is already attached to this
			// wrapper, so no second one is created.
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_key = JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_key);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
				// The wrapper takes over the local reference from StartCreateInstance before
				// FinishCreateInstance runs the Java constructor with the key.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				// The Java string reference is freed whether construction succeeds or throws.
				JNIEnv.DeleteLocalRef (native_key);
			}
		}
	}
}
