/*
 * Runs one conversion job per timer pass: TimerTick fetches a job for _PdfConverterId, records a
 * start time, resolves _skylineInstance and hands over to HandleConversion. HandleConversion moves
 * the uploaded file from the instance upload folder into the local conversion folder (_node.Path),
 * then dispatches by extension to a ZIP copy, PDF thumbnailing or document-to-PDF conversion.
 * Progress and outcome reach the website through the _proxy web service created in
 * HandleConversion, and the database through DatabaseHelper with the shared dbContext. Later
 * methods read the shared fields _job, _skylineInstance, _proxy and _node, so TimerTick and
 * HandleConversion must set them first. Failures reset the converter, and SetToError and
 * TakeOffline move the node to an error or offline state.
 */
using Zalrivex.Skyline.Converter.App.WebService;
using Zalrivex.Skyline.Converter.Common;
using Zalrivex.Skyline.Converter.SendGrid;
using Neevia;
using Ghostscript.NET.Rasterizer;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Zalrivex.Skyline.Converter;
using static Zalrivex.Skyline.Converter.Common.Common;
using Ghostscript.NET;

namespace Zalrivex.Skyline.Converter.App
{
    public partial class FormConverter : Form
    {
        /// <summary>
        /// Marks this converter as Error, then polls ConverterSetToReady once a second for the
        /// scheduler's response, taking the node offline if none comes. All jobs allocated to
        /// _PdfConverterId are deleted after the wait, whichever way it ended.
        /// </summary>
        private void SetToError()
        {
            DebugLog("Setting the converter status to Error, not busy, online and clearing Start Time");

            // Records whether the wait below gave up, so the closing log reports which outcome
            // happened.
            bool offline = false;

            // A failed status update is only logged, and the method carries on to the wait.
            if (DatabaseHelper.SetConverterToError(_PdfConverterId, dbContext))
                DebugLog("PDF Converter set to status Error");
            else
                ErrorLog("!!! Unable to set the PDF Converter status to Error", "SetToError");

            // 30 December 2019 - Check of the status has changed to Ready
            // If not then the Scheduler has not reacted and the Converter should go offline!
            int count = 0;
            // Each failed poll increments count and sleeps 1000 ms before the limit test, so the
            // node gives up on the sixtieth failed poll (count 60 > 59), about 60 seconds in. A
            // poll that returns true at any point ends the loop without going offline.
            while (!DatabaseHelper.ConverterSetToReady(_PdfConverterId, dbContext))
            {
                count++;
                DebugLog(count + " Waiting for the PDF Scheduler to set the status to Ready");
                Thread.Sleep(1000);
                if (count > 59)
                {
                    ErrorLog("The PDF Scheduler has not responded within 60 seconds", "SetToError");
                    // This alert goes out only when _emailErrors is set; TakeOffline below then
                    // sends its own notice through SendEmailNow.
                    if (_emailErrors) 
                        SendEmail("Critical error on the Skyline website " + _skylineInstance.SkylineUrl, "The PDF Scheduler Service has not reset the status of the PDF Converter on '" + _pcName + "' after 60 seconds. The PDF Scheduler service may have stopped. The Upload function will no longer work on the Skyline website " + _skylineInstance.SkylineUrl + " until this problem is cleared");
                    // TakeOffline can end the process with Environment.Exit, in which case nothing
                    // after this call runs.
                    TakeOffline();
                    offline = true;
                    break;
                }
            }

            DebugLog("SetToError - Deleting all the jobs allocalted to this PDF Converter");
            // Jobs are deleted whether or not the scheduler responded, and a failure here is
            // logged without changing the offline outcome.
            bool success = DatabaseHelper.DeleteAllJobs(dbContext, _PdfConverterId);

            if (success)
                DebugLog("All jobs deleted OK");
            else
                ErrorLog("Error deleting all jobs allocated to this PDF Converter ID: " + _PdfConverterId, "SetToError");

            if (!offline)
            {
                DebugLog("PDF Converter status set to Ready and Online");
                DebugLog("*");
                DebugLog("");
            }
            else
                ErrorLog("!!! The PDF Converter has been taken offline", "SetToError");
        }

