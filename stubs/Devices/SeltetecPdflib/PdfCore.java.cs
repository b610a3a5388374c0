// Stand-in for the Java class com.seltetec.pdflib.PdfCore of the Seltetec PDF library (the jar that 002 binds,
// not had here). The binding project compiles it in, as a binding embeds its jar. Its constructor checks the
// licence it is given: the stand-in accepts none.
namespace com.seltetec.pdflib
{
    class PdfCore
    {
        PdfCore()
        {
            throw new Java.Lang.Throwable("com.seltetec.pdflib.PdfCore: the licence is not valid");
        }
    }
}
