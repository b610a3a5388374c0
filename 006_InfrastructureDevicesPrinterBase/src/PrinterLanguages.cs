namespace Infrastructure.Devices.Printer.Base
{
    /// <summary>
    /// Values from 101 up are named after code pages, and values below that name language groups.
    /// Keep the numbers fixed, since they may be stored or sent.
    /// </summary>
    public enum PrinterLanguages
    {
        None = 0,
        Ank = 1,
        Chinese = 2,
        Taiwan = 3,
        Korean = 4,
        Thai = 5,
        SouthAsia = 6,
        CS437_USA_STANDARD_EUROPE = 101,
        CS737_GREEK = 102,
        CS775_BALTIC = 103,
        CS850_MULTILINGUAL = 104,
        CS852_LATIN2 = 105,
        CS855_CYRILLIC = 106,
        CS857_TURKISH = 107,
        CS858_EURO = 108,
        CS860_PORTUGUESE = 109,
        CS862_HEBREW_DOS_CODE = 110,
        CS863_CANADIAN_FRENCH = 111,
        CS864_ARABIC = 112,
        CS865_NORDIC = 113,
        CS866_CYRILLIC2 = 114,
        CS928_GREEK = 115,
        CS1250_CZECH = 116,
        CS1251_CYRILLIC = 117,
        CS1252_LATIN1 = 118,
        CS1253_GREEK = 119,
        CS1254_TURKISH = 120,
        CS1255_HEBREW_NEW_CODE = 121,
        CS1256_ARABIC = 122,
        CS1257_BALTIC = 123,
        CS1258_VIETNAM = 124,
        CS_FARSI = 125,
        CS_KATAKANA = 126,
        CS_KHMER_CAMBODIA = 127,
        CS_THAI11 = 128,
        CS_THAI14 = 129,
        CS_THAI16 = 130,
        CS_THAI18 = 131,
        CS_THAI42 = 132,
        CS_KS5601 = 133,
        CS_BIG5 = 134,
        CS_GB2312 = 135,
        CS_SHIFT_JIS = 136,
        CS_TCVN_3_1 = 137,
        CS_TCVN_3_2 = 138
    }
}
