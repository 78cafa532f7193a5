/*
 * Lists files to fetch from a server, downloads them on a background task and reports progress for
 * the current file and for the whole batch. At creation, SyncFiles is filled from two sources:
 * SyncFile.ReadFromServer and the exchange service's GPX list. The Sync button starts a Task that
 * walks SyncFiles in order. It skips files whose local size already matches the server's
 * Content-Length and asks the service to delete each .gpx file it downloads. CurrentState is
 * changed only on the UI thread by the state setters and is read by the task, and the Cancel/Exit
 * button chooses what to do from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using ZalreDor.Common;
using System.Text;

namespace ZalreDor
{
    [Activity(Label = "Synchronise")]
    public class FileSyncActivity : Activity
    {
        #region Local Variables
        /// <summary>
        /// Each entry is (server id, server path, local destination path); the task reads Item1 for
        /// the GPX delete, Item2 to download and Item3 to write.
        /// </summary>
        List<Tuple<string, string, string>> SyncFiles = new List<Tuple<string, string, string>>();
        /// <summary>
        /// Built in the same order as SyncFiles, so list position i shows SyncFiles[i] and the task
        /// can select rows by loop index.
        /// </summary>
        List<string> SyncFilesDisplay = new List<string>();
        /// <summary>
        /// Shared by the GPX list request and the per-file GPX delete on the download task.
        /// </summary>
        exchange.WelvoRioExchangeService ws = PUB.ExchangeService();
        private const string exchange_api_key = "YOUR_EXCHANGE_APP_ID";
        /// <summary>
        /// Normal flow is WaitForUserInput, then SyncInProgress, then SyncDone. A confirmed cancel
        /// sets SyncCancelled, which the download loop turns back into WaitForUserInput.
        /// </summary>
        private enum FileSyncState
        {
            SyncInProgress,
            SyncCancelled,
            WaitForUserInput,
            SyncDone
        }
        /// <summary>
        /// Assigned only inside RunOnUiThread callbacks but read by the background task, so the
        /// task sees a new state only after the posted callback has run.
        /// </summary>
        private FileSyncState CurrentState;

        private TextView FileSyncTextFileProgress;
        private ProgressBar FileSyncProgressFileProgress;
        private TextView FileSyncTextTotalProgress;
        private ProgressBar FileSyncProgressTotalProgress;
        private TextView FileSyncTextErrorCount;
        private ListView FileSyncListViewFiles;
        private Button FileSyncButtonSync;
        private Button FileSyncButtonCancel;
        #endregion

        #region Activity Overrides
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetTheme(Resource.Style.theme_black);
            SetContentView(Resource.Layout.file_sync);

            FileSyncTextFileProgress = FindViewById<TextView>(Resource.Id.file_sync_file_progress);
            FileSyncProgressFileProgress = FindViewById<ProgressBar>(Resource.Id.file_sync_file_progress_bar);
            FileSyncTextTotalProgress = FindViewById<TextView>(Resource.Id.file_sync_total_progress);
            FileSyncProgressTotalProgress = FindViewById<ProgressBar>(Resource.Id.file_sync_total_progress_bar);
            FileSyncListViewFiles = FindViewById<ListView>(Resource.Id.file_sync_files);
            FileSyncButtonSync = FindViewById<Button>(Resource.Id.file_sync_button_sync);
            FileSyncButtonSync.Click += FileSyncButtonSync_Click;
            FileSyncButtonCancel = FindViewById<Button>(Resource.Id.file_sync_button_cancel);
            FileSyncButtonCancel.Click += FileSyncButtonCancel_Click;
            FileSyncTextErrorCount = FindViewById<TextView>(Resource.Id.file_sync_error_count);

            // PopulateFileList writes to the views found above, so it must come after them, and
            // the Sync button's enabled state set next depends on SyncFiles already being filled.
            PopulateFileList();
            SetWaitForUserInputState();
        }
        #endregion

        /// <summary>
        /// num_files is passed by reference through both getters so each adds its own count: 3 map
        /// files and 2 GPX files give "0/5" and a total bar maximum of 5. With none, both progress
        /// texts are blanked.
        /// </summary>
        private void PopulateFileList()
        {
            int num_files = 0;
            GetMapFiles(ref num_files);
            GetGpxFiles(ref num_files);
            if(num_files == 0)
            {
                FileSyncTextFileProgress.Text = "";
                FileSyncTextTotalProgress.Text = "";

            }
            else
            {
                FileSyncTextFileProgress.Text = "0%";
                FileSyncTextTotalProgress.Text = "0/" + num_files.ToString();
            }
            // The download task later reads this Max as the total it reports against.
            FileSyncProgressTotalProgress.Max = num_files;
            foreach (Tuple<string, string, string> file in SyncFiles)
            {
                SyncFilesDisplay.Add(Path.GetFileName(file.Item2));
            }
            ArrayAdapter<string> files_adapter = new ArrayAdapter<string>(this.BaseContext, Android.Resource.Layout.SimpleListItem1, SyncFilesDisplay);
            FileSyncListViewFiles.Adapter = files_adapter;
        }

        private void GetMapFiles(ref int num_files)
        {
            List<Tuple<string, string, string>> files = SyncFile.ReadFromServer();
            // A null result leaves both the count and SyncFiles unchanged.
            if (files == null)
                return;
            num_files += files.Count;
            SyncFiles.AddRange(files);
        }

        /// <summary>
        /// A false return from GetGpxList is turned into an exception carrying the service's error
        /// text, so both failure kinds are logged the same way and add nothing to the list.
        /// </summary>
        private void GetGpxFiles(ref int num_files)
        {
            exchange.gpxitem[] items;
            string error = "";
            try
            {
                if (!ws.GetGpxList(Activation.ActEmail, Activation.ActPassword, Activation.GetDeviceID(), exchange_api_key, ref error, out items))
                {
                    throw new Exception(error);
                }
            }
            catch (Exception e)
            {
                PUB.LogError("Could not get gpx file list.", e);
                return;
            }
            if (items != null)
            {
                num_files = num_files + items.Count();
                foreach (exchange.gpxitem file in items)
                {
                    // The local path is the user data folder plus only the file name of the server
                    // path, so two server paths ending in the same name map to the same local
                    // file.
                    SyncFiles.Add(
                        new Tuple<string, string, string>(
                            file.id.ToString(), 
                            file.path, 
                            PUB.Settings.UserDataFolder + "/" + Path.GetFileName(file.path)
                            ));
                }
            }
        }

        private void FileSyncButtonSync_Click(object sender, EventArgs e)
        {
            // With an empty list the state is left as is and no task or WebClient is created.
            if(SyncFiles.Count == 0)
            {
                return;
            }
            SetSyncInProgressState();
            WebClient wc = new WebClient();
            wc.Encoding = System.Text.Encoding.UTF8;
            // The task is created unstarted so the continuation that disposes the WebClient can be
            // attached before Start. That continuation runs whether the task finishes, returns
            // early on cancel or throws.
            Task t = new Task(() =>
            {
                // first download the files from the server.
                int i = 0;
                int sync_file_error_count = 0;
                int files_done = 0;
                SetSyncFileErrorCount(sync_file_error_count);
                foreach (Tuple<string, string, string>file in SyncFiles)
                {
                    string server_filename = file.Item2;
                    string local_filename = file.Item3;
                    // i is incremented inside the posted callback, on the UI thread, so selections
                    // follow the order the posts run.
                    RunOnUiThread(() =>
                    {
                        FileSyncListViewFiles.SetSelection(i++);
                    });
                    Uri u = new Uri(server_filename);

                    try
                    {
                        // The server path goes through PUB.Redirect before it is opened.
                        // Cancellation is checked once per file, after its stream is opened and
                        // before any bytes are read. The return leaves the whole task, skipping
                        // the flag reset and SyncDone below.
                        using (Stream content_stream = wc.OpenRead(PUB.Redirect(server_filename)))
                        {
                            byte[] buffer = new byte[1024 * 16];

                            if (CurrentState == FileSyncState.SyncCancelled)
                            {
                                SetWaitForUserInputState();
                                return;
                            }

                            // A missing Content-Length header, or one beyond int range, throws
                            // here and is counted as an error for this file.
                            int stream_length = int.Parse(wc.ResponseHeaders[HttpResponseHeader.ContentLength]);

                            string folder = System.IO.Path.GetDirectoryName(local_filename);
                            if (!System.IO.Directory.Exists(folder))
                            {
                                System.IO.Directory.CreateDirectory(folder);
                            }

                            // Files are matched by length only. A local file of equal length is
                            // kept without downloading, and one of different length is deleted so
                            // OpenWrite, which does not truncate, starts from an empty file.
                            bool already_synced = false;
                            if (System.IO.File.Exists(local_filename))
                            {
                                FileStream check = System.IO.File.OpenRead(local_filename);
                                long check_length = check.Length;
                                check.Close();
                                if (check_length == stream_length)
                                {
                                    already_synced = true;
                                }
                                else
                                {
                                    System.IO.File.Delete(local_filename);
                                }
                            }

                            if (!already_synced)
                            {
                                // This resets the file bar to 0 with the content length as its
                                // maximum.
                                SetFileProgressMax(stream_length);

                                using (var output_file = System.IO.File.OpenWrite(local_filename))
                                {
                                    int bytes_read = 0;
                                    int count;
                                    // For a 40000-byte file read in 16384-byte chunks, bytes_read
                                    // goes 16384, 32768, 40000, shown as 40%, 81% and 100%.
                                    while ((count = content_stream.Read(buffer, 0, buffer.Length)) != 0)
                                    {
                                        bytes_read += count;
                                        SetFileProgress(bytes_read);
                                        output_file.Write(buffer, 0, count);
                                    }
                                    output_file.Close();
                                    // if gpx file the delete from server
                                    if (System.IO.Path.GetExtension(local_filename).ToLower() == ".gpx")
                                    {
                                        try
                                        {
                                            ws.DeleteGpx(Activation.ActEmail, Activation.ActPassword, Activation.GetDeviceID(), Convert.ToInt32(file.Item1));
                                        }
                                        catch
                                        {
                                            // do nothing
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure is counted and shown, and the loop goes on with the next
                        // file.
                        sync_file_error_count += 1;
                        SetSyncFileErrorCount(sync_file_error_count);
                        PUB.LogError("Could not download file from server.", ex);
                    }
                    // Total progress advances by one for every file, whether it was downloaded,
                    // skipped or failed. With 5 files and 2 failures it still ends at 5/5. It is
                    // counted here: the bar's Progress is set by posts that may not have run yet.
                    SetTotalProgress(++files_done, FileSyncProgressTotalProgress.Max);
                }

                // Reached only when the loop ends without a cancellation.
                PUB.SetFileSyncFlag(false);
                SetSyncDoneState();
            });
            t.ContinueWith(done => wc.Dispose());
            t.Start();
        }

        private void FileSyncButtonCancel_Click(object sender, EventArgs e)
        {
            // The dialog's Yes only sets SyncCancelled; the running task notices it when it opens
            // the next file. In SyncCancelled none of these branches matches, so the button does
            // nothing.
            if (CurrentState == FileSyncState.SyncInProgress)
            {
                FileSyncButtonCancel.Enabled = false;
                RunOnUiThread(() =>
                {
                    new AlertDialog.Builder(this)
                    .SetPositiveButton("Yes", (sender2, e2) =>
                    {
                        SetSyncCancelledState();
                    })
                    .SetNegativeButton("No", (sender2, e2) =>
                    {
                    })
                    .SetMessage("Cancel Synchronisation?\nSynchronisation will finish after the current file.")
                    .SetTitle("Cancel")
                    .Show();
                });
            }
            else if (CurrentState == FileSyncState.WaitForUserInput)
            {
                Intent intent = new Intent(this, typeof(MainActivity));
                // ClearTask together with NewTask replaces the whole task stack with the new
                // activity instead of stacking on top of this one.
                intent.AddFlags(ActivityFlags.ClearTask);
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.NoAnimation);
                Finish();
                StartActivity(intent);
            }
            else if (CurrentState == FileSyncState.SyncDone)
            {
                // After a finished sync the app restarts at SplashScreenActivity rather than
                // returning to MainActivity.
                Intent intent = new Intent(this, typeof(SplashScreenActivity));
                intent.AddFlags(ActivityFlags.ClearTask);
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.NoAnimation);
                Finish();
                StartActivity(intent);
            }
        }

        #region Sync State Setters
        /// <summary>
        /// Each state setter posts its work to the UI thread and changes CurrentState together with
        /// the buttons, so the buttons and the state never disagree once the post has run.
        /// </summary>
        private void SetWaitForUserInputState()
        {
            RunOnUiThread(() =>
            {
                // Sync stays disabled when there is nothing to fetch.
                FileSyncButtonSync.Enabled = (SyncFiles.Count > 0);
                FileSyncButtonCancel.Enabled = true;
                FileSyncButtonCancel.Text = "Exit";
                CurrentState = FileSyncState.WaitForUserInput;
            });
        }

        private void SetSyncCancelledState()
        {
            RunOnUiThread(() =>
            {
                // Both buttons stay disabled until the download loop notices the cancel and
                // switches to WaitForUserInput.
                FileSyncButtonSync.Enabled = false;
                FileSyncButtonCancel.Enabled = false;
                FileSyncButtonCancel.Text = "Cancel";
                CurrentState = FileSyncState.SyncCancelled;
            });
        }

        private void SetSyncInProgressState()
        {
            RunOnUiThread(() =>
            {
                FileSyncButtonSync.Enabled = false;
                FileSyncButtonCancel.Enabled = true;
                FileSyncButtonCancel.Text = "Cancel";
                CurrentState = FileSyncState.SyncInProgress;
            });
        }

        private void SetSyncDoneState()
        {
            RunOnUiThread(() =>
            {
                FileSyncButtonSync.Enabled = false;
                FileSyncButtonCancel.Enabled = true;
                FileSyncButtonCancel.Text = "Exit";
                // The file bar is forced to full even when the last file was skipped or failed.
                FileSyncProgressFileProgress.Progress = FileSyncProgressFileProgress.Max;
                FileSyncTextFileProgress.Text = "100%";
                CurrentState = FileSyncState.SyncDone;
            });
        }
        #endregion

        #region Progress Setters
        /// <summary>
        /// The percentage is computed from the arguments rather than from the bar, and a zero max
        /// shows 100% instead of dividing by zero.
        /// </summary>
        private void SetFileProgressMax(int max, int current = 0)
        {
            RunOnUiThread(() =>
            {
                FileSyncProgressFileProgress.Progress = current;
                FileSyncProgressFileProgress.Max = max;
                FileSyncTextFileProgress.Text = (max == 0 ? 100 : (int)(((double)current / (double)max) * 100)).ToString("N0") + "%";
            });
        }

        private void SetFileProgress(int current)
        {
            RunOnUiThread(() =>
            {
                FileSyncProgressFileProgress.Progress = current;
                // This reads the bar's Max on the UI thread. Posts run in order, so the preceding
                // SetFileProgressMax has already set it.
                FileSyncTextFileProgress.Text = (FileSyncProgressFileProgress.Max == 0 ? 100 : (int)(((double)current / FileSyncProgressFileProgress.Max) * 100)).ToString("N0") + "%";
            });
        }

        private void SetTotalProgress(int current, int max)
        {
            // With a zero total nothing is posted, so the total text keeps its blank value.
            if(max == 0)
            {
                return;
            }
            RunOnUiThread(() =>
            {
                FileSyncProgressTotalProgress.Progress = current;
                FileSyncTextTotalProgress.Text = current.ToString() + "/" + max.ToString();
            });
        }

        private void SetSyncFileErrorCount(int count)
        {
            RunOnUiThread(() =>
            {
                FileSyncTextErrorCount.Text = count.ToString();
            });
        }
        #endregion
    }
}
