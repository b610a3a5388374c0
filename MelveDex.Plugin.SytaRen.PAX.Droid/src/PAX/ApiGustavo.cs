/*
 * Declares text alignment and font size values with explicit numbers.
 */
namespace MelveDex.Plugin.SytaRen.PAX.Droid.PAX;

internal enum TextAlign
{
    LEFT = 0,
    RIGHT = 1,
    CENTER = 2
}

internal enum FontSize
{
    SMALL = 13,
    MEDIUM = 15,
    LARGE = 26,
    BIG = 36
}
