/*
 * Extracts matches from Excel workbooks, PDFs, line-based text files and Word documents by
 * collecting text into batches and running the shared `regex` over each batch. While the command
 * is "Email", only rows, pages or lines containing "@" are kept. Each full batch is flushed: its
 * matches go into EmailsFetched, and UpdateList is awaited with the running match count. Every
 * reader checks the pause/cancel token and stopProcess on each unit it reads, and a run that
 * reaches the end normally reports "Completed." last. Word files are saved as a temporary text
 * file through Word interop and then read by the text-file reader. EmailsHolder and EmailsFetched
 * are shared fields, so each reader clears them before reuse.
 */
using LINQtoCSV;
using ObsaTra.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ObsaTra
{
    public partial class MainWindow
    {
        //Excel without installed MS-Office
        private async Task GetDataFromXlsWithoutExcel(string filePath, FileDetail fd, PauseOrCancelToken ct)
        {
            // The file is opened read-only. Disposing the stream and the reader releases the file
            // after all sheets are read.
            using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                // Auto-detect format, supports:
                //  - Binary Excel files (2.0-2003 format; *.xls)
                //  - OpenXml Excel files (2007 format; *.xlsx)
                using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
                {
                    var result = getSheets(reader);
                    // ctrFd is not reset between sheets, so the reported count is a running total
                    // for the whole workbook.
                    int ctrFd = 0;
                    int countSheets = result.Count;
                    int ctrSheet = 0;
                    string currentStatus = "Searching...";
                    // A stopped run never reports "Completed.", whichever sheet it stopped in.
                    foreach (System.Data.DataTable table in result)
                    {
                        if (stopProcess)
                        {
                            break;
                        }

                        ctrSheet++;
                        // Clearing the holder for each sheet keeps batches from spanning two
                        // sheets.
                        EmailsHolder.Clear();

                        string batchText = " ";
                        EmailsFetched.Clear();

                        foreach (System.Data.DataRow row in table.Rows)
                        {
                            //Check pause & cancel request
                            await ct.PauseIfRequested();
                            ct.CancelIfRequested();
                            if (stopProcess)
                            {
                                break;
                            }

                            // Cells are joined with " , " so that neighbouring cell values cannot
                            // run together into one match.
                            var rowFiltered = string.Join(" , ", row.ItemArray);

                            if (CurrentExtractCommand == "Email")
                            {
                                if (rowFiltered.Contains("@"))
                                {
                                    EmailsHolder.Add(rowFiltered);
                                }
                            }
                            else
                            {
                                EmailsHolder.Add(rowFiltered);
                            }

                            // Flushes once the holder has more than 2610 kept rows, on the 2611th.
                            // Only kept rows count, so in Email mode, rows without "@" do not move
                            // the batch forward.
                            if (EmailsHolder.Count > 2610)
                            {
                                batchText = string.Join(" , ", EmailsHolder);
                                //Get All Emails
                                var collection = regex.Matches(batchText).Cast<Match>()
                                    .Select(m => m.Value);
                                // The matches are taken from batchText, which is already built, so
                                // clearing the holder before AddRange loses nothing.
                                EmailsFetched.Clear();
                                EmailsHolder.Clear();
                                EmailsFetched.AddRange(collection);
                                ctrFd += EmailsFetched.Count;
                                batchText = " ";
                                await UpdateList(currentStatus, ctrFd.ToString(), fd, ct, EmailsFetched);
                            }
                        }

                        // batchText is always " " at this point (set at the start of the sheet or
                        // after a flush), so the final flush runs for every sheet, even one with
                        // no rows.
                        if (!string.IsNullOrEmpty(batchText))
                        {
                            // Only the last sheet's flush reports "Completed.", unless its rows were
                            // stopped part way, and every earlier one reports "Searching...".
                            if (ctrSheet == countSheets && !stopProcess)
                            {
                                currentStatus = "Completed.";
                            }

                            // An empty holder gives an empty string and no matches. The report
                            // still goes out so the status is updated.
                            batchText = string.Join(" , ", EmailsHolder);

                            //Get All Emails
                            var collection = regex.Matches(batchText).Cast<Match>()
                                .Select(m => m.Value);
                            EmailsFetched.Clear();
                            EmailsFetched.AddRange(collection);
                            ctrFd += EmailsFetched.Count;
                            await UpdateList(currentStatus, ctrFd.ToString(), fd, ct, EmailsFetched);
                        }
                    }
                }
            }
        }

        //PDF
        private async Task GetDataFromPDF(string filePath, FileDetail fd, PauseOrCancelToken ct)
        {
            UglyToad.PdfPig.ParsingOptions po = new UglyToad.PdfPig.ParsingOptions();
            // PdfPig tries each password in passcodes when it opens an encrypted PDF.
            po.Passwords = passcodes;

            using (var document = UglyToad.PdfPig.PdfDocument.Open(filePath, po))
            {
                // ctrBatchPage counts pages in the current batch, starting at 1. ctrPage counts
                // all pages so the last one can be recognised.
                string batchText = " ";
                int ctrFd = 0;
                int countPages = document.NumberOfPages;
                int ctrBatchPage = 1;
                int ctrPage = 0;
                string currentStatus = "Searching...";

                foreach (var page in document.GetPages())
                {
                    //Check pause & cancel request
                    await ct.PauseIfRequested();
                    ct.CancelIfRequested();
                    if (stopProcess)
                    {
                        break;
                    }


                    // ctrPage is incremented only after the stop check, so a stopped run never
                    // reaches countPages.
                    ctrPage++;

                    // page.Text runs a page's lines together, so the words are joined with spaces,
                    // and pages are separated as the other readers separate rows.
                    string pageText = string.Join(" ", page.GetWords().Select(w => w.Text));
                    if (CurrentExtractCommand == "Email")
                    {
                        if (pageText.Contains("@"))
                        {
                            batchText += " , " + pageText;
                        }
                    }
                    else
                    {
                        batchText += " , " + pageText;
                    }

                    // The comparison uses the value before the increment, so the first flush
                    // happens on the 1611th page of a batch. ctrBatchPage then resets to 1.
                    if (ctrBatchPage++ > 1610)
                    {
                        // When the batch flush falls on the last page, "Completed." is reported
                        // here and again by the final flush, which adds nothing because batchText
                        // is " ".
                        if (ctrPage == countPages)
                        {
                            currentStatus = "Completed.";
                        }

                        //Get All Emails
                        var collection = regex.Matches(batchText).Cast<Match>()
                            .Select(m => m.Value);

                        EmailsFetched.Clear();
                        EmailsFetched.AddRange(collection);
                        ctrFd += EmailsFetched.Count;
                        batchText = " ";
                        ctrBatchPage = 1;

                        await UpdateList(currentStatus, ctrFd.ToString(), fd, ct, EmailsFetched);
                    }
                }

                if (ctrPage == countPages)
                {
                    currentStatus = "Completed.";
                }

                //Get All Emails
                var collection2 = regex.Matches(batchText).Cast<Match>()
                    .Select(m => m.Value);

                EmailsFetched.Clear();
                EmailsFetched.AddRange(collection2);
                ctrFd += EmailsFetched.Count;

                await UpdateList(currentStatus, ctrFd.ToString(), fd, ct, EmailsFetched);
            }
        }

        private async Task GetDataFromAllFile(string filePath, FileDetail fd, PauseOrCancelToken ct)
        {

            // Lines are read lazily with File.ReadLines, so large files are not loaded whole.
            string batchText = " ";

            EmailsFetched.Clear();
            int ctrFd = 0;
            int ctrLine = 1;
            EmailsHolder.Clear();
            foreach (string line in File.ReadLines(filePath))
            {
                //Check pause & cancel request
                await ct.PauseIfRequested();
                ct.CancelIfRequested();
                if (stopProcess)
                {
                    break;
                }

                if (CurrentExtractCommand == "Email")
                {
                    if (line.Contains("@"))
                    {
                        EmailsHolder.Add(line);
                    }
                }
                else
                {
                    EmailsHolder.Add(line);
                }

                // Unlike the Excel reader, every line read counts toward the batch, kept or not.
                // The 9611th line triggers a flush and ctrLine resets to 1.
                if (ctrLine++ > 9610)
                {
                    batchText = string.Join(" , ", EmailsHolder);

                    //Get All Emails
                    var collection = regex.Matches(batchText).Cast<Match>()
                        .Select(m => m.Value);

                    EmailsFetched.Clear();
                    EmailsHolder.Clear();
                    ctrLine = 1;
                    EmailsFetched.AddRange(collection);
                    ctrFd += EmailsFetched.Count;
                    await UpdateList("Searching...", ctrFd.ToString(), fd, ct, EmailsFetched);
                }
            }

            batchText = string.Join(" , ", EmailsHolder);

            //Get All Emails
            var collection2 = regex.Matches(batchText).Cast<Match>()
                .Select(m => m.Value);

            EmailsFetched.Clear();
            EmailsHolder.Clear();

            // When stopped, the last partial batch is discarded and no "Completed." report is
            // sent, so the row keeps its last status.
            if (stopProcess)
            {
                return;
            }

            EmailsFetched.AddRange(collection2);
            ctrFd += EmailsFetched.Count;
            await UpdateList("Completed.", ctrFd.ToString(), fd, ct, EmailsFetched);
        }

        public async Task GetDataFromDocWithWord(string filepath, FileDetail fd, PauseOrCancelToken ct, bool openwithpasscode)
        {
            //logic for doc to text extration
            //save and convert doc file to txt file
            //then read from txt file

            string filenewpath = AutoSaveDirTxt + "\\dorvivan_email_temp_ms.txt";
            // Missing.Value fills the optional Close parameters with Word's defaults.
            object miss = System.Reflection.Missing.Value;
            string msg = "";
            Microsoft.Office.Interop.Word.Document doc = null;
            Microsoft.Office.Interop.Word.Application app = new Microsoft.Office.Interop.Word.Application();

            try
            {
                // Removing a leftover temp file keeps the File.Exists check after SaveAs tied to
                // this run's output. Deletion errors are ignored.
                if (File.Exists(filenewpath))
                {
                    File.Delete(filenewpath);
                }
            }
            catch { }

            if (openwithpasscode)
            {
                // Passcodes are tried in order until one opens the document. msg keeps the message
                // of the last failure, and an empty passcodes list leaves doc null.
                foreach (string p in passcodes)
                {
                    try
                    {
                        // The positional arguments are FileName, ConfirmConversions, ReadOnly,
                        // AddToRecentFiles and PasswordDocument, so each attempt opens read-only.
                        doc = app.Documents.Open(filepath, false, true, false, p);
                    }
                    catch (Exception ex)
                    {
                        msg = ex.Message;
                    }

                    if (doc != null)
                    {
                        break;
                    }
                }
            }
            else
            {
                // A failure is reported as a failed passcode is, below, and Word is still quit.
                try
                {
                    doc = app.Documents.Open(filepath, false, true);
                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                }
            }

            try
            {
                if (doc != null)
                {
                    // Saving as DOS text turns the document into lines that GetDataFromAllFile can
                    // read.
                    doc.SaveAs(filenewpath, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatDOSText);
                }
                else
                {
                    EmailsFetched.Clear();
                    msg = "Error : " + msg;
                    // The failure appears as the row's status. The empty count leaves the earlier
                    // count unchanged.
                    await UpdateList(msg, "", fd, ct, EmailsFetched);
                }

            }
            catch (Exception ex)
            {
                msg = "Error : " + ex.Message;
                EmailsFetched.Clear();
                await UpdateList(msg, "", fd, ct, EmailsFetched);
            }
            finally
            {
                // Close the Word document
                if (doc != null)
                {
                    doc.Close(ref miss, ref miss, ref miss);
                    // Releasing the COM reference and forcing a collection with finalizers lets
                    // the Word process exit after Quit.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(doc);
                    doc = null;
                }

                // close word application, also when no document opened
                app.Quit(false, Type.Missing, Type.Missing);
                app = null;

                GC.Collect();
                GC.WaitForPendingFinalizers();
            }


            // A message starting with "Error" marks a failed open or save. In that case the text
            // file is not read.
            if (msg.Contains("Error"))
            {
                return;
            }

            if (File.Exists(filenewpath))
            {
                // The text-file reader reports the matches and the final "Completed." for this
                // row.
                await GetDataFromAllFile(filenewpath, fd, ct);
            }

            try
            {
                // The temp file is removed after reading, and deletion errors are ignored.
                if (File.Exists(filenewpath))
                {
                    File.Delete(filenewpath);
                }
            }
            catch { }
        }

    }
}
