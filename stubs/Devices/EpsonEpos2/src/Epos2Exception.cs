// Stand-in for Com.Epson.Epos2.Epos2Exception of the Epson ePOS2 SDK.
namespace Com.Epson.Epos2
{
    public class Epos2Exception : Exception
    {
        public const int ErrParam = 1;
        public const int ErrIllegal = 5;

        public Epos2Exception(int errorStatus) : base("Epos2 error " + errorStatus)
        {
            ErrorStatus = errorStatus;
        }

        public int ErrorStatus { get; }
    }
}
