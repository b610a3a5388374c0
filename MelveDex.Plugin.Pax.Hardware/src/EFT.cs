/*
 * Describes a payment terminal's capabilities through the IEFT and IPayFeatureFlag interfaces,
 * holding an EAManagement instance passed in at construction. Every capability flag is a fixed
 * getter, and the progress event keeps no subscribers, so no call order or shared state affects
 * what callers read.
 */
using MelveDex.Domain.EFT;

namespace MelveDex.Plugin.Pax.Hardware;

public class EFT : IEFT, IPayFeatureFlag
{


    /// <summary>
    /// Assigned only by the constructor.
    /// </summary>
    private EAManagement eam;
    
    
    
    /// <summary>
    /// Each flag below returns a constant false, so callers checking IPayFeatureFlag get the same
    /// answer on every read, whatever the terminal's state.
    /// </summary>
    public bool IsCashbackFromPOS
    {
        get { return false; }
    }

    public bool IsCashbackOnTerminal
    {
        get { return false; }
    }

    public bool IsTipFromPOS
    {
        get { return false; }
    }

    public bool IsTipOnTerminal
    {
        get { return false; }
    }

    public bool IsSurchargeFromPOS
    {
        get { return false; }
    }

    public bool IsTaxFromPOS
    {
        get { return false; }
    }

    public bool IsManualEntryFromPOS
    {
        get { return false; }
    }

    public bool IsMOTOFromPOS
    {
        get { return false; }
    }

    public bool IsTokenInResponse
    {
        get { return false; }
    }

    public bool IsTokenEFT
    {
        get { return false; }
    }

    public bool IsReferencedRefund
    {
        get { return false; }
    }

    public bool IsStandaloneRefund
    {
        get { return false; }
    }

    public bool IsVoidAny
    {
        get { return false; }
    }

    public bool IsProductLevelBlocking
    {
        get { return false; }
    }

    public bool IsVoucher
    {
        get { return false; }
    }

    public bool IsReceiptInResponse
    {
        get { return false; }
    }

    public bool IsVoidHandledAsRefund
    {
        get { return false; }
    }

    public bool IsForceFlagPossible
    {
        get { return false; }
    }

    public bool IsInstallmentFromPOS
    {
        get { return false; }
    }

    public bool IsInstallmentFromPED
    {
        get { return false; }
    }
    /// <summary>
    /// The empty add and remove bodies discard handlers, so subscribers never receive progress
    /// updates.
    /// </summary>
    public event EFTProgressUpdate ProgressUpdate
    {
        add { }
        remove { }
    }

    /// <summary>
    /// default ctor
    /// </summary>
    public EFT(EAManagement eam)
    {
        // Stored without a null check, so a null argument is kept as is.
        this.eam = eam;
    }
}
