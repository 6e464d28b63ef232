using System.Windows.Forms;

namespace App.Dialogs
{
    public class CheckBoxControl : CheckBox
    {
        public CheckBoxControl()
        {
            AutoSize = true;
        }
    }
}
