/*
 * Base class for pull-to-refresh binding. RefreshCommand sets IsBusy, awaits HandleRefresh, which
 * subclasses override, and then clears IsBusy. Requests made during a running refresh are ignored.
 * IsBusy raises PropertyChanged only when its value changes.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaLix.Xamarin {
    public class RefreshNotifier : INotifyPropertyChanged {

        private bool isBusy;

        public RefreshNotifier() { }

        public bool IsBusy {
            get { return isBusy; }
            set {
                if (isBusy == value)
                    return;
                isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        private ICommand refreshCommand;
        public ICommand RefreshCommand {
            get {
                return refreshCommand ?? (refreshCommand = new Command(async () => await ExecuteRefreshCommand()));
            }
        }

        private async Task ExecuteRefreshCommand() {
            if (IsBusy)
                return;
            IsBusy = true;
            try {
                // An exception from HandleRefresh is swallowed after a 10 ms delay, so IsBusy
                // still returns to false. The bool result of HandleRefresh is not read.
                await HandleRefresh();
            } catch (Exception) {
                await Task.Delay(10);
            }
            IsBusy = false;
        }

        /// <summary>
        /// The default implementation only waits one second and reports true.
        /// </summary>
        virtual public async Task<bool> HandleRefresh() {
            await Task.Delay(1000);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName) {
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
