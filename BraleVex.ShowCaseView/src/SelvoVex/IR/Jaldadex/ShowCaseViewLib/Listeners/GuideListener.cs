/*
 * Connects the Java GuideListener interface with managed code in both directions. GuideListener is
 * a managed implementation that forwards OnDismiss to an optional Action. IGuideListenerInvoker
 * wraps a Java listener. Its OnDismiss calls into Java through a method ID cached per instance,
 * while its static handler, named in IGuideListener's Register attribute, lets Java reach a
 * managed OnDismiss. The invoker validates the handle, holds a global ref to its class and
 * releases it in Dispose.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners {
	public sealed class GuideListener : Java.Lang.Object, IGuideListener {

		readonly Action<Android.Views.View> _onDismiss;

		/// <summary>
		/// onDismiss may be omitted or null; OnDismiss then does nothing.
		/// </summary>
		public GuideListener (Action<Android.Views.View> onDismiss = null)
		{
			this._onDismiss = onDismiss;
		}

		public void OnDismiss (Android.Views.View view)
		{
			if (_onDismiss != null) {
				_onDismiss (view);
			}
		}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.listener']/interface[@name='GuideListener']"
	[global::Android.Runtime.Register ("selvovex/ir/jaldadex/showcaseviewlib/listener/GuideListener", DoNotGenerateAcw=true)]
	internal class IGuideListenerInvoker : Java.Lang.Object, IGuideListener {
		/// <summary>
		/// The peer description for the Java interface; java_class_ref from it is used only to
		/// validate incoming handles.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("selvovex/ir/jaldadex/showcaseviewlib/listener/GuideListener", typeof (IGuideListenerInvoker));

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

		public static new global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners.IGuideListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners.IGuideListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Rejects a handle that is not a GuideListener instance with InvalidCastException
			// before the base constructor adopts it.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "selvovex.ir.jaldadex.showcaseviewlib.listener.GuideListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IGuideListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class ref is made global so the method lookup in OnDismiss stays valid after
			// this constructor returns.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onDismiss_Landroid_view_View_;
#pragma warning disable 0169
		static Delegate GetOnDismiss_Landroid_view_View_Handler ()
		{
			// Created on first request and reused afterwards.
			if (cb_onDismiss_Landroid_view_View_ == null)
				cb_onDismiss_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnDismiss_Landroid_view_View_);
			return cb_onDismiss_Landroid_view_View_;
		}

		static void n_OnDismiss_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_view)
		{
			// Both handles belong to the Java caller, so neither wrapper takes ownership.
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners.IGuideListener __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners.IGuideListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View view = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_view, JniHandleOwnership.DoNotTransfer);
			__this.OnDismiss (view);
		}
#pragma warning restore 0169

		IntPtr id_onDismiss_Landroid_view_View_;
		public unsafe void OnDismiss (global::Android.Views.View view)
		{
			// Looked up against the object's concrete class on first call, then reused.
			if (id_onDismiss_Landroid_view_View_ == IntPtr.Zero)
				id_onDismiss_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "onDismiss", "(Landroid/view/View;)V");
			JValue* __args = stackalloc JValue [1];
			// A null view is passed to Java as a zero handle, which Java sees as null.
			__args [0] = new JValue (view == null ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onDismiss_Landroid_view_View_, __args);
		}

	}
}
