/*
 * Shows a modal loading form over the owner, handing it the work delegate plus one dynamic object
 * holding that form and the optional argument; once the dialog closes, any exception the form
 * reports is rethrown to the caller.
 */
using System.Threading;
using System.Windows.Forms;

namespace midevel.LoadingControl
{
    public static class LoadingHelper
    {
        public static void ShowLoading(string message, Form ownerForm, ParameterizedThreadStart work,object workArg=null)
        {
            FrmLoading loadingForm = new FrmLoading(message, ownerForm);
            dynamic h=new System.Dynamic.ExpandoObject();
            h.Form = loadingForm;
            h.WorkArg=workArg;
            loadingForm.SetWorkAction(work,h);
            loadingForm.ShowDialog(ownerForm);
            if (loadingForm.WorkException != null)
            {
                throw loadingForm.WorkException;
            }
        }
    }
}
