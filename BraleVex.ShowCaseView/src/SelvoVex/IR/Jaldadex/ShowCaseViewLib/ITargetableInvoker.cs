/*
 * Lets managed code call a Java object that implements Targetable, and supplies the callbacks Java
 * uses to reach managed ITargetable implementations. The constructor checks that the handle is an
 * instance of the interface, then keeps a global ref to the object's concrete class. Method IDs
 * are looked up from that class on first call and cached per instance, and Dispose frees the class
 * ref. The static handler methods named in ITargetable's Register attributes build cached
 * delegates that route Java calls to BoundingRect and GuidePath.
 */
using System;
using Android.Runtime;

namespace SelvoVex.IR.Jaldadex.ShowCaseViewLib {
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/interface[@name='Targetable']"
	[global::Android.Runtime.Register ("selvovex/ir/jaldadex/showcaseviewlib/Targetable", DoNotGenerateAcw=true)]
	internal class ITargetableInvoker : global::Java.Lang.Object, global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.ITargetable {
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("selvovex/ir/jaldadex/showcaseviewlib/Targetable", typeof (ITargetableInvoker));

		static IntPtr java_class_ref {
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
		/// Returns the instance's concrete Java class, not the interface class held in _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get {
				return class_ref;
			}
		}

		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		IntPtr class_ref;

		public static new global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.ITargetable GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.ITargetable> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs as the base constructor argument, so a handle that is not a Targetable throws
			// InvalidCastException, naming its actual class, before the base adopts it.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "selvovex.ir.jaldadex.showcaseviewlib.Targetable"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete keeps a second Dispose from freeing the global ref twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITargetableInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local ref; it is promoted to a global ref so it outlives the
			// current JNI frame, and then the local one is dropped.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_boundingRect;
#pragma warning disable 0169
		static Delegate GetBoundingRectHandler ()
		{
			// The delegate is built on first request and reused afterwards.
			if (cb_boundingRect == null)
				cb_boundingRect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_BoundingRect);
			return cb_boundingRect;
		}

		static IntPtr n_BoundingRect (IntPtr jnienv, IntPtr native__this)
		{
			// Java calls this with its own reference, so the wrapper takes no ownership; the
			// result goes back to Java as a new local handle.
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.ITargetable __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.ITargetable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.BoundingRect ());
		}
#pragma warning restore 0169

		IntPtr id_boundingRect;
		public unsafe global::Android.Graphics.RectF BoundingRect ()
		{
			// Resolved against the concrete class on first use and cached in this instance.
			if (id_boundingRect == IntPtr.Zero)
				id_boundingRect = JNIEnv.GetMethodID (class_ref, "boundingRect", "()Landroid/graphics/RectF;");
			return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (JNIEnv.CallObjectMethod (Handle, id_boundingRect), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_guidePath;
#pragma warning disable 0169
		static Delegate GetGuidePathHandler ()
		{
			if (cb_guidePath == null)
				cb_guidePath = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GuidePath);
			return cb_guidePath;
		}

		static IntPtr n_GuidePath (IntPtr jnienv, IntPtr native__this)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.ITargetable __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.ITargetable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GuidePath ());
		}
#pragma warning restore 0169

		IntPtr id_guidePath;
		public unsafe global::Android.Graphics.Path GuidePath ()
		{
			if (id_guidePath == IntPtr.Zero)
				id_guidePath = JNIEnv.GetMethodID (class_ref, "guidePath", "()Landroid/graphics/Path;");
			return global::Java.Lang.Object.GetObject<global::Android.Graphics.Path> (JNIEnv.CallObjectMethod (Handle, id_guidePath), JniHandleOwnership.TransferLocalRef);
		}

	}
}
