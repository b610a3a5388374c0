using Android.Runtime;
using Java.Interop;

namespace SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners {
	// Metadata.xml XPath interface reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.listener']/interface[@name='GuideListener']"
	[Register ("selvovex/ir/jaldadex/showcaseviewlib/listener/GuideListener", "", "SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners.IGuideListenerInvoker")]
	public interface IGuideListener : IJavaObject, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib.listener']/interface[@name='GuideListener']/method[@name='onDismiss' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("onDismiss", "(Landroid/view/View;)V", "GetOnDismiss_Landroid_view_View_Handler:SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners.IGuideListenerInvoker, BraleVex.ShowCaseView")]
		void OnDismiss (global::Android.Views.View view);

	}
}