        /// <summary>
        /// Marks the node offline in the database, removes the current job, flags its document as
        /// errored on the website, clears the conversion folder and sends a notice. The process
        /// exits at once if there is no connection string or the offline update fails, and the
        /// remaining steps are skipped.
        /// </summary>
        private void TakeOffline()
        {
            DebugLog("Taking the PDF Converter offline");

            // Without a connection string no database update is possible, so the process ends here
            // with exit code 0.
            if (_connectionString == null)
                Environment.Exit(0);

            if (DatabaseHelper.SetConverterOffline(dbContext, _PdfConverterId))
                DebugLog("PDF Converter set offline");
            else
            {
                ErrorLog("!! Unable to set the PDF Converter offline. Shutting down", "TakeOffine");
                Environment.Exit(0);
            }

            DebugLog("Setting the document status to Error");

            // JobId keys the job-table delete while Guid identifies the document for the status
            // change. A null job or one whose Guid is empty is left alone.
            if (_job != null)
            {
                if (_job.Guid != Guid.Empty)
                {
                    DebugLog("Trying to remove my job ID " + _job.Guid);
                    if (!DatabaseHelper.DeleteJob(dbContext, _job.JobId))
                        ErrorLog("Unable to delete the job: " + _job.Guid, "TakeOffine");
                    else
                    {
                        DebugLog("Job Deleted OK. Setting the document status to Error");
                        // The error status goes through the _proxy created by HandleConversion,
                        // and is sent only when the delete succeeded.
                        _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                    }
                }
            }

            DebugLog("Clearing the PDF Convertion folders");
            // Folder clearing failures, exceptions included, are only logged, so the notice below
            // is still sent.
            try
            {
                if (ClearConversionFolder())
                    DebugLog("Conversion Folder cleared OK");
                else
                    ErrorLog("Unable to clear the Conversion Folder", "TakeOffine");
            }
            catch (Exception err)
            {
                ErrorLog("Unexpected Error Clearing the PDF Convertion folders: " + err.Message, "TakeOffine");
            }

            DebugLog("!! Skyline PDF converter has been taken offline at " + DateTime.Now + "  on PC '" + _pcName + "'");
            // SendEmailNow returns without sending unless _emailErrors is set and _emailTo is not
            // null.
            SendEmailNow("Skyline PDF converter has been taken offline at " + DateTime.Now + "  on PC '" + _pcName + "'");
        }

        /// <summary>
        /// Sends one message per address in _emailTo, with the company name in the subject and the
        /// current time. Nothing is sent when error emails are off or the list is null, and an
        /// empty list also sends nothing.
        /// </summary>
        private void SendEmailNow(string message)
        {
            if (!_emailErrors)
                return;

            if (_emailTo == null)
                return;

            foreach (var email in _emailTo)
                SendGridEmailHelper.SendEmail(email, "Skyline PDF Converter at: " + _companyName, message, DateTime.Now);
        }

        /// <summary>
        /// Ensures _node.Path exists, creating it when missing, then deletes the files directly
        /// inside it. Subfolders such as Preview and their files are kept because GetFiles is not
        /// recursive. Returns false on a null path, on a create that did not take effect, or at the
        /// first file that cannot be deleted, and any later files stay in place.
        /// </summary>
        private bool ClearConversionFolder()
        {
            // The access is wrapped so that a null _node, which throws here, is reported as false
            // instead of escaping.
            try
            {
                if (_node.Path == null)
                {
                    DebugLog("_node.Path == null");
                    return false;
                }
            }
            catch (Exception err)
            {
                DebugLog("!! _node.Path is not set. Error message: " + err.Message);
                return false;
            }

            try
            {
                if (!Directory.Exists(_node.Path))
                {
                    DebugLog("Directory not found: " + _node.Path);
                    DebugLog("Trying to create the directory " + _node.Path);
                    Directory.CreateDirectory(_node.Path);
                    // Existence is checked again after CreateDirectory so that a create that did
                    // not take effect is reported as a failure.
                    if (!Directory.Exists(_node.Path))
                    {
                        ErrorLog("Error trying to create directory: " + _node.Path, "ClearConversionFolder");
                        return false;
                    }
                }

                DirectoryInfo folderInfo = new DirectoryInfo(_node.Path);

                // GetFiles is read twice, the first time only to decide whether to log; files
                // added between the two reads are still deleted by the loop.
                if (folderInfo.GetFiles().Any())
                    DebugLog("Attempting to delete documents in " + _node.Path);

                foreach (FileInfo item in folderInfo.GetFiles())
                {
                    try
                    {
                        DebugLog("Deleting file: " + item.FullName);
                        File.Delete(item.FullName);
                    }
                    catch (Exception err)
                    {
                        // GetFileLineNumber returns 0 when no debug symbols are available, so the
                        // logged line can be 0.
                        var line = new StackTrace(err, true).GetFrame(0).GetFileLineNumber();
                        ErrorLog("Unexpected Error at line " + line + " deleting " + item.FullName + " from " + _node.Path + ": " + err.Message, "ClearConversionFolder");
                        return false;
                    }
                }

                return true;

            }
            catch (Exception err)
            {
                var line = new StackTrace(err, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + line + ": " + err.Message, "ClearConversionFolder");
            }

            return false;
        }

