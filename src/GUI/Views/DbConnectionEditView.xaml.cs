/*
 * Dialog window whose close and edit buttons end ShowDialog by setting DialogResult to false or to
 * true.
 */
using System.Windows;

namespace LDDC.GUI.Views
{
    public partial class DbConnectionEditView : Window
    {
        public DbConnectionEditView()
        {
            InitializeComponent();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
