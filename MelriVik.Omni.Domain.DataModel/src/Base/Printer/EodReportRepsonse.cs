namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    /// <summary>
    /// One line of an X or Z report as the back office returns it.
    /// </summary>
    public class EodReportRepsonse
    {
        public string Text { get; set; }
        public int LineType { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int BCPos { get; set; }
        public string BCType { get; set; }
        public int BufferIndex { get; set; }
        public string HostId { get; set; }
        public int PrintedLineNo { get; set; }
        public int PageNo { get; set; }
        public string ProfileId { get; set; }
        public int StationNo { get; set; }
        public string TransactionNo { get; set; }
        public int TransactionType { get; set; }
    }
}
