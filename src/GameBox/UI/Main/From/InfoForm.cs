using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameBox.UI.Main.From
{
    /// <summary>
    /// GameInfoDialogWindow 与 GameTipsDialogWindow 的 WinForms 版本，showTitle 为 false 时不显示标题
    /// </summary>
    class InfoForm : Form
    {
        public InfoForm(String title, String message, Boolean showTitle = true)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 180);

            Label titleLabel = new Label { Text = title, Bounds = new Rectangle(20, 10, 360, 30), Visible = showTitle };
            Label contentLabel = new Label { Text = message, Bounds = new Rectangle(20, 45, 360, 75) };
            Button confirmButton = new Button { Text = "OK", Bounds = new Rectangle(140, 130, 120, 32) };
            confirmButton.Click += (sender, e) => Close();
            AcceptButton = confirmButton;
            Controls.AddRange(new Control[] { titleLabel, contentLabel, confirmButton });
        }
    }
}
