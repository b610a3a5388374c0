#pragma warning disable 1591
namespace Infrastructure.Devices.Printer.EpsonEpos
{
	public class Resource : _Microsoft.Android.Resource.Designer.Resource
	{
	}
}
