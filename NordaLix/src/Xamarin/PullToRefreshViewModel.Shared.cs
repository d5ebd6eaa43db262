/*
 * View model for a pull-to-refresh list that fills Items with sample data. RefreshCommand clears
 * the list and sets IsBusy. Five seconds later it adds 100 formatted times, one minute apart, and
 * clears IsBusy. IsBusy raises PropertyChanged only when its value actually changes.
 */
using System;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace NordaLix.Xamarin {
    public class PullToRefreshViewModel: System.ComponentModel.INotifyPropertyChanged {
        private bool isBusy;
        public bool IsBusy {
            get { return isBusy; }
            set { 
                if (isBusy == value) return;
                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }
      
        private ICommand refreshCommand;
        public ICommand RefreshCommand {
            get {
                // The command is created on the first read and reused after that, so bindings
                // always see the same instance.
                return refreshCommand ?? (refreshCommand = new Command(async () => await ExecuteRefreshCommand()));
            }
        }
      
        private async System.Threading.Tasks.Task ExecuteRefreshCommand() {
            // Refresh requests that arrive while a refresh is running are ignored.
            if (IsBusy)
                return;
         
            IsBusy = true;
         
            Items.Clear();
         
            // The callback returns false, so the timer fires only once. This method returns before
            // the timer fires, which keeps IsBusy true for the full five seconds.
            Device.StartTimer(TimeSpan.FromSeconds(5), () => {
                for (int i = 0; i < 100; i++) {
                    Items.Add(DateTime.Now.AddMinutes(i).ToString("F"));
                }
         
                IsBusy = false;
                return false;
            });
        }
        public ObservableCollection<string> Items { get; set; }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName) 
        {
            if (PropertyChanged == null)
                return;
         
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        public PullToRefreshViewModel() {
            Items = new ObservableCollection<string>();
        }
    }
}
