using System.Windows.Forms;

namespace App.Dialogs
{
    /// <summary>A group of options under a caption.</summary>
    public class OptionGroupBox : GroupBox
    {
        public string Caption
        {
            set { Text = value; }
        }
    }
}
