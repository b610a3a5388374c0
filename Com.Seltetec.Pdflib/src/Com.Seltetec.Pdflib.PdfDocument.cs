/*
 * Exposes the Java PdfDocument class and its nested Meta, Link and Bookmark classes as .NET
 * wrapper types. Each class keeps its own static peer-member table that names its Java class. None
 * of them has a public constructor, so instances come only from existing Java references passed to
 * the protected handle constructors. No Java methods are bound here, so these types only carry
 * references between Java and .NET.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Seltetec.Pdflib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfDocument']"
	[global::Android.Runtime.Register ("com/seltetec/pdflib/PdfDocument", DoNotGenerateAcw=true)]
	public class PdfDocument : global::Java.Lang.Object {
		/// <summary>
		/// Each nested class declares its own _members, which hides this one inside the nested
		/// class bodies.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/seltetec/pdflib/PdfDocument", typeof (PdfDocument));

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
		/// Takes an existing Java reference; transfer decides whether the wrapper owns it or only
		/// borrows it.
		/// </summary>
		protected PdfDocument (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfDocument.Meta']"
		[global::Android.Runtime.Register ("com/seltetec/pdflib/PdfDocument$Meta", DoNotGenerateAcw=true)]
		public class Meta : global::Java.Lang.Object {
			/// <summary>
			/// The $ in the name is how JNI names a nested class, so this binds the Meta class
			/// declared inside PdfDocument; Link and Bookmark follow the same pattern.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/seltetec/pdflib/PdfDocument$Meta", typeof (Meta));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected Meta (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfDocument.Link']"
		[global::Android.Runtime.Register ("com/seltetec/pdflib/PdfDocument$Link", DoNotGenerateAcw=true)]
		public class Link : global::Java.Lang.Object {
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/seltetec/pdflib/PdfDocument$Link", typeof (Link));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected Link (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfDocument.Bookmark']"
		[global::Android.Runtime.Register ("com/seltetec/pdflib/PdfDocument$Bookmark", DoNotGenerateAcw=true)]
		public class Bookmark : global::Java.Lang.Object {
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/seltetec/pdflib/PdfDocument$Bookmark", typeof (Bookmark));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected Bookmark (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