        /// <summary>
        /// Deletes the top-level files of folderPath and returns true, also when there were none,
        /// or returns false at the first delete failure. Unlike ClearConversionFolder it does not
        /// create the folder, so the exception GetFiles throws for a missing folder reaches the
        /// caller.
        /// </summary>
        private bool ClearFolder(string folderPath)
        {
            DebugLog("Looking for documents in the folder " + folderPath);

            // Only drives the "No files found" log line.
            bool found = false;

            DirectoryInfo folderInfo = new DirectoryInfo(folderPath);

            if (folderInfo.GetFiles().Any())
                DebugLog("Attempting to delete documents");

            foreach (FileInfo item in folderInfo.GetFiles())
            {
                found = true;

                try
                {
                    DebugLog("Deleting file: " + item.FullName);
                    File.Delete(item.FullName);
                }
                catch (Exception err)
                {
                    var line = new StackTrace(err, true).GetFrame(0).GetFileLineNumber();
                    ErrorLog("Unexpected Error at line " + line + " deleting " + item.FullName + " :" + err.Message, "ClearFolder");
                    return false;
                }
            }

            if (!found)
                DebugLog("No files found in the folder " + folderPath);

            return true;
        }

        /// <summary>
        /// Each tick handles at most one job, and TimerTick returns only after the whole
        /// conversion, including its waits, has finished.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            // The timer stays stopped for the whole pass, including every wait and sleep in the
            // conversion, so the next tick cannot start a second job. It is restarted below even
            // after an exception, but not when the program exits because the service is running.
            _timer.Stop();

            // Advanced before each risky step so the catch can report how far the pass got: for
            // example stage 1 means GetJob threw and stage 6 means HandleConversion threw.
            int stage = 0;
        
            if (_pdfConverterServiceRunning)
            {
                DebugLog("Skyline PDF Converter service is running. Please stop the service manually...");
                // MessageBox.Show blocks until the dialog is closed, so the application exits only
                // after the user dismisses it.
                MessageBox.Show("Skyline PDF Converter service is running. Please stop the service manually...", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Application.Exit();
                return;
            }

            try
            {
                stage = 1;
                // _job stays set after the pass, so TakeOffline and later status calls read this
                // job. A null job, or one with an empty JobId, makes the pass do nothing.
                _job = DatabaseHelper.GetJob(dbContext, _PdfConverterId);
                stage = 2;

                if (_job != null)
                {
                    if (_job.JobId != Guid.Empty)
                    {
                        DebugLog("Found JobID " + _job.JobId);

                        // The start time is set and then read back only so it can be logged; a
                        // failure at either step is logged and the conversion still goes ahead.
                        if (DatabaseHelper.SetConverterStartTime(dbContext, _PdfConverterId))
                        {
                            var time = DatabaseHelper.GetConverterStartTime(dbContext, _PdfConverterId);
                            if (time != null)
                                DebugLog("PDF Converter Start Time set to " + time);
                            else
                                ErrorLog("PDF Converter Start Time not set", "TimerTick");
                        }
                        else
                        {
                            DebugLog("! Unable to set PDF Converter " + _PdfConverterId + " Start Time");
                        }

                        stage = 3;
                        // Must be resolved before HandleConversion, which reads the instance URL
                        // and its upload, documents and errors folders.
                        _skylineInstance = DatabaseHelper.GetSkylineInstanceFromJob(dbContext, _job);

                        stage = 4;

                        // Leftover files from an earlier pass are removed first; if that fails the
                        // conversion still proceeds.
                        if (!ClearConversionFolder())
                            ErrorLog("Unable to clear the local PDF Converter folder", "TimerTick");

                        stage = 5;
                        // Marks when this job began converting.
                        _startTime = DateTime.Now;
                        DebugLog("Calling the PDF Conversion");
                        stage = 6;

                        HandleConversion();
                    }
                }


            }
            catch (Exception err)
            {
                ErrorLog("Unexpected Error at stage " + stage + ": " + err.Message, "TimerTick");
            }
            _timer.Start();
        }

