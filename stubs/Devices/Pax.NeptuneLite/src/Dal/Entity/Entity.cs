// Stand-in for the PAX Dal SDK enums (Com.Pax.Dal.Entity) that 001 and 018 name.
namespace Com.Pax.Dal.Entity
{
    public enum EScannerType
    {
        Rear
    }

    public enum EChannelType
    {
    }

    public enum ETermInfoKey
    {
        Sn
    }

    public enum EFontTypeAscii
    {
        Font832
    }

    public enum EFontTypeExtCode
    {
        Font1632
    }
}
