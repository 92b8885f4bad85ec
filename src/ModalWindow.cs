/*
 * Gives windows a shared look by hooking up the title text and close button of an
 * application-level template once the window has loaded. It also lets the user drag the window
 * with the left mouse button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CymeVia.ErrorReport
{
    public class ModalWindow : Window
    {
        private TextBlock tbkTitle;
        private Button btnClose;

        public ModalWindow()
        {
            this.Loaded += new RoutedEventHandler(ModalWindow_Loaded);
        }

        private void ModalWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // FindName looks for template parts inside this window's applied template, which is
            // only in place after Loaded.
            ControlTemplate template = (ControlTemplate)(Application.Current.Resources["ModalWindowTemplate"]);
            this.tbkTitle = template.FindName("tbkTitle", this) as TextBlock;
            this.tbkTitle.Text = this.Title;
            this.btnClose = template.FindName("btnClose", this) as Button;
            this.btnClose.Click += new RoutedEventHandler(btnClose_Click);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove needs the left button held down, which this override guarantees.
            this.DragMove();
        }
    }
}
