/*
 * Signature of IPED's ProgressUpdate event, carrying one text message.
 */
namespace MelveDex.Domain.EFT
{
    public delegate void EFTProgressUpdate(string message);
}