        /// <summary>
        /// Validates the instance URL, checks the job is still assigned here and is not a repeat,
        /// waits for the uploaded file and moves it into _node.Path. It then creates the document
        /// folder and dispatches on the extension. Early failures after the proxy exists report
        /// "error", delete the job, reset the converter and call SetToComplete. The normal path
        /// reports "complete" with size and page count, or "error", then clears the folder and
        /// records the document as the last one handled.
        /// </summary>
        private void HandleConversion()
        {
            DebugLog("HandleConversion - Getting the WebServices URL");
            string URL = _skylineInstance.SkylineUrl;

            // A URL without a scheme ends the job with SetToComplete only, before _proxy is set
            // up: no error status is sent and the job is not deleted. The message box then holds
            // the pass until dismissed.
            if (!URL.StartsWith("http://") && !URL.StartsWith("https://"))
            {
                ErrorLog("Skyline URL does not start with http:// or https://", "HandleConversion");
                SetToComplete();
                MessageBox.Show("Skyline URL does not start with http:// or https://", "Invalid URL", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The web service endpoint is the Skyline URL with the ASMX path appended.
            URL = URL + "/External/External.asmx";
            DebugLog("HandleConversion - WebServices URL is " + URL);
            _proxy = new WebService.External();
            _proxy.Url = URL;

            int count = 0;

            try
            {
                // The assignment is read again from the database to confirm the job still belongs
                // to this node since GetJob. A mismatch releases the node with SetToReady and
                // leaves the document's status untouched.
                Guid assignedConverterId = DatabaseHelper.GetAssignedPdfConverter(dbContext, _job.Guid);

                if (assignedConverterId != _PdfConverterId)
                {
                    ErrorLog("The job ID: " + _job.Guid + " is no longer assigned to this PDF converter. Ignoring it", "HandleConversion");
                    SetToReady();
                    return;
                }

                // _lastDocumentId holds the Guid of the previous job handled, whether it succeeded
                // or failed, so the same document handed over twice in a row is skipped.
                if (_lastDocumentId != Guid.Empty && _job.Guid == _lastDocumentId)
                {
                    DebugLog("The document ID " + _lastDocumentId + " has already been converted.");
                    SetToReady();
                    return;
                }

                string filename = _job.Filename;
                string uploadFolder = _skylineInstance.UploadFolder;

                string sourcePath = Path.Combine(uploadFolder, filename);

                DebugLog("HandleConversion - Looking for file: '" + sourcePath + "'");

                //  Wait until the uploaded file is in place and no longer locked
                while (!IsFileReady(sourcePath, count))
                {
                    // count is incremented and 1000 ms slept before the limit test, so the wait
                    // gives up on the eleventh failed check, about 11 seconds in. IsFileReady also
                    // fails for an empty or locked file, not only a missing one.
                    count++;
                    Thread.Sleep(1000);

                    if (count > 10)
                    {
                        ErrorLog("Uploaded file was still not found after 10 seconds: " + sourcePath, "HandleConversion");

                        ErrorLog("Setting the document status to Error", "HandleConversion");
                        _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                        DeleteJobAndResetConverter();
                        SetToComplete();
                        return;
                    }
                }

                DebugLog("HandleConversion - Found source file after " + count + " seconds : '" + sourcePath + "'");

                string destPath = Path.Combine(_node.Path, _job.Filename);

                DebugLog("HandleConversion - Moving file '" + sourcePath + "' to '" + destPath + "'");

                // File.Move takes the upload out of the upload folder, and it throws if destPath
                // already exists; the catch below turns that into the error path.
                File.Move(sourcePath, destPath);

                count = 0;
                // The destination check allows up to 31 failed polls one second apart, about 31
                // seconds, before reporting an error.
                while (!File.Exists(destPath))
                {
                    count++;
                    Thread.Sleep(1000);
                    if (count > 30)
                    {
                        ErrorLog("Unable to find destination file: " + destPath, "HandleConversion");
                        ErrorLog("Setting the document status to Error", "HandleConversion");
                        _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                        DeleteJobAndResetConverter();
                        SetToComplete();
                        return;
                    }
                }

                DebugLog("HandleConversion - Found destination file after " + count + " seconds : '" + destPath + "'");
            }
            catch (Exception err)
            {

                // Any exception during the assignment lookup, the waits or the move takes the same
                // error path as a timeout.
                var line = new StackTrace(err, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + line + ": " + err.Message, "HandleConversion");
                ErrorLog("Setting the document status to Error", "HandleConversion");
                _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                DeleteJobAndResetConverter();
                SetToComplete();
                return;
            }

            bool result = false;

            // Built only for the log messages; CreateDocumentFolder computes the same path itself.
            string docFolder = Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString());

            DebugLog("HandleConversion - Creating document folder: " + docFolder);

            if (!CreateDocumentFolder())
            {
                ErrorLog("Unable to create document folder: " + docFolder, "HandleConversion");
                ErrorLog("Setting the document status to Error", "HandleConversion");
                _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                DeleteJobAndResetConverter();
                SetToComplete();
                return;
            }

            DebugLog("HandleConversion - File extention: " + _job.FileExtn);

            // ToLower makes the match case-insensitive, so ".PDF" takes the PDF route. A null
            // FileExtn throws here, outside any try, and the exception reaches TimerTick's catch.
            switch (_job.FileExtn.ToLower())
            {
                case ".zip":
                    result = HandleZip();
                    break;

                case ".pdf":
                    DebugLog("HandleConversion - PDF Converter set to create thumbnail of first page only");
                    result = HandlePdf();
                    break;

                default:
                    result = ConvertDocumentToPdf();
                    break;
            }

            if (result)
            {
                // Size and page count are read from <Guid>.pdf or <Guid>.zip in _node.Path, which
                // are still present because the folder is cleared only afterwards.
                _proxy.DocumentStatusChange(_job.Guid, GetFileSize(), GetPageCount(), _job.FileExtn, "complete");
                DebugLog("HandleConversion - PDF Convertion completed OK");
                _totalConversions++;
            }
            else
            {
                _totalErrors++;
                _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                DebugLog("Error converting document " + _job.Filename + " to PDF on PC " + _pcName + " at URL " + _skylineInstance.SkylineUrl);
                // Only a failed conversion resets the converter here: Office programs are killed,
                // the conversion service restarted and the folder cleared. The job row is not
                // deleted on this path.
                ResetConverter();
            }

            DebugLog("HandleConversion - Clearing the PDF Conversion folder");
            // Run after both outcomes, so the folder is cleared a second time on the failure path
            // after ResetConverter.
            if (ClearConversionFolder())
                DebugLog("HandleConversion - PDF Conversion folder cleared OK");
            else
                ErrorLog("Unable to clear the PDF Conversion folder", "HandleConversion");

            // Recorded after failure as well as success, so the repeat check above also skips an
            // immediate resend of a failed document.
            _lastDocumentId = _job.Guid;
            SetToComplete();
        }

        /// <summary>
        /// Kills Office programs, restarts the conversion service through RestartNeeviaService and
        /// clears the conversion folder. Each failure is logged and the next step still runs; the
        /// clearing result is ignored.
        /// </summary>
        private void ResetConverter()
        {
            DebugLog("ResetConverter - Killing Office instances");
            string msg;
            if (!KillOfficeProgramsNow(out msg))
                ErrorLog("!!! Error trying to shut down Office program in function ResetConverter: " + msg, "ResetConverter");

            DebugLog("ResetConverter - Stopping service DCStart, clearing the Neevia folders and restarting DCStart");

            string result = string.Empty;

            if (!RestartNeeviaService("HandleConversion", out result))
                ErrorLog("!!! Error resetting the Neevia Service: " + result, "ResetConverter");

            DebugLog("ResetConverter - Clearing Convertsion folder");

            ClearConversionFolder();
        }

        /// <summary>
        /// Deletes the current job by JobId, then performs the same three steps as ResetConverter.
        /// The delete result is not checked.
        /// </summary>
        private void DeleteJobAndResetConverter()
        {
            DatabaseHelper.DeleteJob(dbContext, _job.JobId);

            DebugLog("ResetConverter - Killing Office instances");
            string msg;
            if (!KillOfficeProgramsNow(out msg))
                ErrorLog("!!! Error trying to shut down Office program in function ResetConverter: " + msg, "ResetConverter");

            DebugLog("ResetConverter - Stopping service DCStart, clearing the Neevia folders and restarting DCStart");

            string result = string.Empty;

            if (!RestartNeeviaService("HandleConversion", out result))
                ErrorLog("!!! Error resetting the Neevia Service: " + result, "ResetConverter");

            DebugLog("ResetConverter - Clearing Convertsion folder");

            ClearConversionFolder();
        }


        /// <summary>
        /// Gets the file size of the PDF or ZIP file created by the conversion process.
        /// </summary>
        /// <returns>The PDF or ZIP file size</returns>
        public int GetFileSize()
        {
            // <Guid>.zip is checked after <Guid>.pdf, so when both exist the ZIP size is returned.
            // Convert.ToInt32 throws OverflowException for a file of 2 GB or more, which the catch
            // turns into 0, the same value as a missing file.
            try
            {
                FileInfo fileInfo = null;

                if (File.Exists(Path.Combine(_node.Path, _job.Guid + ".pdf")))
                {
                    fileInfo = new FileInfo(Path.Combine(_node.Path, _job.Guid + ".pdf"));
                }

                if (File.Exists(Path.Combine(_node.Path, _job.Guid + ".zip")))
                {
                    fileInfo = new FileInfo(Path.Combine(_node.Path, _job.Guid + ".zip"));
                }

                if (fileInfo != null)
                    return Convert.ToInt32(fileInfo.Length);

                DebugLog("! GetFileSize: Unable to get the file size of " + Path.Combine(_node.Path, _job.Guid.ToString()));

                return 0;
            }
            catch (Exception err)
            {
                var line = new StackTrace(err, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + line + ": " + err.Message, "GetFileSize");
                return 0;
            }
        }

        /// <summary>
        /// Returns true only when the file exists, can be opened with FileShare.None and is
        /// non-empty, so a zero-byte file keeps the caller waiting. count is used only in log
        /// messages, and Trim removes surrounding spaces from the path before any check.
        /// </summary>
        public bool IsFileReady(string sFilename, int count)
        {
            // If the file can be opened for exclusive access it means that the file
            // is no longer locked by another process.

            string filename = sFilename.Trim();

            if (!File.Exists(filename)) 
            {
                DebugLog(count + " Waiting for file: " + filename);
                return false;
            }

            DebugLog(count + " Checking if the file is locked: " + filename);

            try
            {
                using (FileStream inputStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    if (inputStream.Length > 0)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception)
            {
                DebugLog(count + " Error checking file: " + filename);
                return false;
            }
        }

        /// <summary>
        /// Handles an uploaded PDF: reports "thumbnails" with the size and page count, sets the
        /// node status, builds thumbnails and previews, then copies the results with
        /// CopyFilesToServer. Each stage returns false on failure, and a failed thumbnail step
        /// skips the copy.
        /// </summary>
        private bool HandlePdf()
        {
            int stage = 0;

            // Both read <Guid>.pdf in _node.Path, so a missing file reports size 0 and page count
            // 0.
            int fileSize = GetFileSize();
            int pageCount = GetPageCount();

            stage = 1;
            try
            {
                _proxy.DocumentStatusChange(_job.Guid, fileSize, pageCount, _job.FileExtn, "thumbnails");
            }
            catch (Exception err)
            {
                ErrorLog("Unexpected Error in section " + stage + ": " + err.Message, "HandlePdf");
                return false;
            }

            stage = 2;
            try
            {
                _node.StatusId = DatabaseHelper.GetStatusId("Creating Thumbnails", dbContext);
                DatabaseHelper.UpdatePdfConverterStatus(dbContext, _node);
            }
            catch (Exception err)
            {
                ErrorLog("Unexpected Error in section " + stage + ": " + err.Message, "HandlePdf");
                return false;
            }

            stage = 3;
            try
            {
                if (!CreateThumbnailAndPreviews())
                {
                    return false;
                }

                stage = 4;
                return CopyFilesToServer();
            }
             catch (Exception err)
            {
                ErrorLog("Unexpected Error in section " + stage + ": " + err.Message, "HandlePdf");
            }

             return false;
        }

        /// <summary>
        /// Ensures a folder named by the job Guid exists under the instance documents folder. An
        /// existing folder counts as success, so the repeated calls from HandleConversion and
        /// HandleZip both succeed.
        /// </summary>
        private bool CreateDocumentFolder()
        {

            if (!Directory.Exists(Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString())))
            {
                try
                {
                    Directory.CreateDirectory(Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString()));
                }
                catch (Exception err)
                {
                    var line = new StackTrace(err, true).GetFrame(0).GetFileLineNumber();
                    ErrorLog("Unexpected Error at line " + line + ": " + err.Message, "CreateDocumentFolder");
                    return false;
                }
            }

            return true;
            
        }

