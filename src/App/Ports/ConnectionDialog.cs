/*
 * Saves and restores the two mode options and the baud rate, and switches controls between idle
 * and scanning states, on the UI thread even when called from the background scan.
 */
namespace App.Ports
{
    /// <summary>
    /// Serial port selection form
    /// </summary>
    public partial class ConnectionDialog : App.Balance.DialogBase {
        protected override void SerializeSettings(App.Shared.SettingsStore store, bool save, string section)
        {
            base.SerializeSettings(store, save, section);

            store.Exchange(save, section, App.StringTable.OptionOneKey(), optionOneRadio);
            store.Exchange(save, section, App.StringTable.OptionTwoKey(), optionTwoRadio);

            var baudRate = GetBaudRate();
            // The ref lets Exchange replace the value; SetBaudRate then writes the result to the
            // settings and the text box.
            store.Exchange(save, section, App.StringTable.CachedText68(), ref baudRate);
            SetBaudRate(baudRate);
        }

        private void SetControlsEnabled(bool enabled)
        {
            var apply = new global::System.Action(delegate
            {
                this.optionsLayout.Enabled = enabled;
                this.refreshButton.Enabled = enabled;
                // OK stays disabled without a selection, as in UpdateStatus.
                this.okButton.Enabled = enabled && this.deviceList.SelectedEntry != null;
                this.progressBar.Visible = !enabled;
                this.progressBar.Value = 0;
            });

            // ScanDevices runs on a background task, so the change is marshalled to the UI thread.
            if (InvokeRequired)
                Invoke(apply);
            else
                apply.Invoke();
        }
    }
}
