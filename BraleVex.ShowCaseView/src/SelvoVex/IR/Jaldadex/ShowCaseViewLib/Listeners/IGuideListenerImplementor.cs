/*
 * A Java-registered GuideListener whose OnDismiss does nothing and whose __IsEmpty returns true
 * for any value. Creation is split in two: the base call starts the Java instance with the
 * no-argument constructor signature, and FinishCreateInstance completes it once the managed object
 * exists, before sender is stored.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners {
	[global::Android.Runtime.Register ("mono/selvovex/ir/jaldadex/showcaseviewlib/listener/GuideListenerImplementor")]
	internal sealed class IGuideListenerImplementor : global::Java.Lang.Object, global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners.IGuideListener {
		object sender;

		public IGuideListenerImplementor (object sender) :
			base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/selvovex/ir/jaldadex/showcaseviewlib/listener/GuideListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V", new JValue[0]{
			});
			this.sender = sender;
		}

		public void OnDismiss (global::Android.Views.View view)
		{
		}

		internal static bool __IsEmpty (IGuideListenerImplementor value)
		{
			return true;
		}
	}
}
