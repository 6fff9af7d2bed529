// Stands in for Xamarin.CommunityToolkit's AsyncCommand<T> (the package is not served here):
// an ICommand that starts an awaitable action with the command's parameter.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public class AsyncCommand<T> : ICommand
    {
        readonly Func<T, Task> execute;

        public AsyncCommand(Func<T, Task> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public Task ExecuteAsync(T parameter) => execute(parameter);

        public async void Execute(object parameter)
        {
            await ExecuteAsync((T)parameter);
        }
    }
}
