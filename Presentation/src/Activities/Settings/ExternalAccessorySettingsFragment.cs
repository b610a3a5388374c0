/*
 * Runs the settings screen where the user picks a payment terminal provider and a receipt printer,
 * and edits the provider's own settings. OnCreateView builds the spinners, restores saved
 * selections from preferences and fills the printer list through LoadPrinters. OnResume attaches
 * the text watchers and calls LoadValues, which rebuilds one row per provider setting inside
 * settingsContainer. Selection, text and checkbox events then write each change straight to
 * preferences or to AppData.SettingsService. The pauseTextWatcher flag and the viewsToUnsub list
 * are shared by these handlers so that rows being rebuilt are not saved back. The register,
 * unregister and test buttons run async service calls behind a progress dialog and then show a
 * result dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.Bluetooth;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Factory.Droid;
using MelriVik.Omni.Domain.DataModel.Base.Utils;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Infrastructure.Devices.Printer.Base;
using Presentation.Views;

namespace Presentation.Activities.Settings
{
    public class ExternalAccessorySettingsFragment : PosFragment, AdapterView.IOnItemSelectedListener, View.IOnClickListener, CompoundButton.IOnCheckedChangeListener, ITextWatcher
    {
        /// <summary>
        /// Answers which connection type, models, languages and print width apply to a printer
        /// type; it is created again each time the view is created.
        /// </summary>
        private PrintModel printModel;
        /// <summary>
        /// Bonded devices in the same order as printerBluetoothSpinnerAdapter, so a spinner
        /// position indexes this list directly; it stays null until a Bluetooth printer is selected
        /// while at least one device is bonded.
        /// </summary>
        private List<BluetoothDevice> pairedDevices;
        /// <summary>
        /// Kept in the same order as printerSpinnerAdapter, whose items are the descriptions of
        /// these entries, so spinner positions index this list.
        /// </summary>
        private List<PrinterInfo> printers;
        /// <summary>
        /// pedSpinner positions are mapped to a provider type by index into this list, both when
        /// reading the selection and when restoring it.
        /// </summary>
        private List<ExternalAccessoryType> externalAccessoryTypes;
        /// <summary>
        /// Same order as printerModelSpinnerAdapter; it is replaced each time a printer is
        /// selected.
        /// </summary>
        private List<PrinterModels> printerModels;
        private List<PrinterLanguages> printerLanguages;
        /// <summary>
        /// True while LoadValues rebuilds the rows, so AfterTextChanged and OnCheckedChanged ignore
        /// the values being filled in instead of saving them back.
        /// </summary>
        private bool pauseTextWatcher;
        private Spinner pedSpinner;
        private Spinner printerSpinner;
        private Spinner printerBluetoothSpinner;
        private Spinner printerModelSpinner;
        private Spinner printerLanguageSpinner;
        private TextView printerBluetoothTitle;
        private TextView printerModelTitle;
        private TextView printerLanguageTitle;
        private ArrayAdapter printerSpinnerAdapter;
        private ArrayAdapter printerBluetoothSpinnerAdapter;
        private ArrayAdapter printerModelSpinnerAdapter;
        private ArrayAdapter printerLanguageSpinnerAdapter;
        private ColoredButton register;
        private ColoredButton unregister;
        private ColoredButton testConnection;
        private LinearLayout settingsContainer;
        private PosProgressDialog progressDialog;
        /// <summary>
        /// Edit fields that LoadValues attached this fragment to as a text watcher;
        /// ClearAllSettings detaches each one and empties the list.
        /// </summary>
        private List<View> viewsToUnsub;
        private Google.Android.Material.TextField.TextInputLayout printWidthLayout;
        private Google.Android.Material.TextField.TextInputLayout printerNetworkAddressLayout;
        private Google.Android.Material.TextField.TextInputEditText printWidth;
        private CheckBox printerCheckBox;
        private Google.Android.Material.TextField.TextInputEditText printerNetworkAddress;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Each new view gets a fresh PrintModel, which the printer spinner handler later
            // clears and queries.
            printModel = new PrintModel(Activity);
            viewsToUnsub = new List<View>();

            View root = ViewUtils.Inflate(inflater, Resource.Layout.fragment_settings_accessory, null);
            settingsContainer = root.FindViewById<LinearLayout>(Resource.Id.externalSettingsContainer);
            printWidthLayout = root.FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.printWidthLayout);
            printerNetworkAddressLayout = root.FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.printerNetworkAddressLayout);
            printWidth = root.FindViewById<Google.Android.Material.TextField.TextInputEditText>(Resource.Id.printWidth);
            printerNetworkAddress = root.FindViewById<Google.Android.Material.TextField.TextInputEditText>(Resource.Id.printerNetworkAddress);

            register = root.FindViewById<ColoredButton>(Resource.Id.externalSettingsRegister);
            register.SetOnClickListener(this);
            unregister = root.FindViewById<ColoredButton>(Resource.Id.externalSettingsUnRegister);
            unregister.SetOnClickListener(this);
            testConnection = root.FindViewById<ColoredButton>(Resource.Id.externalSettingsTestConnection);
            testConnection.SetOnClickListener(this);

            // Index i here is the provider type that is stored when pedSpinner position i is
            // picked, and the index that is restored from preferences below.
            externalAccessoryTypes = new List<ExternalAccessoryType>()
            {
                ExternalAccessoryType.Demo,
                ExternalAccessoryType.Unintegrated,
                ExternalAccessoryType.AdyenCloud,
                ExternalAccessoryType.AdyenLocal,
                ExternalAccessoryType.Nets,
                ExternalAccessoryType.Bambora,
                ExternalAccessoryType.Dalmero,
                ExternalAccessoryType.VerifonePoint,
                ExternalAccessoryType.VerifonePoint,
            };

            // Display labels for pedSpinner, matched to externalAccessoryTypes by position only.
            List<string> externalAccessoryStrings = new List<string>()
            {
                "Demo",
                "Unintegrated",
                "Adyen Cloud",
                "Adyen Local",
                "Nets Smart POS",
                "PayEx",
                "Dalmero",
                "Verifone Point"
            };

            #region EFTProvider Settings
            //Eft provider
            pedSpinner = root.FindViewById<Spinner>(Resource.Id.pedSpinner);
            ArrayAdapter adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleListItem1, externalAccessoryStrings);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            pedSpinner.Adapter = adapter;

            // The saved value is the provider enum as an int; if it matches no type in the list,
            // the spinner falls back to position 0, which is Demo.
            int selectedPed = PreferenceUtils.GetInt(Activity, "SelectedExternalAccessory");
            if (externalAccessoryTypes.Contains((ExternalAccessoryType)selectedPed))
            {
                pedSpinner.SetSelection(externalAccessoryTypes.IndexOf((ExternalAccessoryType)selectedPed));
            }
            else
            {
                pedSpinner.SetSelection(0);
            }
            #endregion

            #region Printer Settings
            //printer settings
            printerSpinner = root.FindViewById<Spinner>(Resource.Id.printerSpinner);

            // The printer-related adapters start empty; LoadPrinters fills this one, and the
            // printer spinner handler fills the Bluetooth, model and language adapters.
            printerSpinnerAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleListItem1);
            printerSpinnerAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            printerSpinner.Adapter = printerSpinnerAdapter;

            printerBluetoothTitle = root.FindViewById<TextView>(Resource.Id.printBluetoothTitle);
            printerBluetoothSpinner = root.FindViewById<Spinner>(Resource.Id.printBluetoothSpinner);

            printerBluetoothSpinnerAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleListItem1);
            printerBluetoothSpinnerAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            printerBluetoothSpinner.Adapter = printerBluetoothSpinnerAdapter;

            printerModelTitle = root.FindViewById<TextView>(Resource.Id.printModelTitle);
            printerModelSpinner = root.FindViewById<Spinner>(Resource.Id.printModelSpinner);

            printerModelSpinnerAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleListItem1);
            printerModelSpinnerAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            printerModelSpinner.Adapter = printerModelSpinnerAdapter;

            printerLanguageTitle = root.FindViewById<TextView>(Resource.Id.printLanguageTitle);
            printerLanguageSpinner = root.FindViewById<Spinner>(Resource.Id.printLanguageSpinner);

            printerLanguageSpinnerAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleListItem1);
            printerLanguageSpinnerAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            printerLanguageSpinner.Adapter = printerLanguageSpinnerAdapter;
            // Fills the printer spinner and restores the saved printer, which later drives which
            // Bluetooth, network, model, language and width controls are shown.
            LoadPrinters();

            printerCheckBox = root.FindViewById<CheckBox>(Resource.Id.printerCheckReceipts);
            // The saved state is set before the listener is attached, so restoring it does not
            // trigger a save.
            printerCheckBox.Checked = PreferenceUtils.GetBool(Activity, "PrinterPrintReceiptsWithTransactionReceipt");
            printerCheckBox.SetOnCheckedChangeListener(this);

            #endregion
            // Listeners are attached only after every spinner has its adapter and initial
            // selection, so any handler that runs finds all adapters and lists already built.
            pedSpinner.OnItemSelectedListener = this;
            printerSpinner.OnItemSelectedListener = this;
            printerBluetoothSpinner.OnItemSelectedListener = this;
            printerModelSpinner.OnItemSelectedListener = this;
            printerLanguageSpinner.OnItemSelectedListener = this;

            return root;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Text listeners are active only while the fragment is resumed. OnPause removes them
            // again, together with all dynamic settings rows, which are built again here.
            printWidth.AddTextChangedListener(this);
            // Both fields share one watcher; AfterTextChanged tells them apart by which view has
            // focus.
            printerNetworkAddress.AddTextChangedListener(this);
            // Rebuilds the provider rows and button visibility for the current pedSpinner
            // position, then refreshes the printer list.
            LoadValues();
        }

        public override void OnPause()
        {
            // Detached before the rows are cleared, so no text change is saved while the fragment
            // is not resumed.
            printWidth.RemoveTextChangedListener(this);
            printerNetworkAddress.RemoveTextChangedListener(this);

            // Dropping the dynamic rows on pause means they never stay bound after the listeners
            // are removed; OnResume builds them again.
            ClearAllSettings();
            base.OnPause();
        }

        /// <summary>
        /// Builds the printer list for the app platform, passing whether the settings service's
        /// accessory management object implements the printer interface. Because LoadValues calls
        /// this after every provider change, that check is made again each time. The descriptions
        /// are loaded into the spinner in list order, and then the saved printer type is selected,
        /// with Demo as the fallback when nothing is saved.
        /// </summary>
        private void LoadPrinters()
        {
            bool isEnabledInSetup = false;
            if (AppData.SettingsService.GetEaManagement() is MelveDex.Domain.ExternalAccessoryManagement.IPrinter)
                isEnabledInSetup = true;

            printers = PrinterBase.GetAvailablePrinters(PlatformType.App, isEnabledInSetup);

            printerSpinnerAdapter.Clear();
            printerSpinnerAdapter.AddAll(printers.Select(x => x.Description).ToList());
            printerSpinnerAdapter.NotifyDataSetChanged();

            var selectedPrinter = (PrinterTypes)PreferenceUtils.GetInt(Activity, "SelectedPrinter", (int)PrinterTypes.Demo);
            // If the saved printer type is not in the current list, for example because the list
            // came back shorter, the first printer is selected instead.
            if (printers.Any(x => x.PrinterType == selectedPrinter))
            {
                // First cannot fail here because Any has just matched; the list index is also the
                // spinner position because both share one order.
                var selected = printers.First(x => x.PrinterType == selectedPrinter);
                printerSpinner.SetSelection(printers.IndexOf(selected));
            }
            else
            {
                printerSpinner.SetSelection(0);
            }
        }

        /// <summary>
        /// Detaches this fragment from every tracked field and removes all dynamic rows, so a
        /// rebuilt set of rows never shares listeners with the old one.
        /// </summary>
        private void ClearAllSettings()
        {
            // The loop runs over a copy because it removes items from viewsToUnsub, and changing a
            // List during its own foreach would throw InvalidOperationException.
            foreach (var view in viewsToUnsub.ToList())
            {
                switch (view)
                {
                    case Google.Android.Material.TextField.TextInputEditText editText:
                        editText.RemoveTextChangedListener(this);
                        break;
                    case CheckBox checkBox:
                        checkBox.SetOnCheckedChangeListener(null);
                        break;
                }
                viewsToUnsub.Remove(view);
            }
            // Removes every row, including checkbox rows that were never added to viewsToUnsub.
            settingsContainer.RemoveAllViews();
        }

        /// <summary>
        /// Called on resume and after every provider change. It sets the pause flag, clears the old
        /// rows, picks the button set for the provider type and, except for Demo and Unintegrated,
        /// adds one row per payment provider setting. The printer list is reloaded at the end. For
        /// example, Unintegrated hides all three buttons and adds no rows, Demo shows only Test
        /// connection, and VerifonePoint shows all three buttons together with its setting rows.
        /// </summary>
        private void LoadValues()
        {
            pauseTextWatcher = true;
            ClearAllSettings();
            // The spinner position is used directly as an index into externalAccessoryTypes.
            var externalAccessoryType = externalAccessoryTypes[pedSpinner.SelectedItemPosition];
            if (externalAccessoryType == ExternalAccessoryType.Unintegrated)
            {
                register.Visibility = ViewStates.Gone;
                unregister.Visibility = ViewStates.Gone;
                testConnection.Visibility = ViewStates.Gone;
            }
            else if (externalAccessoryType == ExternalAccessoryType.Demo)
            {
                register.Visibility = ViewStates.Gone;
                unregister.Visibility = ViewStates.Gone;
                testConnection.Visibility = ViewStates.Visible;
            }
            else
            {
                if (externalAccessoryType == ExternalAccessoryType.VerifonePoint)
                {
                    register.Visibility = ViewStates.Visible;
                    unregister.Visibility = ViewStates.Visible;
                    testConnection.Visibility = ViewStates.Visible;
                }
                else
                {
                    register.Visibility = ViewStates.Gone;
                    unregister.Visibility = ViewStates.Gone;
                    testConnection.Visibility = ViewStates.Visible;
                }

                // Each setting becomes at most one row. Read-only settings become plain text,
                // String, Decimal and Integer settings become text fields, and Boolean settings
                // become checkboxes. Settings of any other type get no row.
                foreach (var setting in AppData.SettingsService.GetPaymentProviderSettings())
                {
                    if (setting.IsReadOnly)
                    {
                        View view = LayoutInflater.Inflate(Resource.Layout.list_readonly_setting, null);
                        TextView description = view.FindViewById<TextView>(Resource.Id.eftSettingDescription);
                        TextView value = view.FindViewById<TextView>(Resource.Id.eftSettingString);

                        description.Text = setting.Description;
                        if (setting.Type == DataType.DateTime)
                        {
                            // The "d" format gives the short date pattern of the current culture.
                            value.Text = ((DateTime)setting.Value).ToString("d");
                        }
                        else
                        {
                            value.Text = setting.Value.ToString();
                        }

                        settingsContainer.AddView(view);
                    }
                    else if (setting.Type == DataType.String || setting.Type == DataType.Decimal || setting.Type == DataType.Integer)
                    {
                        View view = LayoutInflater.Inflate(Resource.Layout.list_setting_string, null);
                        Google.Android.Material.TextField.TextInputLayout fieldLabel = view.FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.fieldLabel);
                        Google.Android.Material.TextField.TextInputEditText value = view.FindViewById<Google.Android.Material.TextField.TextInputEditText>(Resource.Id.eftSettingString);

                        fieldLabel.Hint = setting.Description;
                        // The setting key is stored on the field as an int; AfterTextChanged casts
                        // it back to SettingType to know which setting to save.
                        value.Tag = (int)setting.Key;
                        if (setting.Type == DataType.DateTime)
                        {
                            value.Text = ((DateTime)setting.Value).ToString("d");
                        }
                        else
                        {
                            value.Text = setting.Value.ToString();
                        }

                        if (setting.IsReadOnly)
                        {
                            value.Enabled = false;
                            value.InputType = InputTypes.Null;
                        }
                        else
                        {
                            if (setting.Type == DataType.String)
                            {
                                // For sensitive settings the password variation masks the typed
                                // characters, both for text and for numeric input.
                                value.InputType = setting.SensitiveData ? InputTypes.ClassText | InputTypes.TextVariationPassword : InputTypes.ClassText;
                            }
                            else if (setting.Type == DataType.Decimal)
                            {
                                value.InputType = setting.SensitiveData ? InputTypes.ClassNumber | InputTypes.TextVariationPassword : InputTypes.ClassNumber;
                            }
                            else if (setting.Type == DataType.Integer)
                            {
                                value.InputType = setting.SensitiveData ? InputTypes.ClassNumber | InputTypes.TextVariationPassword : InputTypes.ClassNumber;
                            }
                            // The watcher is attached only to editable fields and tracked right
                            // after, so ClearAllSettings can detach it before the row is removed.
                            value.AddTextChangedListener(this);

                            viewsToUnsub.Add(value);
                        }
                        settingsContainer.AddView(view);
                    }
                    else if (setting.Type == DataType.Boolean)
                    {
                        View view = LayoutInflater.Inflate(Resource.Layout.list_setting_boolean, null);
                        CheckBox value = view.FindViewById<CheckBox>(Resource.Id.eftSettingBoolean);
                        
                        value.Text = setting.Description;
                        // Boolean settings must carry a bool Value, or this cast throws; the tag
                        // lets OnCheckedChanged find the setting key.
                        value.Checked = (bool)setting.Value;
                        value.Tag = (int)setting.Key;
                        value.SetOnCheckedChangeListener(this);

                        settingsContainer.AddView(view);
                    }
                }
            }

            // The flag is cleared only after every row has its initial value, so later user edits
            // are saved.
            pauseTextWatcher = false;
            // LoadPrinters changes only the printer spinner's selection; the Bluetooth, model,
            // language and width controls are updated when the item-selected handler runs for that
            // spinner.
            LoadPrinters();
        }

        #region Events
        /// <summary>
        /// One watcher serves the print width field, the network address field and every dynamic
        /// setting field. The IEditable argument does not say which field changed, so the focused
        /// view decides. Text set from code while another view holds focus is therefore not saved.
        /// Invalid input shows an error on the field's layout and is not stored.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
            if (pauseTextWatcher)
                return;

            Google.Android.Material.TextField.TextInputEditText editText = Activity.CurrentFocus as Google.Android.Material.TextField.TextInputEditText;

            if (editText != null)
            {
                try
                {
                    if (editText == printWidth)
                    {
                        int result = 0;
                        // For example, "48" stores 48 and clears the error, while "" or "4a" fails
                        // TryParse, shows printWidthError and leaves the stored width unchanged.
                        if (!int.TryParse(printWidth.Text, out result))
                        {
                            printWidthLayout.Error = GetString(Resource.String.printWidthError);
                            printWidthLayout.ErrorEnabled = true;
                        }
                        else
                        {
                            printWidthLayout.Error = string.Empty;
                            printWidthLayout.ErrorEnabled = false;
                            PreferenceUtils.SetInt(Activity, "PrinterPrintWidth", result);
                        }
                        return;
                    }

                    if (editText == printerNetworkAddress)
                    {
                        IPAddress ip;
                        // Empty text and text that IPAddress cannot parse both show the error; a
                        // valid address is stored in the string form of the parsed address, not as
                        // the raw text.
                        if (string.IsNullOrEmpty(printerNetworkAddress.Text) || !System.Net.IPAddress.TryParse(printerNetworkAddress.Text, out ip))
                        {
                            printerNetworkAddressLayout.Error = GetString(Resource.String.printerNetworkAddressError);
                            printerNetworkAddressLayout.ErrorEnabled = true;
                        }
                        else
                        {
                            printerNetworkAddressLayout.Error = string.Empty;
                            printerNetworkAddressLayout.ErrorEnabled = false;
                            PreferenceUtils.SetString(Activity, "PrinterIpAddress", ip.ToString());
                        }
                        return;
                    }

                    // Only dynamic setting fields carry a tag, holding the SettingType key; the
                    // raw text goes to the settings service, and any exception it throws is turned
                    // into a field error below.
                    if (editText.Tag != null)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting((SettingType)(int)editText.Tag, editText.Text);
                        // The TextInputLayout sits two levels above its edit text because the
                        // layout wraps the field in an inner frame; a successful save clears any
                        // earlier error.
                        var inputLayout = editText.Parent.Parent as Google.Android.Material.TextField.TextInputLayout;
                        inputLayout.Error = string.Empty;
                        inputLayout.ErrorEnabled = false;
                    }
                }
                catch (Exception)
                {
                    // Any failure while parsing or saving marks the focused field with the general
                    // error text; the typed text stays in the field so the user can correct it.
                    string errorMessage = GetString(Resource.String.globalGeneralError);
                    var inputLayout = editText.Parent.Parent as Google.Android.Material.TextField.TextInputLayout;
                    inputLayout.Error = errorMessage;
                    inputLayout.ErrorEnabled = true;
                }
            }
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
            //no need to implement
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            //no need to implement
        }

        /// <summary>
        /// Handles the fixed receipts checkbox, whose value goes to preferences, and the dynamic
        /// Boolean setting checkboxes, whose value goes to the settings service under the key
        /// stored in the tag. While rows are being rebuilt, every change is ignored.
        /// </summary>
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            if (pauseTextWatcher)
                return;

            if (buttonView.Id == Resource.Id.printerCheckReceipts)
            {
                PreferenceUtils.SetBool(Activity, "PrinterPrintReceiptsWithTransactionReceipt", isChecked);
                return;
            }

            CheckBox checkBox = buttonView as CheckBox;
            if (checkBox != null && checkBox.Tag != null)
            {
                AppData.SettingsService.SetPaymentProviderSetting((SettingType)(int)checkBox.Tag, checkBox.Checked);
            }
        }

        /// <summary>
        /// The progress dialog is kept in the field so that OnProgressUpdate can show each
        /// PairEvent message. The handler is attached before pairing starts and removed after it
        /// ends, and the field is then set to null so that later events change nothing. The boolean
        /// result then selects the success or failure message.
        /// </summary>
        private async void RegisterDevice()
        {
            progressDialog = new PosProgressDialog(Activity);
            progressDialog.Show();
            AppData.SettingsService.PairEvent += OnProgressUpdate;
            bool success = await AppData.SettingsService.PairDeviceAsync();
            AppData.SettingsService.PairEvent -= OnProgressUpdate;
            progressDialog.Hide();
            progressDialog = null;
            AsyncDialog dialog = new AsyncDialog(Activity);
            dialog.SetPositiveButton(Resource.String.globalOk);
            if (success)
            {
                dialog.SetMessage(Resource.String.settingsRegisterSuccessful);
            }
            else
            {
                dialog.SetMessage(Resource.String.settingsRegisterFailure);
            }
            await dialog.Show();
        }

        /// <summary>
        /// PairEvent carries a status string that replaces the progress text; the null check makes
        /// events that arrive after RegisterDevice clears the field do nothing.
        /// </summary>
        private void OnProgressUpdate(object sender, string e)
        {
            if (progressDialog != null)
            {
                progressDialog.SetMessage(e);
            }
        }

        /// <summary>
        /// This dialog is a local, so OnProgressUpdate never sees it; it shows a fixed
        /// unregistering message for the whole call.
        /// </summary>
        private async void UnregisterDevice()
        {
            PosProgressDialog progressDialog = new PosProgressDialog(Activity);
            progressDialog.SetMessage(GetString(Resource.String.settingsUnregistering));
            progressDialog.Show();
            var success = await AppData.SettingsService.UnpairDeviceAsync();
            progressDialog.Hide();
            AsyncDialog dialog = new AsyncDialog(Activity);
            dialog.SetPositiveButton(Resource.String.globalOk);
            if (success)
            {
                dialog.SetMessage(Resource.String.settingsUnregisterSuccessful);
            }
            else
            {
                dialog.SetMessage(Resource.String.settingsUnregisterFailure);
            }
            await dialog.Show();
        }

        /// <summary>
        /// Only ConnectionStatus.Success counts as a passed test; any other status shows the
        /// failure message.
        /// </summary>
        private async void TestConnection()
        {
            PosProgressDialog progressDialog = new PosProgressDialog(Activity);
            progressDialog.SetMessage(GetString(Resource.String.settingsTesting));
            progressDialog.Show();
            var status = await AppData.SettingsService.GetConnectionStatus();
            progressDialog.Hide();
            AsyncDialog dialog = new AsyncDialog(Activity);
            dialog.SetPositiveButton(Resource.String.globalOk);
            if (status == ConnectionStatus.Success)
            {
                dialog.SetMessage(Resource.String.settingsTestSuccessful);
            }
            else
            {
                dialog.SetMessage(Resource.String.settingsTestFailure);
            }

            await dialog.Show();
        }

        /// <summary>
        /// Dispatches on the spinner's id. Each branch reads SelectedItemPosition and uses it as an
        /// index into the list that was loaded into that spinner's adapter in the same order, then
        /// stores the chosen value in preferences.
        /// </summary>
        public void OnItemSelected(AdapterView parent, View view, int position, long id)
        {
            switch (parent.Id)
            {
                case Resource.Id.pedSpinner:
                    // The provider is set in the settings service and saved to preferences before
                    // LoadValues runs, so the rebuilt rows come from the new provider's settings.
                    var selectedAccessoryType = externalAccessoryTypes[pedSpinner.SelectedItemPosition];
                    AppData.SettingsService.SetPaymentServiceProvider(selectedAccessoryType);
                    PreferenceUtils.SetInt(Activity, "SelectedExternalAccessory", (int)selectedAccessoryType);
                    LoadValues();
                    break;
                case Resource.Id.printerSpinner:
                    // Saves the printer type and clears the printer held by printModel, then shows
                    // the controls for the new type: the Bluetooth spinner, the network address
                    // field, model, language and print width.
                    var selectedPrinter = printers[printerSpinner.SelectedItemPosition];
                    PreferenceUtils.SetInt(Activity, "SelectedPrinter", (int)selectedPrinter.PrinterType);
                    printModel.ClearPrinter();
                    var connectionType = printModel.PrinterConnectionType(selectedPrinter.PrinterType, Context);
                    if (connectionType == PrinterConnectionTypes.Bluetooth)
                    {
                        var bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
                        if (bluetoothAdapter != null)
                        {
                            // Without a Bluetooth adapter or bonded devices, this branch changes
                            // no control's visibility and leaves pairedDevices as it was.
                            if (bluetoothAdapter.BondedDevices?.Count > 0)
                            {
                                pairedDevices = bluetoothAdapter.BondedDevices.ToList();
                                List<string> pairedDeviceNames = new List<string>();
                                foreach (var device in pairedDevices)
                                {
                                    pairedDeviceNames.Add(device.Name);
                                }
                                printerBluetoothSpinnerAdapter.Clear();
                                printerBluetoothSpinnerAdapter.AddAll(pairedDeviceNames);

                                // If the saved address matches no bonded device, the spinner keeps
                                // its current position.
                                var previousAddress = PreferenceUtils.GetString(Activity, "PrinterBluetoothAddress");
                                if (!string.IsNullOrEmpty(previousAddress))
                                {
                                    BluetoothDevice previousDevice = pairedDevices.FirstOrDefault(x => x.Address == previousAddress);
                                    if (previousDevice != null)
                                    {
                                        printerBluetoothSpinner.SetSelection(pairedDevices.IndexOf(previousDevice));
                                    }
                                }
                                printerNetworkAddressLayout.Visibility = ViewStates.Gone;

                                printerBluetoothTitle.Visibility = ViewStates.Visible;
                                printerBluetoothSpinner.Visibility = ViewStates.Visible;
                            }
                        }
                    }
                    else if (connectionType == PrinterConnectionTypes.Network)
                    {
                        printerBluetoothTitle.Visibility = ViewStates.Gone;
                        printerBluetoothSpinner.Visibility = ViewStates.Gone;
                        printerNetworkAddressLayout.Visibility = ViewStates.Visible;
                        // This text is set from code, so AfterTextChanged saves it again only if
                        // the address field has focus at that moment.
                        printerNetworkAddress.Text = PreferenceUtils.GetString(Activity, "PrinterIpAddress");
                    }
                    else
                    {
                        printerNetworkAddressLayout.Visibility = ViewStates.Gone;
                        printerBluetoothTitle.Visibility = ViewStates.Gone;
                        printerBluetoothSpinner.Visibility = ViewStates.Gone;
                    }

                    printerModels = printModel.PrinterModels(selectedPrinter.PrinterType, Activity);
                    if (printerModels?.Count > 0)
                    {
                        printerModelTitle.Visibility = ViewStates.Visible;
                        printerModelSpinner.Visibility = ViewStates.Visible;
                        printerModelSpinnerAdapter.Clear();
                        printerModelSpinnerAdapter.AddAll(printerModels);
                        var previousModel = PreferenceUtils.GetInt(Activity, "PrinterModel");
                        // When no model matches the saved number, FirstOrDefault returns the
                        // enum's default value; the selection is moved only when the result is not
                        // None.
                        var selectedPrinterModel = printerModels.FirstOrDefault(x => (int)x == previousModel);
                        if (selectedPrinterModel != PrinterModels.None)
                        {
                            printerModelSpinner.SetSelection(printerModels.IndexOf(selectedPrinterModel));
                        }
                   }
                    else
                    {
                        printerModelTitle.Visibility = ViewStates.Gone;
                        printerModelSpinner.Visibility = ViewStates.Gone;
                    }

                    printerLanguages = printModel.PrinterLanguages(selectedPrinter.PrinterType, Activity);
                    if (printerLanguages?.Count > 0)
                    {
                        printerLanguageTitle.Visibility = ViewStates.Visible;
                        printerLanguageSpinner.Visibility = ViewStates.Visible;
                        printerLanguageSpinnerAdapter.Clear();
                        printerLanguageSpinnerAdapter.AddAll(printerLanguages);
                        var previousLanguage = PreferenceUtils.GetInt(Activity, "PrinterLanguage");
                        // Restores the saved language in the same way as the model above; the
                        // selection moves only when the result is not None.
                        var selectedPrinterLanguage = printerLanguages.FirstOrDefault(x => (int)x == previousLanguage);
                        if (selectedPrinterLanguage != PrinterLanguages.None)
                        {
                            printerLanguageSpinner.SetSelection(printerLanguages.IndexOf(selectedPrinterLanguage));
                        }
                    }
                    else
                    {
                        printerLanguageTitle.Visibility = ViewStates.Gone;
                        printerLanguageSpinner.Visibility = ViewStates.Gone;
                    }

                    var printWidthRequired = printModel.PrinterUsesPrintWidth(selectedPrinter.PrinterType, Context);

                    if (printWidthRequired)
                    {
                        // The saved width, or 48 if none is saved, is filled in only when the
                        // field is empty, so a width already typed is kept when switching between
                        // printers that use a width.
                        if (string.IsNullOrEmpty(printWidth.Text))
                        {
                            printWidth.Text = PreferenceUtils.GetInt(Activity, "PrinterPrintWidth", 48).ToString();
                        }
                        printWidthLayout.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        printWidthLayout.Visibility = ViewStates.Gone;
                    }
                    break;
                case Resource.Id.printBluetoothSpinner:
                    // pairedDevices has the same order as the Bluetooth adapter's names, so the
                    // position picks the matching device whose address is saved.
                    var selectedDevice = pairedDevices[printerBluetoothSpinner.SelectedItemPosition];
                    PreferenceUtils.SetString(Activity, "PrinterBluetoothAddress", selectedDevice.Address);
                    break;
                case Resource.Id.printModelSpinner:
                    var selectedModel = printerModels[printerModelSpinner.SelectedItemPosition];
                    PreferenceUtils.SetInt(Activity, "PrinterModel", (int)selectedModel);
                    break;
                case Resource.Id.printLanguageSpinner:
                    var selectedLanguage = printerLanguages[printerLanguageSpinner.SelectedItemPosition];
                    PreferenceUtils.SetInt(Activity, "PrinterLanguage", (int)selectedLanguage);
                    break;
            }
        }

        public void OnNothingSelected(AdapterView parent)
        {
            //no need to implement
        }

        /// <summary>
        /// The three actions are async void, so each one starts its dialogs and returns to the
        /// click handler at the first await.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.externalSettingsRegister:
                    RegisterDevice();
                    break;
                case Resource.Id.externalSettingsUnRegister:
                    UnregisterDevice();
                    break;
                case Resource.Id.externalSettingsTestConnection:
                    TestConnection();
                    break;
            }
        }
        #endregion
    }

    
}
