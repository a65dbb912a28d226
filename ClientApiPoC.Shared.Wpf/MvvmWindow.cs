/*
 * Base window that requires a non-null view model and makes it the data context, so bindings
 * resolve against it.
 */
using System;
using System.Windows;

namespace ClientApiPoC.Shared.Wpf;
public abstract class MvvmWindow<TViewModel> : Window
    where TViewModel : BaseViewModel
{
    protected TViewModel ViewModel { get; }

    public MvvmWindow(TViewModel viewModel)
    {
        ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        DataContext = ViewModel;
    }
}
