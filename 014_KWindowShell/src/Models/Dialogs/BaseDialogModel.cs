/*
 * Dialog base state: only ViewName raises change notification; Value and Txt are plain
 * auto-properties, with Txt starting empty and Value null.
 */
using K.Core.Models;

namespace K.WindowShell.Models.Dialogs
{
    public class BaseDialogModel : BaseModel
    {
        string viewName;
        public string ViewName
        {
            get { return viewName; }
            set
            {
                viewName = value;
                OnPropertyChanged(nameof(ViewName));
            }
        }
        public string Value { get; set; }

        public string Txt { get; set; } = "";
    }
}