        /// <summary>
        /// Passes the uploaded ZIP on unchanged: after making sure the document folder exists it
        /// returns the result of CopyFilesToServer, and any exception becomes false.
        /// </summary>
        private bool HandleZip()
        {
            try
            {
                if (!CreateDocumentFolder())
                {
                    DebugLog("!! Error in HandleZip. Unable to create document folder");
                    return false;
                }

                // Copy the converted ZIP file we found in the Conversion folder over to network and save it as the GUID
                return CopyFilesToServer();
            }
            catch (Exception err)
            {
                var line = new StackTrace(err, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + line + ": " + err.Message, "HandleZip");
                return false;
            }
        }

        /// <summary>
        /// Returns the result of CreateThumbnailAndPreviews directly, with no steps of its own.
        /// </summary>
        private bool CreateSinglePagePdf()
        {
            return CreateThumbnailAndPreviews();
        }

        /// <summary>
        /// This procedure uses the Neevia Docprinter COM component to convert the non-PDF document to PDF
        /// </summary>
        /// <returns>TRUE if it is able to convert the document</returns>
        public bool CreatePdf()
        {
            // Numbers the steps below so the catch can log where a failure happened, for example 5
            // when submitFileEx throws.
            int stage = 0;

            try
            {
                stage = 1;
                DebugLog("Setting up Neevia Converter");
                var Converter = new docConverter();
                // Converts the minute setting to seconds, for example 5 gives 300; the same number
                // bounds the one-second polling loop below.
                int neeviaTimeout = _neeviaTimeout * 60;
                DebugLog("Neevia Timeout in seconds: " + neeviaTimeout);
                Converter.setParserParameter("PSPDF", "ParserTimeout", neeviaTimeout.ToString());

                stage = 2;
                //  Create the document folder now
                if (!Directory.Exists(Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString())))
                {
                    string docFolder = Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString());
                    DebugLog("! Creating document folder: " + docFolder);
                    Directory.CreateDirectory(docFolder);
                }

