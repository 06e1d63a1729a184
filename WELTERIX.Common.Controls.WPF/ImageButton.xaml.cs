/*
 * Code-behind for a Button subclass whose look comes from its XAML; the constructor only loads
 * that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace WELTERIX.Common.Controls.WPF
{
    /// <summary>
    /// Логика взаимодействия для ImageButton.xaml
    /// </summary>
    public partial class ImageButton : Button
    {
        public ImageButton()
        {
            InitializeComponent();
        }
    }
}
