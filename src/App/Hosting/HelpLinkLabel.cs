using System.Windows.Forms;
using App.Diagnostics;

namespace App.Hosting
{
    /// <summary>A link in the program's sizes.</summary>
    public class HelpLinkLabel : LinkLabel
    {
        public ControlSize TextSize
        {
            set { Font = FontFactory.Create(value); }
        }
    }
}