                stage = 3;
                Converter.setParameter("DocumentOutputFormat", "PDF");

                stage = 4;
                string filePath = Path.Combine(_node.Path, _job.Filename);

                DebugLog("Submitting document to Neevia PDF Converter: " + filePath);

                Stopwatch stopwatch = Stopwatch.StartNew();

                stage = 5;
                // A nonzero return is treated as failure, and no polling is done.
                int result = Converter.submitFileEx(filePath, _node.Path, _skylineInstance.ErrorsFolder, _node.Path);

                stage = 6;
                if (result != 0)
                {
                    ErrorLog("PDF Converter could not be initialised", "CreatePdf");
                    Converter = null;
                    return false;
                }

                stage = 7;
                // Seeded as in progress so the loop runs at least once.
                result = (int)DocumentStatus.DS_INPROGRESS;
                int count = 0;

                DebugLog("Waiting for the PDF Conversion to complete: " + filePath);

                while (result == (int)DocumentStatus.DS_INPROGRESS)
                {
                    result = Converter.checkStatusEx(filePath, _node.Path, _skylineInstance.ErrorsFolder);

                    // Lets queued window messages be processed while the loop waits, so the form
                    // keeps responding.
                    System.Windows.Forms.Application.DoEvents();

                    if (result == (int)DocumentStatus.DS_INPROGRESS)
                    {
                        Converter.doSleep(1000);
                        count++;

                        // Every 60 in-progress polls, for example at counts 60 and 120, the
                        // website is sent "waiting:60" and "waiting:120" so the document shows it
                        // is still in progress.
                        int mod = count % 60;

                        if (mod == 0)
                        {
                            DebugLog("Still waiting after " + count + " seconds");
                            _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "waiting:" + count);
                        }
                    }

