/*
 * Wraps a system-tray NotifyIcon for a program that runs without a main window. The constructor
 * creates the icon, Display shows it with a tooltip and a context menu, and Dispose removes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

namespace PUSSoapApache
{
    class ProcessIcon : IDisposable
    {
        NotifyIcon ni;
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public ProcessIcon()
        {
            // Instantiate the NotifyIcon object.
            ni = new NotifyIcon();
             
        }
        public void Display()
        {
            ni.MouseClick += new MouseEventHandler(ni_MouseClick);
            ni.Icon = PUSSoapApache.Properties.Resources.PUSSoap_prod;
            ni.Text = "WEB Interface XML Serializacion";
            ni.Visible = true;
            // Display builds a new context menu through ContextMenus.Create each time it runs.
            ni.ContextMenuStrip = new ContextMenus().Create();
        }

        public void Dispose()
        {
            ni.Dispose();
        }

        void ni_MouseClick(object sender, MouseEventArgs e)
        {
        }



 


    }
}
