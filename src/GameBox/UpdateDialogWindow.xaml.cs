/*
 * Takes the user through a client update with two clicks on one button. The first click downloads
 * the installer to the configured setup path on a thread-pool thread and posts progress to the UI
 * dispatcher. Once the full size is reached, the button becomes an install button that launches
 * that file. The window registers itself for the F9 toggle and as GameGlobal's current update
 * dialog, and it clears that reference on close. Failures close the window and report through
 * ClientUpdate.updateFailed.
 */
using GameBox.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.IO;
using System.Linq.Expressions;
using GalnoTia.Utils;

namespace GameBox
{
    public partial class UpdateDialogWindow : Window
    {
        /// <summary>
        /// Records the current stage. install uses it to decide whether to log a launch error.
        /// </summary>
        private enum UpdateStep
        {
            Default = 0,
            Download = 1,
            Install = 2,
        }

        private String downloadUrl;
        private UpdateStep updateStep = UpdateStep.Default;
        private Window parentWindow;
        String message;
        /// <summary>
        /// Holds the response ContentLength, which is -1 when the server sends no length. That
        /// value changes how progress and completion are detected.
        /// </summary>
        double maxPregressValue = 0;
        String path;
        /// <summary>
        /// Set on the UI thread by the Closed handler and read by the download loop, so closing the
        /// window stops the copy at the next chunk.
        /// </summary>
        private Boolean windowClosed = false;
        public UpdateDialogWindow(String message,String downloadUrl,Window parentWindow)
        {
            InitializeComponent();
            GameResource.autoDirection(this);
            this.parentWindow = parentWindow;

            this.downloadUrl = downloadUrl;
            this.message = message;
            GameGlobal.share.addVisibleWindow(this);
            GameGlobal.share.updateDialogWindow = this;
            path = GameGlobal.share.gameConfig.updateSetupPath();
            String text = Application.Current.FindResource("game_discover_new_version") as String;
            this.contentTextBlock.Text = text + " "+message;
            this.progressBar.Visibility = Visibility.Hidden;
            this.pregressTextBlock.Visibility = Visibility.Hidden;
            this.contentTextBlock.Margin = new Thickness(20, 60, 20, 0);
            String confirmButtonText = Application.Current.FindResource("game_download_now") as String;
            this.downloadButton.Content = confirmButtonText;
            this.downloadButton.Click += download;
            this.Closed += closeWindowSet;
        }

        private void download(object sender, RoutedEventArgs e)
        {
            this.updateStep = UpdateStep.Download;
            this.contentTextBlock.Text = message;
            this.progressBar.Visibility = Visibility.Visible;
            this.pregressTextBlock.Visibility = Visibility.Visible;
            this.contentTextBlock.Margin = new Thickness(20, 60, 60, 0);
            String text = Application.Current.FindResource("game_downloading") as String;
            this.downloadButton.Content = text;
            this.downloadButton.IsEnabled = false;
            // Detaches the download handler so that a later click on this button cannot start a
            // second download. The button is re-enabled only after install is attached.
            this.downloadButton.RemoveHandler(e.RoutedEvent, new RoutedEventHandler(download));
            try
            {
                System.Net.WebRequest request = System.Net.WebRequest.Create(downloadUrl);
                // The request and its headers are fetched on the UI thread, and a failure here
                // reaches the outer catch. Only the body copy runs on the worker thread.
                System.Net.WebResponse respone = request.GetResponse();
                maxPregressValue = respone.ContentLength;
                this.progressBar.Maximum = maxPregressValue;

                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback((obj) =>
                {
                    try
                    {
                        using (System.IO.Stream ss = respone.GetResponseStream())
                        using (System.IO.Stream fs = new FileStream(path, FileMode.Create))
                        {
                            byte[] bArr = new byte[1024];
                            long sizes = 0;
                            int size = ss.Read(bArr, 0, bArr.Length);
                            // Copies in 1024-byte chunks until Read returns 0 or the window
                            // closes. After each chunk it posts the running byte total to
                            // SetProgressBar.
                            while (size > 0 && !windowClosed)
                            {
                                fs.Write(bArr, 0, size);
                                sizes += size;
                                progressBar.Dispatcher.BeginInvoke(new ProgressBarSetter(this.SetProgressBar), sizes);
                                size = ss.Read(bArr, 0, bArr.Length);
                            }
                            ss.Close();
                            fs.Close();
                            // With no known length, SetProgressBar could not show progress or
                            // detect the end. Setting the maximum to the bytes received lets the
                            // equality check fire, so 5000 bytes of unknown size give a maximum of
                            // 5000 and then switch to install.
                            if (maxPregressValue < 0 && !windowClosed)
                            {
                                // No content length: the download is complete once the stream ends.
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    maxPregressValue = this.progressBar.Maximum = sizes;
                                    SetProgressBar(sizes);
                                }));
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The worker thread cannot touch the window directly, so the close and
                        // failure report are marshalled to the UI thread.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            closeWindow(true);
                        }
                        ));
                    }

                }), null);
            }
            catch (Exception err)
            {
                Console.WriteLine("Download gamebox update exe failed:" + err.Message);
                closeWindow(true);
            }
        }

        public delegate void ProgressBarSetter(double value);
        public void SetProgressBar(double value)
        {
            // The bar is updated only when the size is known. For 512 of 2048 bytes the ratio is
            // 0.25, which the P format shows as about 25 percent.
            if (maxPregressValue > 0)
            {
                this.progressBar.Value = value;
                this.pregressTextBlock.Text = String.Format("{0:P}", value / maxPregressValue);
            }

            // Completion means the received count has reached the maximum, within 0.001. The
            // button then becomes the install action and Install is recorded as the step.
            if (Math.Abs(maxPregressValue - value) <= 0.001d)
            {
                this.Activate();
                String text = Application.Current.FindResource("install_install_now") as String;
                this.downloadButton.Content = text;
                this.downloadButton.IsEnabled = true;
                this.downloadButton.Click += install;
                this.updateStep = UpdateStep.Install;
            }
        }

        private void install(object sender, RoutedEventArgs e)
        {
            try
            {
                // Starts the downloaded file through the shell. If the start throws, the window
                // closes and the failure is reported instead of a normal close.
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception err)
            {
                if (updateStep == UpdateStep.Install)
                {
                    System.Console.WriteLine(err.Message);
                }
                closeWindow(true);
                return;
            }
            closeWindow();
        }

        /// <summary>
        /// Closing here skips the failure report. If a download is running, it stops at the next
        /// chunk and leaves whatever was already written at path.
        /// </summary>
        private void dialogButtonClick(object sender, RoutedEventArgs e)
        {
            closeWindow();
        }
        /// <summary>
        /// Lets the user drag the window while the left button is held.
        /// </summary>
        private void Move_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        /// <summary>
        /// Close raises Closed, so closeWindowSet has already run before the optional failure
        /// report goes to parentWindow.
        /// </summary>
        public void closeWindow(Boolean err = false)
        {
            this.Close();
            if (err)
            {
                GameBox.Utils.ClientUpdate.updateFailed(parentWindow);
            }
        }
        private void closeWindowSet(object sender, EventArgs e)
        {
            windowClosed = true;
            GameGlobal.share.updateDialogWindow = null;
        }
    }
}
