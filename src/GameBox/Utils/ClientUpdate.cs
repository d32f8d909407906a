/*
 * Asks the update server whether a newer client exists and shows the result over either a WPF
 * Window or a WinForms Form. sendUpdateRequest starts an asynchronous GET and sets
 * GameGlobal.share.chickClientUpdating. Compleate runs on a background thread, clears that flag,
 * reads the JSON body and marshals receiveUpdaetInfo onto the owner's UI thread. A "0" status
 * opens an update dialog. Any other status, and any failure, is shown only when autoCheck is
 * false, so automatic checks stay silent.
 */
using GameBox.UI.Main.From;
using Newtonsoft.Json.Linq;
using GalnoTia.Utils;
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Forms;

namespace GameBox.Utils
{
    class ClientUpdate
    {
        /// <summary>
        /// Either a System.Windows.Window or a System.Windows.Forms.Form. Any other object makes
        /// every dialog branch a no-op.
        /// </summary>
        public object currentWindow;
        public bool autoCheck = false;
        public ClientUpdate(object currentWindow, bool autoCheck)
        {
            this.currentWindow = currentWindow;
            this.autoCheck = autoCheck;
        }

        /// <summary>
        /// Expects {"status":..., "message":{"version":..., "download_url":...}}. A missing
        /// "message" object under status "0" throws, and Compleate's catch reports that as an
        /// update failure.
        /// </summary>
        public void receiveUpdaetInfo(string str)
        {
            JObject result = JObject.Parse(str);
            string status = (string)result["status"];
            if (status == "0")
            {
                JObject message = (JObject)result["message"];
                string version = (string)message["version"];
                string downloadUrl = (string)message["download_url"];

                // The dialog text is the game name and the new version joined by a space.
                string dialogMassage = GameGlobal.share.gameConfig.gameName + " " + version;
                showUpdateWindow(dialogMassage, downloadUrl);
            }
            else
            {
                if (!autoCheck)
                {
                    if (currentWindow is System.Windows.Window)
                    {
                        System.Windows.Window currentSystemWindow = currentWindow as System.Windows.Window;
                        string title = System.Windows.Application.Current.FindResource("game_update") as string;
                        string message = System.Windows.Application.Current.FindResource("game_not_update_tips") as string;
                        GameInfoDialogWindow updaetWin = new GameInfoDialogWindow(title, message);
                        updaetWin.Owner = currentSystemWindow;
                        updaetWin.Icon = currentSystemWindow.Icon;
                        updaetWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        updaetWin.ShowDialog();
                    }
                    else if (currentWindow is System.Windows.Forms.Form)
                    {
                        System.Windows.Forms.Form currentFormWindow = currentWindow as System.Windows.Forms.Form;
                        InfoForm infoForm = new InfoForm(GameGlobal.localized("game_tips"), GameGlobal.localized("game_not_update_tips"));
                        infoForm.Owner = currentFormWindow;
                        infoForm.Icon = currentFormWindow.Icon;
                        infoForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                        infoForm.ShowDialog();
                        infoForm.Activate();
                    }
                }
            }
        }

        /// <summary>
        /// Centres the dialog on the owner by hand. For example, an owner at Left 100 and Width 800
        /// with a dialog of Width 400 gives 100 + 400 - 200 = 300.
        /// </summary>
        private void showUpdateWindow(string dialogMassage, string download_url)
        {
            if (currentWindow is System.Windows.Window)
            {
                System.Windows.Window currentSystemWindow = currentWindow as System.Windows.Window;
                UpdateDialogWindow ud = new UpdateDialogWindow(dialogMassage, download_url, currentSystemWindow);
                ud.Icon = currentSystemWindow.Icon;
                ud.Left = currentSystemWindow.Left + currentSystemWindow.Width / 2 - ud.Width / 2;
                ud.Top = currentSystemWindow.Top + currentSystemWindow.Height / 2 - ud.Height / 2;
                ud.WindowStartupLocation = WindowStartupLocation.Manual;
                // Show rather than ShowDialog, so the owner stays usable while the update dialog
                // is open.
                ud.Show();
            }
            else if (currentWindow is System.Windows.Forms.Form)
            {
                System.Windows.Forms.Form currentFormWindow = currentWindow as System.Windows.Forms.Form;
                UprageForm uform = new UprageForm(dialogMassage, download_url, currentFormWindow);
                uform.Icon = currentFormWindow.Icon;
                uform.Left = currentFormWindow.Left + currentFormWindow.Width / 2 - uform.Width / 2;
                uform.Top = currentFormWindow.Top + currentFormWindow.Height / 2 - uform.Height / 2;
                uform.StartPosition = FormStartPosition.Manual;
                uform.Show();
            }
        }

