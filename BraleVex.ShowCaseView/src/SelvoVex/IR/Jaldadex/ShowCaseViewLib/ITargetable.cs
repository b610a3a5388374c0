using Android.Runtime;
using Java.Interop;

namespace SelvoVex.IR.Jaldadex.ShowCaseViewLib {
	// Metadata.xml XPath interface reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/interface[@name='Targetable']"
	[Register ("selvovex/ir/jaldadex/showcaseviewlib/Targetable", "", "SelvoVex.IR.Jaldadex.ShowCaseViewLib.ITargetableInvoker")]
	public interface ITargetable : IJavaObject, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/interface[@name='Targetable']/method[@name='boundingRect' and count(parameter)=0]"
		[Register ("boundingRect", "()Landroid/graphics/RectF;", "GetBoundingRectHandler:SelvoVex.IR.Jaldadex.ShowCaseViewLib.ITargetableInvoker, BraleVex.ShowCaseView")]
		global::Android.Graphics.RectF BoundingRect ();

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/interface[@name='Targetable']/method[@name='guidePath' and count(parameter)=0]"
		[Register ("guidePath", "()Landroid/graphics/Path;", "GetGuidePathHandler:SelvoVex.IR.Jaldadex.ShowCaseViewLib.ITargetableInvoker, BraleVex.ShowCaseView")]
		global::Android.Graphics.Path GuidePath ();

	}
}
