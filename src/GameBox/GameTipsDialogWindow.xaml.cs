/*
 * Shows an untitled message. Any button wired to dialogButtonClick closes the window. If the
 * confirm button was pressed, the optional callback runs first. With a null callback, every button
 * simply closes the window.
 */
using GameBox.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Linq.Expressions;

namespace GameBox
{
    public partial class GameTipsDialogWindow : Window
    {
        public delegate void FinishDelegate();
        public FinishDelegate finishDelegate;
        public GameTipsDialogWindow(String mssage,FinishDelegate func = null)
        {
            InitializeComponent();
            this.finishDelegate = func;
            GameResource.autoDirection(this);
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
