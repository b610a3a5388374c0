#pragma warning disable 1591

namespace PAX.Hardware {
	
	
	/// <summary>
	///  Resource type  
	/// </summary>
	public class Resource : _Microsoft.Android.Resource.Designer.Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
