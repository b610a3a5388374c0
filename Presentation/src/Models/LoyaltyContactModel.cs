/*
 * Finds, fetches and creates loyalty member contacts through a contact service that receives the
 * remote repository on every call, and extracts a card id from scanned QR text. Each lookup shows
 * a progress dialog, awaits the service, sends failures to HandleUIExceptionAsync, and returns
 * null after a failure. ContactCreate does the same but dismisses its dialog in a finally block.
 * The QR parser reports failure by returning an empty string instead of throwing.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Android.Content;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using MelriVik.Omni.Domain.Services.Loyalty.MemberContacts;
using MelriVik.Omni.Domain.Services.Pos.LoyaltyContacts;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.LoyaltyContacts;
using MelriVik.Omni.Domain.DataModel.Pos.Utils;
using System;
using Presentation.Dialogs;

namespace Presentation.Models
{
    public class LoyaltyContactModel : BaseModel
    {
        /// <summary>
        /// The service is built without a repository; each call passes loyaltyContactRepository, so
        /// both fields are created together here and used together in every method.
        /// </summary>
        private LoyaltyContactService contactService;
        private ILoyaltyContactRepository loyaltyContactRepository;
        public LoyaltyContactModel(Context context) : base(context)
        {
            contactService = new LoyaltyContactService();
            loyaltyContactRepository = new LoyaltyContactRepository();
        }

        public async Task<List<MemberContact>> ContactSearch(ContactSearchType contactSearchType, string phoneNumber)
        {
            List<MemberContact> contacts = null;
            PosProgressDialog dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.ContactDialogIsBeingSearched));
            dialog.Show();
            try
            {
                contacts = await contactService.ContactSearchAsync(loyaltyContactRepository, contactSearchType, phoneNumber);
            }
            catch (System.Exception ex)
            {
                // Awaited before Dismiss, so any error dialog is shown over the still-open
                // progress dialog, and contacts stays null in that case.
                await HandleUIExceptionAsync(ex);
            }
            dialog.Dismiss();
            return contacts;
        }


        public async Task<MemberContact> GetLoyaltyContactByPhoneNumber(string phoneNumber)
        {

            MemberContact contact = null;

            PosProgressDialog dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.ContactDialogSearch));
            dialog.Show();

            try
            {
                contact = await contactService.GetLoyaltyContactByPhoneNumberAsync(loyaltyContactRepository, phoneNumber);
            }
            catch (System.Exception ex)
            {
                // The same failure path as ContactSearch: the error dialog completes first, then
                // the progress dialog closes and null is returned.
                await HandleUIExceptionAsync(ex);
            }

            dialog.Dismiss();

            return contact;
        }

        public async Task<MemberContact> GetLoyaltyContactByCardId(string cardId)
        {

            MemberContact contact = null;

            PosProgressDialog dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.ContactDialogSearch));
            dialog.Show();

            try
            {
                contact = await contactService.ContactGetByCardIdAsync(loyaltyContactRepository, cardId);
            }
            catch (System.Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            dialog.Dismiss();

            return contact;
        }

        public async Task<MemberContact> GetLoyaltyContactByContactId(string cardId)
        {

            MemberContact contact = null;

            PosProgressDialog dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.ContactDialogSearch));
            dialog.Show();

            try
            {
                contact = await contactService.ContactGetByCardIdAsync(loyaltyContactRepository, cardId);
            }
            catch (System.Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            dialog.Dismiss();

            return contact;
        }

        public async Task<MemberContact> ContactCreate(MemberContact contact)
        {
            PosProgressDialog dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.ContactDialogCreate));
            dialog.Show();
            try
            {
                // Returning from inside try still runs the finally block, so the progress dialog
                // is dismissed on success, and on failure after the error dialog has been awaited.
                return await contactService.CreateMemberContactAsync(loyaltyContactRepository, contact, true);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
                // Null tells the caller the contact was not created; the error has already been
                // logged and shown.
                return null;
            }
            finally
            {
                dialog.Dismiss();
            }
        }

        public string CardIdGetFromQrCode(string code)
        {
            try
            {
                // The code must be XML for a serialized QRCodeObject; plain text, a bare number or
                // XML with a different root element makes Deserialize throw and lands in the
                // catch.
                XmlReader xmlReader = XmlReader.Create(new StringReader(code));
                var serializer = new XmlSerializer(typeof(QRCodeObject));
                var objectData = (QRCodeObject)serializer.Deserialize(xmlReader);

                return objectData.CardId;
            }
            catch (System.Exception)
            {
                // An empty string, not null, means no card id could be read; nothing is logged or
                // shown.
                return string.Empty;
            }
        }
    }
}
