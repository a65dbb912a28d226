/*
 * Base for view models that adds an error handler showing an exception's message in a modal
 * dialog.
 */
namespace ClientApiPoC.Shared.Wpf;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;

public abstract class BaseViewModel : NotifyPropertyChangedBase
{
    protected async Task HandleErrorAsync(Exception ex)
    {
        if (ex == null)
            return;

        // Show is modal, so the returned task completes only after the user dismisses the dialog.
        MessageBox.Show(
            ex.Message,
            "Fehler",
            MessageBoxButton.OK,
            MessageBoxImage.Error);

        await Task.CompletedTask;
    }
}
