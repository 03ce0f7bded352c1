using PRNAndroid.Properties;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing;

namespace PRNAndroid 
{
    /// <summary>
    /// Custom process icon.
    /// </summary>
    class ProcessIcon : IDisposable
    {
        private NotifyIcon ni;

        /// <summary>
        /// Constructor.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public ProcessIcon()
        {
            ni = new NotifyIcon();
        }

        /// <summary>
        /// Each call adds another MouseClick handler and creates a new context menu, so it is meant
        /// to be called once per icon.
        /// </summary>
        public void Display()
        {
            ni.MouseClick += new MouseEventHandler(ni_MouseClick);
            ni.Icon = Resources.PUSSoap_prod;
            ni.Text = "POS PRINTANJE INTERFACE - ANDROID";
            ni.Visible = true;
         
            // The menu is attached after the icon becomes visible, so right-click shows it from
            // then on.
            ni.ContextMenuStrip = new ContextMenus().Create();
        }

        // This is called for both left and right click - it doesn't
        // seem to be possible to filter to the right click only
        private void ni_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Without this, the tray icon can linger until the mouse passes over it.
        /// </summary>
        public void Dispose()
        {
            // When the application closes, this will remove the icon from the system tray immediately.
            ni.Dispose();
        }
    }
}
