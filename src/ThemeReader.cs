using System.Drawing;

namespace CrimpControlSoftware
{
    /// <summary>
    /// The colours the pages' Load handlers give their controls: the system colours of the
    /// current theme.
    /// </summary>
    public class ThemeReader
    {
        public Color backPanel = SystemColors.Window;
        public Color forePanel = SystemColors.WindowText;
        public Color backControl = SystemColors.Window;
        public Color foreChild = SystemColors.ControlText;
        public Color backText = SystemColors.Window;
        public Color foreText = SystemColors.WindowText;
        public Color backButton = SystemColors.Control;
        public Color foreButton = SystemColors.ControlText;
    }
}
