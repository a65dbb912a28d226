/*
 * Gives subclasses one helper that raises PropertyChanged. Called from inside a property with no
 * argument, CallerMemberName supplies that property's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ClientApiPoC.Shared;

public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
