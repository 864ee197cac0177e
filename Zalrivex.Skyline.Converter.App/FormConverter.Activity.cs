/*
 * Resets the error and conversion totals together with the text boxes that show them, switches
 * debug mode on or off and saves that choice under the "DebugMode" key through ConfigHelper, and
 * disposes the form's components.
 */
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using Zalrivex.Skyline.Converter.Common;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using System.Web.Services.Discovery;
using Ghostscript.NET.Rasterizer;

namespace Zalrivex.Skyline.Converter.App
{
    public partial class FormConverter : Form
    {
        private void UxButtonResetErrors_Click(object sender, EventArgs e)
        {
            // Both totals and both text boxes are cleared together, so the shown counts match the
            // fields after a reset.
            _totalErrors = 0;
            _totalConversions = 0;
            UxTextBoxErrorCount.Text = "0";
            UxTextBoxConversions.Text = "0";
            DebugLog("Counters reset");
        }

        /// <summary>
        /// When turning on, _debugMode is set before logging; when turning off, it is cleared after
        /// logging, so both messages are written while the flag is still true.
        /// </summary>
        private void UxCheckBoxDebug_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (UxCheckBoxDebug.CheckState == CheckState.Checked)
            {
                UxCheckBoxDebug.Text = "Debug Mode ON";
                _debugMode = true;
                ConfigHelper.Save("DebugMode", "true");
                DebugLog("Debug Mode turned on");
            }
            else
            {
                UxCheckBoxDebug.Text = "Debug Mode OFF";
                ConfigHelper.Save("DebugMode", "false");
                DebugLog("Debug Mode turned off");
                _debugMode = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when disposing is true and the container
            // exists.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
