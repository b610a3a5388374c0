namespace Infrastructure.Devices.Printer.LinkOS {
    
	/// <summary>
	/// The resource class, providing access to the application resources.
    /// </summary>
    public class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
    }
}
