using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalnoTia.Utils;

namespace GameBox.Utils
{
    class GameResource
    {
        public static String resourceRoot()
        {
            return "/GameBox;component/";
        }

        public static void autoDirection(Window window)
        {
            window.FlowDirection = GameGlobal.isArabic() ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        public static ImageSource gameWindowIcon()
        {
            return image("Resource/Images/icon.png");
        }

        public static ImageSource loginBackgroundImage()
        {
            return image("Resource/Images/login_background.png");
        }

        private static ImageSource image(String path)
        {
            Uri uri = new Uri(resourceRoot() + path, UriKind.Relative);
            return BitmapFrame.Create(Application.GetResourceStream(uri).Stream);
        }
    }
}
