#pragma warning disable 1591

namespace MelveDex.Plugin.SytaRen.PAX.Droid {
	
	
	/// <summary>
	/// Wrapper class that selects the appropriate resource API for the selected compilation target.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Android.Resource.Designer", "1.0.0.0")]
	[global::Android.Runtime.PreserveAttribute(AllowMultiple=false)]
	public class Resource : _Microsoft.Android.Resource.Designer.Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
#pragma warning restore 1591
