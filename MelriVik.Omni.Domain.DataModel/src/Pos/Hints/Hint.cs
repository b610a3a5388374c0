namespace MelriVik.Omni.Domain.DataModel.Pos.Hints
{
    /// <summary>
    /// A hint shown to a staff member, at most ShowCountLeft more times.
    /// </summary>
    public class Hint
    {
        public enum HintTypes
        {
            RetailPos
        }

        public string StaffId { get; set; }
        public HintTypes HintType { get; set; }
        public int ShowCountLeft { get; set; }

        public Hint()
        {
            ShowCountLeft = 1;
        }
    }
}
