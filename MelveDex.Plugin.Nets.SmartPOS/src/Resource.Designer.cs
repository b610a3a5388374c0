#pragma warning disable 1591

namespace MelveDex.Plugin.Nets.SmartPOS {
	[System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "14.0.0.0")]
	public class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