        public void sendUpdateRequest()
        {
            try
            {
                // Set before the request starts and cleared either by Compleate or by the catch
                // below when the request cannot be started.
                GameGlobal.share.chickClientUpdating = true;
                // This setting is process-wide and applies to every later request that
                // ServicePointManager creates, not only this one.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(GameGlobal.share.gameConfig.updateClientUrl());
                request.Method = "GET";
                request.ContentType = "application/json";
                // Returns at once; Compleate receives the request object back through AsyncState.
                request.BeginGetResponse(new AsyncCallback(Compleate), request);
            }
            catch
            {
                GameGlobal.share.chickClientUpdating = false;
                if (!autoCheck)
                {
                    updateFailed(currentWindow);
                }
            }
        }

        /// <summary>
        /// The flag is cleared first, so it is reset even when reading the response fails.
        /// </summary>
        public void Compleate(IAsyncResult asyncResult)
        {
            GameGlobal.share.chickClientUpdating = false;
            try
            {
                HttpWebRequest request = asyncResult.AsyncState as HttpWebRequest;
                HttpWebResponse response = request.EndGetResponse(asyncResult) as HttpWebResponse;
                StreamReader reader = new StreamReader(response.GetResponseStream());
                string json = reader.ReadToEnd();
                response.Close();
                if (currentWindow is System.Windows.Window)
                {
                    System.Windows.Window currentSystemWindow = currentWindow as System.Windows.Window;
                    // Invoke is synchronous and rethrows exceptions from receiveUpdaetInfo, so bad
                    // JSON also ends in the catch below.
                    currentSystemWindow.Dispatcher.Invoke(new Action(
                         () => { receiveUpdaetInfo(json); }
                     ));
                }
                else if (currentWindow is System.Windows.Forms.Form)
                {
                    System.Windows.Forms.Form currentFormWindow = currentWindow as System.Windows.Forms.Form;
                    currentFormWindow.Invoke(new Action(
                        () => { receiveUpdaetInfo(json); }
                     ));
                }
            }
            catch
            {
                Console.WriteLine("Client update request failed.");
                if (!autoCheck)
                {
                    updateFailed(currentWindow);
                }
            }
        }

        /// <summary>
        /// Static and marshalled to the UI thread, because it is called both from the calling
        /// thread and from Compleate's background thread.
        /// </summary>
        public static void updateFailed(object currentWindow)
        {
            if (currentWindow is System.Windows.Window)
            {
                System.Windows.Window window = currentWindow as System.Windows.Window;
                window.Dispatcher.Invoke(new Action(() =>
                {
                    String message = System.Windows.Application.Current.FindResource("game_network_err") as string;
                    GameTipsDialogWindow errWin = new GameTipsDialogWindow(message);
                    errWin.Owner = window;
                    errWin.Icon = window.Icon;
                    errWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    errWin.ShowDialog();
                    errWin.Activate();
                }
                ));

            }
            else if (currentWindow is System.Windows.Forms.Form)
            {
                System.Windows.Forms.Form form = currentWindow as System.Windows.Forms.Form;
                form.Invoke(new Action(
                     () =>
                     {
                         InfoForm errForm = new InfoForm(GameGlobal.localized("game_tips"), GameGlobal.localized("game_network_err"), false);
                         errForm.Owner = form;
                         errForm.Icon = form.Icon;
                         errForm.StartPosition = FormStartPosition.CenterParent;
                         errForm.ShowDialog();
                         errForm.Activate();
                     }
                 ));
            }
        }
    }
}
