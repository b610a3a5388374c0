namespace Infrastructure.Devices.Printer.PedPrinter
{
    public class Resource : global::_Microsoft.Android.Resource.Designer.Resource
    {
    }

}
