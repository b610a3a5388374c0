/*
 * Lists how a print is sent; WebService, value 0, is its only member.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    public enum PrintMethod
    {
        WebService = 0
    }
}
