using System.ComponentModel;

namespace K.Core.Models
{
    /// <summary>
    /// Base of the bindable models: raises PropertyChanged for the named property.
    /// </summary>
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
