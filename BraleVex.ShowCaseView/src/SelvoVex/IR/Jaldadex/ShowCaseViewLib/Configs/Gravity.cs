/*
 * Uses the same binding pattern for the Java Gravity enum. Its two constants, Auto and Center, are
 * read as Java static fields, and it adds the static valueOf and values calls. Every lookup is
 * resolved through the shared _members peer description.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs {
	// Metadata.xml XPath class reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='Gravity']"
	[global::Android.Runtime.Register ("selvovex/ir/jaldadex/showcaseviewlib/config/Gravity", DoNotGenerateAcw=true)]
	public sealed class Gravity : global::Java.Lang.Enum {

		/// <summary>
		/// The peer description is keyed by the Java type name; every field and method key below is
		/// resolved against it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("selvovex/ir/jaldadex/showcaseviewlib/config/Gravity", typeof (Gravity));

		// Metadata.xml XPath field reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='Gravity']/field[@name='auto']"
		[Register ("auto")]
		public static global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity Auto {
			get {
				// Every access is a new JNI field read; the wrapper adopts the returned local
				// reference.
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity> (_members.StaticFields.GetObjectValue ("auto.Lselvovex/ir/jaldadex/showcaseviewlib/config/Gravity;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='Gravity']/field[@name='center']"
		[Register ("center")]
		public static global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity Center {
			get {
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity> (_members.StaticFields.GetObjectValue ("center.Lselvovex/ir/jaldadex/showcaseviewlib/config/Gravity;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Exposes the JNI class handle to the rest of the assembly; it has the same value as
		/// ThresholdClass.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// A runtime-only constructor for wrapping an existing Java Gravity instance; transfer says
		/// whether the handle is adopted or left to the caller.
		/// </summary>
		internal Gravity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='Gravity']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lselvovex/ir/jaldadex/showcaseviewlib/config/Gravity;", "")]
		public static unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity ValueOf (string name)
		{
			// The Java string built from name is a local ref owned here and freed in finally, even
			// when valueOf throws.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// The key is the method name, a dot, then its JNI signature: one String in, one
				// Gravity out.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lselvovex/ir/jaldadex/showcaseviewlib/config/Gravity;", __args);
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='Gravity']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lselvovex/ir/jaldadex/showcaseviewlib/config/Gravity;", "")]
		public static unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity[] Values ()
		{
			// Calls values() with no arguments and converts the Java array into a new managed
			// Gravity array on each call.
			return (global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lselvovex/ir/jaldadex/showcaseviewlib/config/Gravity;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity));
		}

	}
}
