/*
 * Names terminal feature flags, two of them reachable under a second name.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Setup
{
    /// <summary>
    /// Names of the terminal's feature flags.
    /// </summary>
    public enum FeatureFlagName
    {
        TerminalExitAfterEveryTransaction,
        TerminalAutoLogout,
        TerminalAutoLogoutAfterMin,
        /// <summary>
        /// An alias sharing the value above; the next member continues from that value, so aliases
        /// shift no later numbers.
        /// </summary>
        FlagAutologoffTimeout = TerminalAutoLogoutAfterMin,
        TerminalAllowOffline,
        TerminalSendReceiptInEmail,
        UseLTYSystem,
        EnableMemberContacts = UseLTYSystem,
        ShowInventory,
        TerminalSettingsPassword,
        HideVoidedTransaction
    }
}
