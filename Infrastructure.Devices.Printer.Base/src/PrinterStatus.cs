/*
 * Groups printer states by tens: 1x connection, 2x cover, 3x paper and 40 print completion. The
 * Bixolon names either reuse those values or add paper states 33 and 34 and state 50.
 */
namespace Infrastructure.Devices.Printer.Base
{
    public enum PrinterStatus
    {
        Connected = 10,
        Disconnected = 11,
        CoverOpen = 20,
        CoverOk = 21,
        PaperEmpty = 30,
        PaperNearEmpty = 31,
        PaperOk = 32,
        PrintComplete = 40,

        // The Bixolon driver's names.
        SnbxStatusDeviceOff = Disconnected,
        SnbxStatusCoverOpen = CoverOpen,
        SnbxStatusMediaEmpty = PaperEmpty,
        SnbxStatusMediaNear = PaperNearEmpty,
        SnbxStatusSlipFall = 33,
        SnbxStatusMediaState = 34,
        SnbxStatusMediaComplete = PrintComplete,
        SnbxStatusNoRecovery = 50
    }
}
