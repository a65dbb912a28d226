/*
 * Main window whose view model comes from the container and is handed to its base class.
 */
using System.Windows;
using ClientApiPoC.Shared.Wpf;

namespace ClientApiPoC.ApiClient;

public partial class MainWindow : MvvmWindow<MainWindowViewModel> {

    public MainWindow(MainWindowViewModel viewModel) : base(viewModel) {
        InitializeComponent();
    }
}
