/*
 * Binds a Java enum class to managed code. Each static property reads one Java static field and
 * wraps the constant it returns, and ValueOf and Values call the enum's static methods. Every JNI
 * lookup goes through the shared _members description, keyed by member name plus JNI signature.
 * Java hands references back as local refs, and these are adopted with TransferLocalRef, so the
 * managed wrapper takes over releasing them.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs {
	// Metadata.xml XPath class reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='DismissType']"
	[global::Android.Runtime.Register ("selvovex/ir/jaldadex/showcaseviewlib/config/DismissType", DoNotGenerateAcw=true)]
	public sealed class DismissType : global::Java.Lang.Enum {

		/// <summary>
		/// One JNI peer description per class, built from the Java type name; it caches the class
		/// and member lookups used by the field and method calls below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("selvovex/ir/jaldadex/showcaseviewlib/config/DismissType", typeof (DismissType));

		// Metadata.xml XPath field reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='DismissType']/field[@name='anywhere']"
		[Register ("anywhere")]
		public static global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType Anywhere {
			get {
				// Each read goes through JNI, keyed by the field name, a dot, then the field's JNI
				// type descriptor. Nothing is cached on the managed side, so every access repeats
				// the field read.
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType> (_members.StaticFields.GetObjectValue ("anywhere.Lselvovex/ir/jaldadex/showcaseviewlib/config/DismissType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='DismissType']/field[@name='outside']"
		[Register ("outside")]
		public static global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType Outside {
			get {
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType> (_members.StaticFields.GetObjectValue ("outside.Lselvovex/ir/jaldadex/showcaseviewlib/config/DismissType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='DismissType']/field[@name='selfView']"
		[Register ("selfView")]
		public static global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType SelfView {
			get {
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType> (_members.StaticFields.GetObjectValue ("selfView.Lselvovex/ir/jaldadex/showcaseviewlib/config/DismissType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='DismissType']/field[@name='targetView']"
		[Register ("targetView")]
		public static global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType TargetView {
			get {
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType> (_members.StaticFields.GetObjectValue ("targetView.Lselvovex/ir/jaldadex/showcaseviewlib/config/DismissType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The raw JNI class handle from the peer description, for other code in this assembly; it
		/// is the same handle ThresholdClass returns.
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

		/// <summary>
		/// ThresholdClass and ThresholdType report this binding's Java class and managed type to
		/// the Java.Lang.Object base.
		/// </summary>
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
		/// Used by the runtime to wrap an existing Java constant; it is internal, so managed
		/// callers get instances only from the static fields, ValueOf or Values.
		/// </summary>
		internal DismissType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='DismissType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lselvovex/ir/jaldadex/showcaseviewlib/config/DismissType;", "")]
		public static unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType ValueOf (string name)
		{
			// Creates a Java string as a local reference; the finally block deletes it whether or
			// not the Java call throws.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				// One argument slot on the stack, valid only for this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lselvovex/ir/jaldadex/showcaseviewlib/config/DismissType;", __args);
				// The wrapper adopts the returned local ref; the argument string is released
				// afterwards in finally.
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.config']/class[@name='DismissType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lselvovex/ir/jaldadex/showcaseviewlib/config/DismissType;", "")]
		public static unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType[] Values ()
		{
			// values() takes no arguments, hence null. GetArray copies the Java array into a new
			// managed DismissType array and adopts the array's local ref, so each call returns a
			// fresh array.
			return (global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lselvovex/ir/jaldadex/showcaseviewlib/config/DismissType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType));
		}

	}
}
