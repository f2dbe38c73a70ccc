/*
 * Gives view models a PropertyChanged event. OnPropertyChanged raises it with the given name and
 * does nothing when there are no subscribers.
 */
using System.ComponentModel;

namespace DazzleUI2.Demo.pages.ViewModel
{
    class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }


}
