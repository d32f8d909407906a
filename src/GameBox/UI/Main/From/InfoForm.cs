using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameBox.UI.Main.From
{
    /// <summary>
    /// GameInfoDialogWindow 与 GameTipsDialogWindow 的 WinForms 版本，标题显示在标题栏，showTitle 为 false 时不显示
    /// </summary>
    class InfoForm : Form
    {
        public InfoForm(String title, String message, Boolean showTitle = true)
        {
            Text = showTitle ? title : String.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 180);

            Label contentLabel = new Label { Text = message, Bounds = new Rectangle(20, 20, 360, 100) };
            Button confirmButton = new Button { Text = "OK", Bounds = new Rectangle(140, 130, 120, 32) };
            confirmButton.Click += (sender, e) => Close();
            AcceptButton = confirmButton;
            Controls.AddRange(new Control[] { contentLabel, confirmButton });
        }
    }
}
