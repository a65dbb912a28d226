/*
 * Main window; the injected view model goes to the MvvmWindow base before the XAML loads.
 */
using ClientApiPoC.Shared.Wpf;

namespace ClientApiPoC.OnPremiseApp;

public partial class MainWindow : MvvmWindow<MainWindowViewModel>
{
    public MainWindow(MainWindowViewModel viewModel)
        : base(viewModel)
    {
        InitializeComponent();
    }
}