                    //  Wait up to the Neevia Timeout to allow for very large Excel docs
                    if (count > neeviaTimeout)
                    {
                        // count rises only on in-progress polls, so with a 300-second limit the
                        // timeout fires on poll 301 and forces DS_ERROR, which ends the loop.
                        ErrorLog("PDF Conversion timed out", "CreatePdf");
                        result = (int)DocumentStatus.DS_ERROR;
                        Converter = null;
                    }
                }

                stage = 8;
                if (result == (int)DocumentStatus.DS_ERROR)
                {
                    Converter = null;
                    return false;
                }

                stage = 9;
                // Any status other than complete or error after the loop ends is also a failure.
                if (result == (int)DocumentStatus.DS_COMPLETE)
                {
                    stopwatch.Stop();
                    long milliseconds = stopwatch.ElapsedMilliseconds;
                    var ts = TimeSpan.FromMilliseconds(milliseconds);
                    DebugLog("Time taken for PDF conversion: " + ts.ToString(@"hh\:mm\:ss\:fff"));

                    // Delete the source file otherwise Neevia will convert it again the next time it runs.
                    try
                    {
                        // A failed delete is only logged; the conversion still counts as
                        // successful.
                        File.Delete(Path.Combine(_node.Path, _job.Filename));
                    }
                    catch (Exception err)
                    {
                        var line = new StackTrace(err, true).GetFrame(0).GetFileLineNumber();
                        ErrorLog("Unexpected error at line " + line + ": " + err.Message, "CreatePdf");
                    }
                }
                else
                {
                    Converter = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                ErrorLog("Unexpected Error in section " + stage + ": " + err.Message, "CreatePdf");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Counts the pages of &lt;Guid&gt;.pdf in _node.Path: 0 when the file is missing, -1 when
        /// counting throws, otherwise the value from GetPdfPageCount.
        /// </summary>
        public int GetPageCount()
        {
            string sourcePath = Path.Combine(_node.Path, _job.Guid + ".pdf");

            if (!File.Exists(sourcePath))
                return 0;

            int pageCount = -1;

            try
            {
                pageCount = Zalrivex.Skyline.Converter.Common.Common.GetPdfPageCount(sourcePath);
            }
            catch (Exception err)
            {
                var line = new StackTrace(err, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + line + ": " + err.Message, "GetPageCount");
            }

            return pageCount;
        }

        /// <summary>
        /// Validates the job, reports "thumbnails", waits for &lt;Guid&gt;.pdf, then renders a
        /// cover image and per-page previews and resizes them. It then waits for 00001.jpg and,
        /// when the instance uses colour analysis, returns the result of AnalyseInkCoverage. A
        /// false return from rendering or resizing stops the method. An exception in the render,
        /// preview or resize step is only logged, and the 00001.jpg wait decides the outcome.
        /// </summary>
        public bool CreateThumbnailAndPreviews()
        {
            int stage = 0;

            try
            {
                stage = 1;

                // Each check below returns false before any status change is sent.
                if (_job == null)
                {
                    ErrorLog("Unable to extract the first page from the PDF: _job == null", "CreateThumbnailAndPreviews");
                    return false;
                }

                if (_job.Guid == Guid.Empty)
                {
                    ErrorLog("Unable to extract the first page from the PDF: the job GUID is empty", "_job.FileExtn");
                    return false;
                }

                if (string.IsNullOrWhiteSpace(_job.FileExtn))
                {
                    ErrorLog("Unable to extract the first page from the PDF: the job filename is empty", "_job.FileExtn");
                    return false;
                }

                stage = 2;
                _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "thumbnails");

                stage = 3;
                Guid statusId = DatabaseHelper.GetStatusId("Creating Thumbnails", dbContext);
                _node.StatusId = statusId;
                DatabaseHelper.UpdatePdfConverterStatus(dbContext, _node);

                stage = 4;
                string pdfFilename = _job.Guid + ".pdf";
                string pdfPath = Path.Combine(_node.Path, pdfFilename);

                int count = 0;
                // Polls every 500 ms and gives up on the 101st failed check, about 50 seconds in.
                while (!File.Exists(pdfPath))
                {
                    Thread.Sleep(500);
                    count++;
                    if (count > 100)
                    {
                        ErrorLog("Unable to find file " + pdfPath + " in section " + stage, "CreateThumbnailAndPreviews");
                        return false;
                    }
                }

                stage = 5;

                try
                {
                    // Setting Normal clears attributes such as read-only on the PDF before the
                    // rendering steps use it.
                    File.SetAttributes(pdfPath, FileAttributes.Normal);
                }
                catch (Exception err)
                {
                    ErrorLog("Unexpected Error setting file attributes in section " + stage + ": " + err.Message, "CreateThumbnailAndPreviews");
                    return false;
                }

                // Create the thumbnail image
                stage = 6;
                try
                {
                    // Only page 1 is rendered here, into _node.Path. A false return ends the
                    // method, while an exception is logged and execution falls through to the
                    // preview step.
                    Zalrivex.Skyline.Converter.Common.Render render = new Zalrivex.Skyline.Converter.Common.Render();
                    //  Create the cover page image for the PDF so that the viewer can open immediately
                    if (!render.RenderPdfToImages(pdfPath, _node.Path, 1, 72))
                    {
                        ErrorLog("Error creating preview image for file " + pdfPath, "CreateThumbnailAndPreviews");
                        return false;
                    }

                }
                catch (Exception err)
                {
                    ErrorLog("Unexpected Error setting file attributes in section " + stage + ": " + err.Message, "CreateThumbnailAndPreviews");
                }

                stage = 7;
                try
                {
                    string previewFolder = Path.Combine(_node.Path, "Preview");

                    if (!Directory.Exists(previewFolder))
                        Directory.CreateDirectory(previewFolder);

                    // Delete all files in the folder first
                    var files = Directory.GetFiles(previewFolder);
                    // ClearConversionFolder leaves subfolders alone, so Preview can still hold an
                    // earlier document's images; they are deleted here before rendering.
                    foreach (var item in files)
                        File.Delete(item);

                    // Reads the same PDF again; a result of 0 or -1 is passed to RenderPreviews as
                    // it is.
                    var pageCount = GetPageCount();
                    Zalrivex.Skyline.Converter.Common.Render render = new Zalrivex.Skyline.Converter.Common.Render();
                    render.RenderPreviews(pdfPath, previewFolder, pageCount, 72);
                    render.RenameImages(previewFolder);
                }
                catch (Exception err)
                {
                    ErrorLog("Unexpected Error creating thumbnails in section " + stage + ": " + err.Message, "CreateThumbnailAndPreviews");
                }

                stage = 8;
                DebugLog("Resizing images");
                try
                {
                    // Only a false return stops the method; an exception from the resize is logged
                    // and the wait below still runs.
                    if (!ImageHelper.ResizeImages(System.Drawing.Imaging.ImageFormat.Jpeg, null, _node, 80, "jpg"))
                    {
                        ErrorLog("Error resizing preview image for file " + pdfPath + " in section " + stage, "CreateThumbnailAndPreviews");
                        return false;
                    }
                }
                catch (Exception err)
                {
                    ErrorLog("Unexpected Error setting file attributes in section " + stage + ": " + err.Message, "CreateThumbnailAndPreviews");
                }

                stage = 9;

                count = 0;

                // Waits for 00001.jpg in _node.Path, polling every 500 ms and giving up on the
                // 11th failed check, about 5.5 seconds in.
                var previewFilename = Path.Combine(_node.Path, "00001.jpg");

                DebugLog("Waiting for preview file " + previewFilename);

                while (!File.Exists(previewFilename))
                {
                    Thread.Sleep(500);
                    count++;
                    if (count > 10)
                    {
                        ErrorLog("Unable to find preview file " + previewFilename + " in section " + stage, "CreateThumbnailAndPreviews");
                        return false;
                    }
                }

                stage = 10;

                string url = _skylineInstance.SkylineUrl.Replace("http://", "");
                url = url.Replace("https://", "");
                bool usingColourAnalysis = _proxy.UsingColourAnalysis(url);

                DebugLog("usingColourAnalysis = " + usingColourAnalysis.ToString());
                if (!usingColourAnalysis)
                    return true;

                // The colour analysis status is reported to the website and the database before
                // the analysis runs. Its result becomes this method's result, with the page count
                // read again from the PDF.
                _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "colouranalysis");

                stage = 11;
                DebugLog("Change PDF Converter status to 'Creating Thumbnails'");
                Guid colourStatusId = DatabaseHelper.GetStatusId("Running Colour Analysis", dbContext);
                _node.StatusId = colourStatusId;
                DatabaseHelper.UpdatePdfConverterStatus(dbContext, _node);

                DebugLog("Calling AnalyseInkCoverage");
                return AnalyseInkCoverage(pdfPath, _job.Guid, GetPageCount());
            }
            catch (Exception err)
            {
                // Exceptions outside the inner try blocks, such as from the status calls or the
                // waits, end the method with false.
                ErrorLog("Unexpected Error in section " + stage + ": " + err.Message, "CreateThumbnailAndPreviews");
                return false;
            }
        }
    }
}
