/*
 * Handles terminal work for the point of sale: it reads terminals and stores from a local
 * repository, checks a staff member's password at logon and produces the next receipt id.
 * Repositories arrive as arguments, but the receipt methods write the ReceiptIdIsGeneratedOnPos
 * flag to the shared CrossSettings store. GetNextReceiptID may call GetLastReceiptID to fetch the
 * last id from the remote repository before it increments that id.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Base;
using MelriVik.Omni.Domain.DataModel.Pos.DTO;
using System;
using Plugin.Settings;

namespace MelriVik.Omni.Domain.Services.Pos.Terminals
{
    public class TerminalService
    {
        #region Constructors

        public TerminalService() 
        {
        }

        #endregion

        #region Methods

        public Terminal GetTerminal(ILocalTerminalRepository repository, string terminalId)
        {            
            return repository.GetTerminal(terminalId);
        }

        public int TerminalCount(ILocalTerminalRepository repository)
        {
            return repository.GetTerminalCount();
        }

        public Terminal UserLogon(Terminal terminal, Staff staff, string password)
        {            
            // The unknown-user check runs first, so a missing user reports InvalidUserName rather
            // than a password error; on success the terminal is returned unchanged.
            if(staff is DataModel.Base.Setup.SpecialCase.UnknownStaff)
                throw new DordaViaException( StatusCode.InvalidUserName);            

            if (!PasswordsMatch(staff.Password, password))            
                throw new DordaViaException(StatusCode.InvalidPasssword);            
            
            return terminal;            
        }

        /// <summary>
        /// A null on either side matches only when both are null. Otherwise the XOR of the two
        /// lengths seeds diff, and the loop ORs in the XOR of every pair of characters without
        /// stopping early, comparing positions past the end of actual against 0. Example: "abc"
        /// against "ab" starts with 3^2=1, so the result is false.
        /// </summary>
        private static bool PasswordsMatch(string expected, string actual)
        {
            if (expected == null || actual == null)
                return expected == actual;

            int diff = expected.Length ^ actual.Length;
            for (int i = 0; i < expected.Length; i++)
                diff |= expected[i] ^ (i < actual.Length ? actual[i] : 0);
            return diff == 0;
        }

        /// <summary>
        /// Logs off current staff from the terminal
        /// </summary>        
        public Terminal UserLogoff(Terminal terminal)
        {            
            // Returns the passed terminal as it is; nothing here changes staff or terminal state.
            return terminal;
        }        

        public List<Store> GetStores(ILocalTerminalRepository repository)
        {
            return repository.GetStores();            
        }

        public Store GetStore(ILocalTerminalRepository repository, string storeId)
        {
            return repository.GetStore(storeId);
        }

        #region Generate ReceiptId

        /// <summary>
        /// Returns an empty string when the remote has no sequence record for this terminal. Any
        /// other DordaViaException propagates. The setting is written only after a successful
        /// fetch.
        /// </summary>
        public string GetLastReceiptID(IRemoteTerminalRepository repository, string terminalId)
        {
            try
            {
                string lastReceiptId = repository.GetLastReceiptID(terminalId);
                CrossSettings.Current.AddOrUpdateValue("ReceiptIdIsGeneratedOnPos", true);
                return lastReceiptId;
            }
            catch(DordaViaException lse) 
            {
                if (lse.StatusCode == StatusCode.NoSequenceRecord)
                {
                    return string.Empty;
                }
                else
                    throw;
            }
        }

        public string GetNextReceiptID(IRemoteTerminalRepository repository, string previousId, string terminalId)
        {
            // An empty previous id triggers a fetch of the last id. A DordaViaException passes
            // through unchanged, while any other failure is wrapped in a UIException with
            // NoLastReceiptID.
            if (previousId == "")
            {
                try
                {
                    previousId = GetLastReceiptID(repository, terminalId);
                }
                catch(DordaViaException)
                {
                    throw;
                }
                catch(Exception ex)
                {
                    throw new UIException(UIErrorMsgCode.NoLastReceiptID, ex);
                }
            }
            else
            {
                // When Utils.Right over the first ten characters, taken to terminalId's length,
                // differs from terminalId, the previous id is replaced by the last id fetched from
                // the remote.
                if (DataModel.Pos.Utils.Utils.Right(previousId.Substring(0, 10), terminalId.Length) != terminalId)
                    previousId = GetLastReceiptID(repository, terminalId);
            }

            CrossSettings.Current.AddOrUpdateValue("ReceiptIdIsGeneratedOnPos", true);

            long receiptNo;
            // Example: terminal "12" and previous id "0000000012000000041" give the part
            // "000000041", which parses as 41, so the result is "0000000012000000042". An empty or
            // unparsable part, including all zeros trimmed to nothing, counts as 0 and yields
            // number 1.
            string receiptPart = (previousId != null && previousId.Length > 10) ? previousId.Substring(10) : string.Empty;
            if (!long.TryParse(receiptPart.TrimStart(new char[] { '0' }), out receiptNo))
                receiptNo = 0;
            
            receiptNo++;
            return terminalId.PadLeft(10, '0') + receiptNo.ToString().PadLeft(9, '0');
        }
        #endregion

        #endregion
    }
}
