/*
 * Wraps the Java Size class from the util package. It binds only the peer-member table and the
 * handle constructor, so a Size is obtained from an existing Java reference and never created
 * here.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Seltetec.Pdflib.Util {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.seltetec.pdflib.util']/class[@name='Size']"
	[global::Android.Runtime.Register ("com/seltetec/pdflib/util/Size", DoNotGenerateAcw=true)]
	public class Size : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/seltetec/pdflib/util/Size", typeof (Size));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected Size (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
