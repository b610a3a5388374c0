namespace Presentation.Utils.Utils
{
    public static class Consts
    {
        /// <summary>
        /// Broadcast sent whenever the current sale changes.
        /// </summary>
        public const string TRANSACTION_UPDATED = "Com.Melrivik.Omni.Pos.TransactionUpdated";
    }
}
