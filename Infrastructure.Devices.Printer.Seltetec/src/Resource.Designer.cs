#pragma warning disable 1591

namespace Infrastructure.Devices.Printer.Seltetec {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "10.5.22.0")]
	public partial class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
	}
}
#pragma warning restore 1591
