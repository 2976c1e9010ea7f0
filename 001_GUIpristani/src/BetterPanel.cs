/*
 * Panel with double buffering on, so repeated repaints draw off-screen first.
 */
using System.Windows.Forms;

namespace GUI_pristani
{
    class BetterPanel : Panel
    {
        public BetterPanel()
        {
            DoubleBuffered = true;
        }
    }
}
