/*
 * Holds a title and a message string for display; each setter stores the new value and then passes
 * the property's name to the inherited OnPropertyChanged, even when the value is unchanged.
 */
using K.Core;

using K.Core.Models;

namespace K.WindowShell.Models
{
    public class AuthorizeModel : BaseModel
    {
        private string title;

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private string msg;
        public string Msg
        {
            get { return msg; }
            set
            {
                msg = value;
                OnPropertyChanged(nameof(Msg));
            }
        }
    }
}
