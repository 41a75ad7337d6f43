/*
 * An ICommand that adds a parameterless UpdateCanExecute method.
 */
using System.Windows.Input;

namespace ObraTec.MVVMPatterns
{
    public interface IMVVMRelayCommand : ICommand
    {
        void UpdateCanExecute();
    }
}
