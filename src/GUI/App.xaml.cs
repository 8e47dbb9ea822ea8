/*
 * Main window that binds its XAML to a newly created AppViewModel.
 */
using LDDC.GUI.ViewModels;
using System.Windows;

namespace LDDC.GUI
{
    public partial class App : Window
    {
        public App()
        {
            DataContext = new AppViewModel();
            InitializeComponent();
        }
    }
}
