namespace MelriVik.Omni.Domain.DataModel.Pos.Utils
{
    /// <summary>
    /// What a member card's QR code holds (XML).
    /// </summary>
    public class QRCodeObject
    {
        public string CardId { get; set; }
    }
}
