using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Diagnostics
{
    public enum ControlSize
    {
        Normal,
        Medium,
        Large
    }

    /// <summary>
    /// Colour roles and text alignments of labels and fields.
    /// </summary>
    public enum ContentAlignmentKind
    {
        Foreground,
        Background,
        Caption,
        Field,
        Warning,
        Heading,
        Left,
        Center,
        TopLeft,
        MiddleLeft,
        MiddleCenter,
        MiddleRight
    }

    public enum FontFamilyKind
    {
        Symbols,
        Warning,
        Menu,
        Edit
    }

    public static class FontFactory
    {
        public static Font Create(ControlSize size) =>
            new Font(StringTable.CachedText102(), size == ControlSize.Large ? 11.25F : size == ControlSize.Medium ? 9.75F : 9F);
    }

    public static class ThemeColors
    {
        public static Color ForRole(ContentAlignmentKind role)
        {
            switch (role)
            {
                case ContentAlignmentKind.Background: return Color.White;
                case ContentAlignmentKind.Warning: return Color.Red;
                case ContentAlignmentKind.Heading: return Color.FromArgb(48, 112, 176);
                default: return Color.FromArgb(76, 74, 72);
            }
        }
    }

    /// <summary>
    /// Colours of the side button panel.
    /// </summary>
    public class SidePanelColors
    {
        public static SidePanelColors Current { get; } = new SidePanelColors();

        public Color ForeColor() => ThemeColors.ForRole(ContentAlignmentKind.Foreground);

        public Color BackColor() => Color.FromArgb(232, 238, 244);
    }

    public static class ResourceLoader
    {
        // The splash image: a blank placeholder of the splash size.
        public static object SplashImage() => new Bitmap(500, 300);
    }

    public static class WindowFlasher
    {
        /// <summary>
        /// Draws the user's attention to the window by activating it; false if the handle is no
        /// window of this program.
        /// </summary>
        public static bool FlashWindow(IntPtr handle, int count)
        {
            var form = Control.FromHandle(handle) as Form;
            if (form == null) return false;
            form.Activate();
            return true;
        }
    }
}
