/*
 * Handles the control events of the converter administration form: editing PDF converter rows,
 * restarting or stopping the conversion service, adding, updating and deleting Skyline website
 * entries, opening folders and URLs, viewing, clearing and exporting the error log, and saving
 * timeouts. Most handlers read control values and validate them through uniqueness queries,
 * TestDir on folder paths or numeric parsing. They then change entities through the shared
 * dbContext and call SaveChanges, after which LoadConverterTable and LoadWebsiteTable redraw the
 * lists. Key, mouse and selection events switch the Add and Update website buttons on and off
 * through WebsiteButtonsEnabled, so those buttons track unsaved edits. _timerRefresh drives
 * periodic RefreshData calls, and _shutdown, fed by the wait checkbox, records a request to close
 * once the current conversion ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Zalrivex.Skyline.Converter.Common;
using System.Diagnostics;
using System.IO;
using SD = System.Drawing;
using Telerik.WinControls.UI.Export;


namespace Zalrivex.Skyline.Converter.App
{
    public partial class FormConverter : Form
    {
        #region Neevia Service control functions
        /// <summary>
        /// Saves the priority, online and busy flags for the converter named in the text box. It
        /// first rejects the edit if any other converter already holds the chosen priority. The
        /// converter being edited is left out of that check by name, so it may keep its own
        /// priority.
        /// </summary>
        private void UxButtonUpdate_Click(object sender, EventArgs e)
        {
            int priority = (int)UxSpinConverterPriority.Value;
            string converterName = UxTextBoxPdfConverter.Text;

            // Example: A has priority 1 and B has priority 2. Saving A with priority 2 matches B,
            // so the edit is refused. Saving A with priority 1 matches only A, which the name
            // filter excludes, so the edit goes on.
            if ((from c in dbContext.PdfConverters
                where c.Priority == priority && c.Name != converterName
                select c).Any())
            {
                MessageBox.Show("Please select a unique Priority level for this PDF Converter", "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            PdfConverter converter = (from c in dbContext.PdfConverters
                where c.Name == UxTextBoxPdfConverter.Text
                select c).FirstOrDefault();
            // If no converter has the typed name, nothing is saved and no message is shown.
            if (converter != null)
            {
                converter.Priority = (int)UxSpinConverterPriority.Value;
                converter.Online = UxCheckBoxOnline.Checked;
                converter.Busy = UxCheckBoxBusy.Checked;
                dbContext.SaveChanges();
                // Both tables are reloaded because the website table is refreshed here as well.
                // The three DebugLog lines are the same ready banner written after a refresh and
                // after a website delete.
                LoadConverterTable();
                LoadWebsiteTable();
                DebugLog("PDF Converter ready");
                DebugLog("*");
                DebugLog("");
                return;
            }
        }

        /// <summary>
        /// Office programs are closed first and the DCStart service is restarted second. A failure
        /// to close Office ends the whole application, while a failed service restart is only
        /// logged and reported.
        /// </summary>
        private void UxButtonRestart_Click(object sender, EventArgs e)
        {
            UxTextBoxDCStartStatus.Text = "Restarting Office apps...";
            // DoEvents lets the status text repaint before the blocking kill and restart calls run
            // on the UI thread.
            Application.DoEvents();

            string killError;
            if (!KillOfficeProgramsNow(out killError))
            {
                MessageBox.Show("Unable to close running Office programs\n\n" + killError + " \n\n Unable to continue", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Application.Exit is followed by return so that the service restart is not
                // attempted during shutdown.
                Application.Exit();
                return;
            }

            UxTextBoxDCStartStatus.Text = "Restarting DCStart...";
            Application.DoEvents();

            string restartError = string.Empty;
            // The handler name is passed so the helper can tag its own messages with the caller.
            if (!RestartNeeviaService("UxButtonRestart_Click", out restartError))
            {
                ErrorLog("!!! Error resetting the Neevia Service: " + restartError, "UxButtonRestart_Click");
                MessageBox.Show("Error trying to restart the service DCStart: " + restartError, "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removes the converter named in the text box together with its Error and
        /// ConversionHistory rows, then resets the add controls and restarts the refresh timer.
        /// </summary>
        private void UxButtonDeleteConverter_Click(object sender, EventArgs e)
        {
            PdfConverter converter = (from c in dbContext.PdfConverters
                where c.Name == UxTextBoxPdfConverter.Text
                select c).FirstOrDefault();

            if (converter != null)
            {
                DialogResult dialogResult =
                    MessageBox.Show(
                        "Are you sure that you want to remove this PDF converter " + UxTextBoxPdfConverter.Text + "?",
                        "Delete PDF Converter", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                // Declining returns before the timer is stopped, so no Start call is needed on
                // that path.
                if (dialogResult == DialogResult.No) return;

                // The refresh timer is paused while the rows are deleted. It is started again at
                // the end, whether or not a converter was found.
                _timerRefresh.Stop();
                var converterErrors = from errors in dbContext.Errors
                    where errors.PdfConverterId == converter.PdfConverterId
                    select errors;
                // The dependent Error and ConversionHistory rows are queued for deletion before
                // the converter itself, and all three go to the database in the single SaveChanges
                // below.
                dbContext.Delete(converterErrors);

                var jobs = from conversions in dbContext.ConversionHistories
                    where conversions.PdfConverterId == converter.PdfConverterId
                    select conversions;
                dbContext.Delete(jobs);

                dbContext.Delete(converter);
                try
                {
                    dbContext.SaveChanges();
                }
                catch (Exception ex)
                {
                     // A failed save is only written to the debug log. The table reload and
                     // control resets below still run.
                     DebugLog("!! Unexpected error in Delete PDF Converter: " + ex.Message);
                }
            }
            LoadConverterTable();
            // These lines reset the add controls to their default state: the add button and
            // priority spinner are shown and the "already added" label is hidden.
            UxButtonAddConverter.Visible = true;
            UxLabelPriority.Visible = true;
            UxSpinPriority.Visible = true;
            UxLabelAreadyAdded.Visible = false;
            _timerRefresh.Start();
        }

        #endregion
        #region Settings page events

        private void UxButtonConverterIn_Click_1(object sender, EventArgs e)
        {
            string path = UxTextBoxConverterInDir.Text.Trim();
            // "Not Configured" is the placeholder shown when no input folder is set. There is
            // nothing to open in that case.
            if (path == "Not Configured") return;
            // The directory must pass TestDir and then still exist before Explorer is launched on
            // it. The next two handlers follow the same pattern.
            if (!TestDir(path, true)) return;
            if (Directory.Exists(path))
            {
                Process.Start(path);
            }
        }

        private void UxButtonNeeviaIn_Click_1(object sender, EventArgs e)
        {
            string path = UxTextBoxNeeviaInDir.Text.Trim();
            if (!TestDir(path, true)) return;
            if (Directory.Exists(path))
            {
                Process.Start(path);
            }
        }

        private void UxButtonNeeviaErr_Click_1(object sender, EventArgs e)
        {
            string path = UxTextBoxNeeviaErrorDir.Text.Trim();
            if (!TestDir(path, true)) return;
            if (Directory.Exists(path))
            {
                Process.Start(path);
            }
        }

        #endregion

        #region Website control logic
        /// <summary>
        /// Fills the website edit boxes from the database row whose SkylineName matches the
        /// selected list text. With no selection, only the Add and Update buttons are disabled.
        /// </summary>
        private void UxListInstances_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            var selectedItem = UxListInstances.SelectedItem;
            if (selectedItem == null)
            {
                WebsiteButtonsEnabled(false);
                return;
            }

            var selectedName = selectedItem.Text;
            // The row is found by the list item's display text, so the list text and SkylineName
            // have to match exactly.
            SkylineInstance website = (from w in dbContext.SkylineInstances where w.SkylineName == selectedName select w).FirstOrDefault();
            if (website != null)
            {
                UxTextBoxInstanceName.Text = selectedName;
                UxTextBoxInstanceUrl.Text = website.SkylineUrl;
                UxTextBoxInstanceUpload.Text = website.UploadFolder;
                UxTextBoxInstanceDocuments.Text = website.DocumentsFolder;
                UxTextBoxInstanceErrors.Text = website.ErrorsFolder;
                UxTextBoxInstanceDriver.Text = website.UploadedDriverFolder;
                UxCheckBoxWebsiteOnline.Checked = website.Online;
                UxButtonDeleteWebsite.Enabled = true;
            }
            // The form now matches the stored row, so Add and Update are disabled until a key or
            // mouse event marks an edit.
            WebsiteButtonsEnabled(false);
        }

        private void UxTextBoxInstanceName_KeyUp(object sender, KeyEventArgs e)
        {
            WebsiteButtonsEnabled(true);
        }

        /// <summary>
        /// This single switch covers both Add and Update. Any edit enables both buttons, and any
        /// save or selection disables both.
        /// </summary>
        private void WebsiteButtonsEnabled(bool state)
        {
            UxButtonAddWebsite.Enabled = state;
            UxButtonUpdateWebsite.Enabled = state;
        }

        /// <summary>
        /// Creates a new SkylineInstance from the edit boxes. It stops at the first check that
        /// fails: a duplicate name, then each folder in turn through TestDir, including the fixed
        /// ConverterIN folder.
        /// </summary>
        private void UxButtonAddWebsite_Click(object sender, EventArgs e)
        {
            string currentWebsite = UxTextBoxInstanceName.Text.Trim();
            // The cached _skylineWebsites list is reloaded before the duplicate check, so the
            // check sees rows added since the last load.
            _skylineWebsites = DatabaseHelper.GetSkylineInstances(dbContext);
            // The comparison uses the trimmed name, so a name typed with extra spaces still counts
            // as a duplicate of the stored one.
            string existingName = (from w in _skylineWebsites where w.Name == currentWebsite select w.Name).FirstOrDefault();
            if (!string.IsNullOrEmpty(existingName))
            {
                MessageBox.Show("The website name already exists");
                return;
            }

            string documentsFolder = UxTextBoxInstanceDocuments.Text.Trim();
            if (!TestDir(documentsFolder, true)) return;
            string uploadFolder = UxTextBoxInstanceUpload.Text.Trim();
            if (!TestDir(uploadFolder, true)) return;
            string driverFolder = UxTextBoxInstanceDriver.Text.Trim();
            if (!TestDir(driverFolder, true)) return;
            string errorsFolder = UxTextBoxInstanceErrors.Text.Trim();
            if (!TestDir(errorsFolder, true)) return;
            // The shared converter input folder is checked on every add, even though its path is
            // not stored on the website row.
            const string converterInFolder = @"C:\Skyline\ConverterIN";
            if (!TestDir(converterInFolder, true)) return;

            SkylineInstance website = new SkylineInstance();
            website.SkylineName = UxTextBoxInstanceName.Text.Trim();
            website.SkylineUrl = UxTextBoxInstanceUrl.Text.Trim();
            website.DocumentsFolder = UxTextBoxInstanceDocuments.Text.Trim();
            website.UploadFolder = UxTextBoxInstanceUpload.Text.Trim();
            website.UploadedDriverFolder = UxTextBoxInstanceDriver.Text.Trim();
            website.ErrorsFolder = UxTextBoxInstanceErrors.Text.Trim();
            website.Online = UxCheckBoxWebsiteOnline.Checked;

            // The add and save happen together, so the new row is stored before the table reload
            // and the button reset.
            dbContext.Add(website);
            dbContext.SaveChanges();
            WebsiteButtonsEnabled(false);
            LoadWebsiteTable();
        }
        #endregion

        #region URL SandBox

        /// <summary>
        /// Cuts the typed URL down to its scheme and host and opens that in the default browser. If
        /// the result passes Uri validation, the shortened URL is written back to the box.
        /// </summary>
        private void UxButtonTestURL_Click(object sender, EventArgs e)
        {
            try
            {
                string url = UxTextBoxInstanceUrl.Text;
                if (!url.StartsWith("http://") && !url.StartsWith("https://"))
                {
                    MessageBox.Show("The URL does not start with http:// or https://", "Incorrect URL format",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                string scheme = string.Empty;
                if (url.StartsWith("http://"))
                {
                    url = url.Substring(7);
                    scheme = "http://";
                }

                if (url.StartsWith("https://"))
                {
                    url = url.Substring(8);
                    scheme = "https://";
                }

                // Each pass removes everything from the last slash onward, so all path segments
                // are dropped. Example: "srv:8080/app/page" becomes "srv:8080/app" and then
                // "srv:8080", and the scheme is added back in front.
                while (url.Contains("/"))
                {
                    url = url.Remove(url.LastIndexOf("/"));
                }

                url = scheme + url;

                Uri uri;
                // The scheme is checked again after parsing, so only http and https URLs reach
                // Process.Start.
                bool result = Uri.TryCreate(url, UriKind.Absolute, out uri) 
                              && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

                if (!result)
                {
                    MessageBox.Show(url + " is not a valid URL", "Incorrect URL format", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Process.Start(url);
                UxTextBoxInstanceUrl.Text = url;
            }
            catch (Exception ex)
            {
                // Any exception thrown while shortening, parsing or launching ends in this one
                // generic message.
                MessageBox.Show("Incorrectly formatted URL");
            }
        }
        #endregion

        #region page 3 events Skyline Instances
        private void UxTextBoxInstanceUrl_KeyUp(object sender, KeyEventArgs e)
        {
            WebsiteButtonsEnabled(true);
        }

        private void UxTextBoxInstanceUpload_KeyUp(object sender, KeyEventArgs e)
        {
            WebsiteButtonsEnabled(true);
        }

        private void UxTextBoxInstanceDocuments_KeyUp(object sender, KeyEventArgs e)
        {
            WebsiteButtonsEnabled(true);
        }

        private void UxTextBoxInstanceErrors_KeyUp(object sender, KeyEventArgs e)
        {
            WebsiteButtonsEnabled(true);
        }

        private void UxTextBoxInstanceDriver_KeyUp(object sender, KeyEventArgs e)
        {
            WebsiteButtonsEnabled(true);
        }

        /// <summary>
        /// Validates the same folders as Add, then copies every edit box onto the stored row that
        /// has the typed name.
        /// </summary>
        private void UxButtonUpdateWebsite_Click(object sender, EventArgs e)
        {
            string documentsFolder = UxTextBoxInstanceDocuments.Text.Trim();
            if (!TestDir(documentsFolder, true)) return;
            string uploadFolder = UxTextBoxInstanceUpload.Text.Trim();
            if (!TestDir(uploadFolder, true)) return;
            string driverFolder = UxTextBoxInstanceDriver.Text.Trim();
            if (!TestDir(driverFolder, true)) return;
            string errorsFolder = UxTextBoxInstanceErrors.Text.Trim();
            if (!TestDir(errorsFolder, true)) return;
            const string converterInFolder = @"C:\Skyline\ConverterIN";
            if (!TestDir(converterInFolder, true)) return;
            // The buttons are disabled before the lookup, so they stay off even when no row is
            // found and the message below is shown.
            WebsiteButtonsEnabled(false);
            // The lookup uses the name box as typed, while the stored value is set to the trimmed
            // text. This path can only update an existing row; it cannot rename one.
            SkylineInstance website = (from w in dbContext.SkylineInstances where w.SkylineName == UxTextBoxInstanceName.Text select w).FirstOrDefault();
            if (website != null)
            {
                website.SkylineName = UxTextBoxInstanceName.Text.Trim();
                website.SkylineUrl = UxTextBoxInstanceUrl.Text.Trim();
                website.UploadFolder = UxTextBoxInstanceUpload.Text.Trim();
                website.DocumentsFolder = UxTextBoxInstanceDocuments.Text.Trim();
                website.ErrorsFolder = UxTextBoxInstanceErrors.Text.Trim();
                website.UploadedDriverFolder = UxTextBoxInstanceDriver.Text.Trim();
                website.Online = UxCheckBoxWebsiteOnline.Checked;
                dbContext.SaveChanges();
            }
            else MessageBox.Show("Unable to find a database entry for the website " + UxTextBoxInstanceName.Text);
        }

        #endregion

        #region Page 4 Logfiles

        /// <summary>
        /// Loads error rows dated from the start of the picked day, for one converter or for all of
        /// them, into the grid. It then sets fixed widths on the named columns.
        /// </summary>
        private void UxButtonLoadErrors_Click(object sender, EventArgs e)
        {
            string shortDate = UxDateTimePicker.Value.ToShortDateString();
            // The picked value goes through its short date string and back with a midnight time
            // added, which drops the time of day. The result is midnight of the selected date.
            DateTime dateError = Convert.ToDateTime(shortDate + " 00:00:00");

            IQueryable<object> results = null;

            // "All Converters" is the drop-down entry that selects the overload without a
            // converter filter. Any other text is passed on as a converter name.
            if (UxDropDownListConverters.Text == "All Converters")
            {
                results = DatabaseHelper.GetErrors(dbContext, dateError);
            }
            else
            {
                string converter = UxDropDownListConverters.Text;
                results = DatabaseHelper.GetErrors(dbContext, dateError, converter);
            }

            radGridErrors.DataSource = results;

            // Widths are set only when rows came back. The columns are looked up by the names used
            // here.
            if (results != null && results.Any())
            {
                radGridErrors.Columns["Error_Date"].Width = 120;
                radGridErrors.Columns["Error_Detail"].Width = 300;
                radGridErrors.Columns["PDF_Converter"].Width = 100;
                radGridErrors.Columns["URL"].Width = 100;
                radGridErrors.Columns["Error_Function"].Width = 100;
            }
        }

        /// <summary>
        /// Uses the picker value as it stands, including its time of day, unlike the load handler,
        /// which cuts it to midnight. Rows are removed only after OK is pressed.
        /// </summary>
        private void UxButtonClearErrors_Click(object sender, EventArgs e)
        {
            DateTime dateError = UxDateTimePicker.Value;
            DialogResult dialogResult = MessageBox.Show("Delete all records from the Error table before "+dateError.ToLongDateString(), "Delete Records", MessageBoxButtons.OKCancel);
            if (dialogResult == DialogResult.OK)
            {
                bool result = DatabaseHelper.ClearErrorTable(dbContext, dateError);
                MessageBox.Show(result ? "Error Table cleared" : "Unable to clear the Error Table");
            }
        }
        #endregion

        #region URL Buttons

        /// <summary>
        /// Opens the upload folder in Explorer. The folder must exist and pass TestDir. The trimmed
        /// path is written back even if launching Explorer throws. radButton5, 6 and 7 do the same
        /// for the documents, errors and driver folders.
        /// </summary>
        private void radButton4_Click(object sender, EventArgs e)
        {
            string path = UxTextBoxInstanceUpload.Text.Trim();
            if (!Directory.Exists(path))
            {
                MessageBox.Show("Unable to open this directory");
            }
            else
            {
                if (!TestDir(path, true)) return;

                try
                {
                    Process.Start(path);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error trying to open this directory");
                }
                UxTextBoxInstanceUpload.Text = path;
            }
        }

        private void radButton5_Click(object sender, EventArgs e)
        {
            string path = UxTextBoxInstanceDocuments.Text.Trim();

            if (!Directory.Exists(path))
            {
                MessageBox.Show("Unable to open this directory");
            }
            else
            {
                if (!TestDir(path, true)) return;

                try
                {
                    Process.Start(path);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error trying to open this directory");
                }
                UxTextBoxInstanceDocuments.Text = path;
            }
        }

        private void radButton6_Click(object sender, EventArgs e)
        {
            string path = UxTextBoxInstanceErrors.Text.Trim();
            if (!Directory.Exists(path))
            {
                MessageBox.Show("Unable to open this directory");
            }
            else
            {
                if (!TestDir(path, true)) return;

                try
                {
                    Process.Start(path);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error trying to open this directory");
                }
                UxTextBoxInstanceErrors.Text = path;
            }
        }

        private void radButton7_Click(object sender, EventArgs e)
        {
            string path = UxTextBoxInstanceDriver.Text.Trim();
            if (!Directory.Exists(path))
            {
                MessageBox.Show("Unable to open this directory");
            }
            else
            {
                if (!TestDir(path, true)) return;

                try
                {
                    Process.Start(path);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error trying to open this directory");
                }
                UxTextBoxInstanceDriver.Text = path;
            }
        }
        #endregion

        #region refrsh events
        /// <summary>
        /// Reloads both tables on demand and writes the same three-line ready banner to the debug
        /// log.
        /// </summary>
        private void radButtonRefresh_Click(object sender, EventArgs e)
        {
            LoadConverterTable();

            LoadWebsiteTable();

            DebugLog("PDF Converter ready");
            DebugLog("*");
            DebugLog("");
        }

        #endregion

        #region Global settings
        /// <summary>
        /// Parses both timeout boxes as whole numbers, in minutes per the warning text. Values
        /// below 7 and 15 ask for confirmation, and both are stored only when every step passes.
        /// </summary>
        private void UxButtonSaveTimeout_Click(object sender, EventArgs e)
        {
            int neeviaTimeout = 0;
            int officeTimeout = 0;

            try
            {
                // Convert.ToInt32 throws on empty or non-numeric text. The catch turns that into a
                // message and saves nothing.
                neeviaTimeout = Convert.ToInt32(UxTextBoxNeeviaTimeout.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("The Document Converter Timeout has not been set");
                return;
            }

            if (neeviaTimeout < 7)
            {
                DialogResult dialogResult = MessageBox.Show(
                    "The minimum recommended value for the Document Converter Timeout is 7 minutes. Are you sure that you want to set a lower timeout?",
                    "Setting value not recommended", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (dialogResult == DialogResult.Cancel)
                    return;
            }

            try
            {
                officeTimeout = Convert.ToInt32(UxTextBoxOfficeTimeout.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("The Office Applications Timeout has not been set");
                return;
            }
            if (officeTimeout < 15)
            {
                DialogResult dialogResult = MessageBox.Show(
                    "The minimum recommended value for the Office Applications Timeout is 15 minutes. Are you sure that you want to set a lower timeout?",
                    "Setting value not recommended", 
                    MessageBoxButtons.OKCancel, 
                    MessageBoxIcon.Warning, 
                    MessageBoxDefaultButton.Button2);
                if (dialogResult == DialogResult.Cancel)
                    return;
            }

            // The in-memory fields are updated first, and then both values are persisted through
            // ConfigHelper under the keys NeeviaTimeOut and OfficeTimeout.
            _officeTimeout = officeTimeout;
            _neeviaTimeout = neeviaTimeout;

            ConfigHelper.Save("NeeviaTimeOut", neeviaTimeout.ToString());
            ConfigHelper.Save("OfficeTimeout", officeTimeout.ToString());
        }

        #endregion

        #region Close Button
        /// <summary>
        /// With the wait box clear, the process ends at once through Environment.Exit(0). With it
        /// checked, only _shutdown is set and the caption changes, and the process stays running.
        /// </summary>
        private void UxButtonClose_Click(object sender, EventArgs e)
        {
            if (!UxCheckBoxWait.Checked)
                Environment.Exit(0);

            _shutdown = UxCheckBoxWait.Checked;
            UxCheckBoxWait.Text = "Waiting for the current PDF conversion to complete...";
        }

        #endregion

        #region Delete Website
        /// <summary>
        /// Deletes the selected website along with its ConversionHistory, Error and Job rows in a
        /// single SaveChanges, then reloads both tables.
        /// </summary>
        private void UxButtonDeleteWebsite_Click(object sender, EventArgs e)
        {
            if (UxListInstances.SelectedItem == null) return;
            string websiteName = UxListInstances.SelectedItem.Text;

            DialogResult result = MessageBox.Show(
                "Are you sure that you want to remove this website from the PDF Converter?",
                "Delete " + websiteName, MessageBoxButtons.OKCancel);

            if (result == DialogResult.Cancel) return;

            SkylineInstance website = (from w in dbContext.SkylineInstances where w.SkylineName == websiteName select w).FirstOrDefault();

            if (website != null)
            {
                var conversions = from h in dbContext.ConversionHistories
                    where h.SkylineInstanceId == website.SkylineInstanceId
                    select h;
                var errors = from err in dbContext.Errors
                    where err.SkylineInstanceId == website.SkylineInstanceId
                    select err;
                var jobs = from j in dbContext.Jobs
                    where j.SkylineInstanceId == website.SkylineInstanceId
                    select j;
                try
                {
                    // The dependent rows are queued before the website row. Any exception from the
                    // save is shown using the innermost exception's message.
                    dbContext.Delete(conversions);
                    dbContext.Delete(errors);
                    dbContext.Delete(jobs);

                    dbContext.Delete(website);
                    dbContext.SaveChanges();

                    LoadWebsiteTable();
                    LoadConverterTable();

                    DebugLog("PDF Converter ready");
                    DebugLog("*");
                    DebugLog("");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.GetBaseException().Message);
                }
            }
            // The website table is reloaded again on every path past the confirmation, including
            // when no row is found or the delete fails.
            LoadWebsiteTable();
        }
        #endregion

        /// <summary>
        /// Clicking the online checkbox counts as an edit, the same as typing in a text box.
        /// </summary>
        private void UxCheckBoxWebsiteOnline_MouseUp(object sender, MouseEventArgs e)
        {
            WebsiteButtonsEnabled(true);
        }
        private void radLabel31_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The Leave handlers trim their boxes when focus moves on, so stray spaces are removed
        /// before any button reads the values.
        /// </summary>
        private void UxTextBoxInstanceUpload_Leave(object sender, EventArgs e)
        {
            UxTextBoxInstanceUpload.Text = UxTextBoxInstanceUpload.Text.Trim();
        }

        private void UxTextBoxInstanceUrl_Leave(object sender, EventArgs e)
        {
            UxTextBoxInstanceUrl.Text = UxTextBoxInstanceUrl.Text.Trim();
        }

        private void UxTextBoxInstanceDocuments_Leave(object sender, EventArgs e)
        {
            UxTextBoxInstanceDocuments.Text = UxTextBoxInstanceDocuments.Text.Trim();
        }

        private void UxTextBoxInstanceErrors_Leave(object sender, EventArgs e)
        {
            UxTextBoxInstanceErrors.Text = UxTextBoxInstanceErrors.Text.Trim();
        }

        private void UxTextBoxInstanceDriver_Leave(object sender, EventArgs e)
        {
            UxTextBoxInstanceDriver.Text = UxTextBoxInstanceDriver.Text.Trim();
        }

        private void UxSMTPpassword_TextChanged(object sender, EventArgs e)
        {

        }

        private void radGridErrors_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows "..." as a pending status and disables Stop before asking NeeviaHelper to stop the
        /// service registered under that display name.
        /// </summary>
        private void UxButtonStop_Click(object sender, EventArgs e)
        {
            UxTextBoxPdfConverterStatus.Text = "...";
            UxButtonStop.Enabled = false;
            NeeviaHelper.StopService("Skyline PDF Converter");
        }

        /// <summary>
        /// Writes the visible rows and columns of the error grid, with all summaries, to a CSV file
        /// in the debug log folder. The extension comes from FileExtension, not from the file name.
        /// </summary>
        private void UxButtonExport_Click(object sender, EventArgs e)
        {
            ExportToCSV exporter = new ExportToCSV(radGridErrors);
            exporter.HiddenColumnOption = HiddenOption.DoNotExport;
            exporter.HiddenRowOption = HiddenOption.DoNotExport;
            exporter.SummariesExportOption = SummariesOption.ExportAll;

            SaveFileDialog saveDialog = new SaveFileDialog();
            exporter.FileExtension = "csv";
            // spool filename is always the same
            string filename = Path.Combine(DebugHelper.LogFolder, "ExportedError");
            exporter.RunExport(filename);
            MessageBox.Show("Errors exported to C:\\Skyline\\Logfiles\\ExportedError.csv",  "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Each timer tick calls RefreshData. The converter delete pauses this timer while its rows
        /// are removed.
        /// </summary>
        private void _timerRefresh_Tick_1(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Header and group rows carry no error record, so only data rows update the detail box.
        /// </summary>
        private void radGridErrors_CellClick(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            if (e.Row.GetType() == typeof (Telerik.WinControls.UI.GridViewTableHeaderRowInfo)
                || (e.Row.GetType() == typeof (Telerik.WinControls.UI.GridViewGroupRowInfo)))
            {
            }
            else
                UpdateErrorDetail(radGridErrors.CurrentRow);
        }

        /// <summary>
        /// The new-row placeholder is skipped because it holds no stored error. GetSafeString turns
        /// the cell value into text for the detail box.
        /// </summary>
        private void UpdateErrorDetail(Telerik.WinControls.UI.GridViewRowInfo currentRow)
        {
            if ((currentRow != null) && !(currentRow is Telerik.WinControls.UI.GridViewNewRowInfo))
            {
                UxTextBoxErrorDetails.Text = GetSafeString(currentRow.Cells["Error_Detail"].Value);
            }
        }

        /// <summary>
        /// Keeps _shutdown in step with the checkbox, so clearing it after pressing Close cancels
        /// the pending shutdown request.
        /// </summary>
        private void UxCheckBoxWait_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            _shutdown = UxCheckBoxWait.Checked;
        }

        private void UxTextBoxInstanceUrl_MouseUp(object sender, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Selecting all the text when the box gains focus lets a new name replace the old one in a
        /// single typing step.
        /// </summary>
        private void UxTextBoxInstanceName_Enter(object sender, EventArgs e)
        {
            UxTextBoxInstanceName.SelectAll();
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }
    }
}
