/*
 * Holds one entry with an index, a display name and a visibility flag, raising PropertyChanged
 * with the property's name from every setter so bound views refresh. Setters raise the event even
 * when the new value equals the old one, and IsVisual starts as true.
 */
using System;
using System.ComponentModel;

namespace K.Controls.Controls.DatePicker
{
    public class DataEx : INotifyPropertyChanged
    {
        private int index;
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private bool isVisual = true;
        public bool IsVisual
        {
            get { return isVisual; }
            set
            {
                isVisual = value;
                OnPropertyChanged("IsVisual");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
