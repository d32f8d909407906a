/*
 * Shows a message with a title and body. Any button wired to dialogButtonClick closes the window.
 * The optional callback runs before the close, and only when the sender is confirmButton. Text
 * direction is applied through autoDirection before the texts are set.
 */
using GameBox.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Linq.Expressions;
using GalnoTia.Utils;

namespace GameBox
{
    public partial class GameInfoDialogWindow : Window
    {
        public delegate void FinishDelegate();
        public FinishDelegate finishDelegate;
        public GameInfoDialogWindow(String title, String mssage,FinishDelegate func = null)
        {
            InitializeComponent();
            this.finishDelegate = func;
            GameResource.autoDirection(this);
            this.titleTextBlock.Text = title;
            this.contentTextBlock.Text = mssage;
        }
        private void dialogButtonClick(object sender, RoutedEventArgs e)
        {
            if (sender == this.confirmButton)
            {
                if(this.finishDelegate != null)
                {
                    this.finishDelegate();
                }
            }
            this.Close();
        }

    }
}
