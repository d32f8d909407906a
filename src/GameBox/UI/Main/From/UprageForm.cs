using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GameBox.Utils;
using GalnoTia.Utils;

namespace GameBox.UI.Main.From
{
    /// <summary>
    /// UpdateDialogWindow 的 WinForms 版本
    /// </summary>
    class UprageForm : Form
    {
        private enum UpdateStep
        {
            Default = 0,
            Download = 1,
            Install = 2,
        }

        private String downloadUrl;
        private UpdateStep updateStep = UpdateStep.Default;
        private Form parentForm;
        String message;
        long maxPregressValue = 0;
        String path;
        private Boolean windowClosed = false;

        private Label contentLabel = new Label();
        private Label pregressLabel = new Label();
        private ProgressBar progressBar = new ProgressBar();
        private Button downloadButton = new Button();

        public UprageForm(String message, String downloadUrl, Form parentForm)
        {
            this.parentForm = parentForm;
            this.downloadUrl = downloadUrl;
            this.message = message;
            GameGlobal.share.addVisibleWindow(this);
            GameGlobal.share.uprageForm = this;
            path = GameGlobal.share.gameConfig.updateSetupPath();

            Text = GameGlobal.localized("game_update");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new Size(440, 200);
            contentLabel.Bounds = new Rectangle(20, 20, 400, 80);
            contentLabel.Text = GameGlobal.localized("game_discover_new_version") + " " + message;
            progressBar.Bounds = new Rectangle(20, 110, 400, 10);
            progressBar.Visible = false;
            pregressLabel.Bounds = new Rectangle(320, 125, 100, 20);
            pregressLabel.TextAlign = ContentAlignment.MiddleRight;
            pregressLabel.Visible = false;
            downloadButton.Bounds = new Rectangle(150, 155, 140, 32);
            downloadButton.Text = GameGlobal.localized("game_download_now");
            downloadButton.Click += download;
            Controls.AddRange(new Control[] { contentLabel, progressBar, pregressLabel, downloadButton });
            FormClosed += closeWindowSet;
        }

        private void download(object sender, EventArgs e)
        {
            this.updateStep = UpdateStep.Download;
            this.contentLabel.Text = message;
            this.progressBar.Visible = true;
            this.pregressLabel.Visible = true;
            this.downloadButton.Text = GameGlobal.localized("game_downloading");
            this.downloadButton.Enabled = false;
            this.downloadButton.Click -= download;
            try
            {
                System.Net.WebRequest request = System.Net.WebRequest.Create(downloadUrl);
                System.Net.WebResponse respone = request.GetResponse();
                maxPregressValue = respone.ContentLength;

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
                            while (size > 0 && !windowClosed)
                            {
                                fs.Write(bArr, 0, size);
                                sizes += size;
                                this.BeginInvoke(new Action<long>(SetProgressBar), sizes);
                                size = ss.Read(bArr, 0, bArr.Length);
                            }
                            ss.Close();
                            fs.Close();
                            if (maxPregressValue < 0 && !windowClosed)
                            {
                                // No content length: the download is complete once the stream ends.
                                this.BeginInvoke(new Action(() =>
                                {
                                    maxPregressValue = sizes;
                                    SetProgressBar(sizes);
                                }));
                            }
                        }
                    }
                    catch (Exception)
                    {
                        this.Invoke(new Action(() =>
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

        public void SetProgressBar(long value)
        {
            if (maxPregressValue > 0)
            {
                this.progressBar.Value = (int)(value * 100 / maxPregressValue);
                this.pregressLabel.Text = String.Format("{0:P}", (double)value / maxPregressValue);
            }

            if (value == maxPregressValue)
            {
                this.Activate();
                this.downloadButton.Text = GameGlobal.localized("install_install_now");
                this.downloadButton.Enabled = true;
                this.downloadButton.Click += install;
                this.updateStep = UpdateStep.Install;
            }
        }

        private void install(object sender, EventArgs e)
        {
            try
            {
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

        public void closeWindow(Boolean err = false)
        {
            this.Close();
            if (err)
            {
                ClientUpdate.updateFailed(parentForm);
            }
        }

        private void closeWindowSet(object sender, EventArgs e)
        {
            windowClosed = true;
            GameGlobal.share.uprageForm = null;
        }
    }
}
