using System.Drawing;
using System.Windows.Forms;
using App.Diagnostics;

namespace App.Dialogs
{
    /// <summary>A heading: bold, in the large size.</summary>
    public class HeaderLabel : Label
    {
        public HeaderLabel()
        {
            AutoSize = true;
            Font = new Font(FontFactory.Create(ControlSize.Large), FontStyle.Bold);
        }
    }
}
