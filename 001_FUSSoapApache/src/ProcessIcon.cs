using System;
using System.Windows.Forms;
using System.Security.Permissions;

namespace FUSSoapApache
{
    /// <summary>
    /// Odgovoran za prikaz NotifyIcon-a u task bar-u za Windows XP i novije.
    /// </summary>
    class ProcessIcon : IDisposable
    {
        /// <summary>
        /// NotifyIcon objekt reprezentira ikonu koja ce se nalaziti u desnom kutu statusne trake.
        /// </summary>
        private NotifyIcon ni;

        /// <summary>
        /// Konstruktor klase ProcessIcon
        /// </summary>
        [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
        public ProcessIcon()
        {
            // Instanciraj NotifyIcon
            ni = new NotifyIcon();
        }

        /// <summary>
        /// Prikazuje ikonu u statusnoj traci Windows-a
        /// </summary>
        public void Display()
        {
            // Podesi click event
            ni.MouseClick += new MouseEventHandler(ni_MouseClick);
            // Podesi ikonu
            ni.Icon = Properties.Resources.FUSSoap_prod;
            // Podesi tekst koji ce biti prikazan kada se stavi mis preko ikone
            ni.Text = "WEB Interface izmenjava računa";
            // Prikazi ikonu
            ni.Visible = true;
            // Kontekstni izbornik
            ni.ContextMenuStrip = new ContextMenus().Create();

        }
        /// <summary>
        /// Oslobađa ikonu
        /// </summary>
        public void Dispose()
        {
            // Disposing removes the icon from the notification area. Program relies on its using
            // block to do this once the message loop ends.
            ni.Dispose();
        }

        #region NotifyIcon Events

        /// <summary>
        /// Podesavanje dogadjaja za klik nad ikonom u desnom kutu
        /// </summary>
        private void ni_MouseClick(object sender, MouseEventArgs e)
        {
            // A left click does nothing. NotifyIcon shows the ContextMenuStrip set in Display on a
            // right click.
            if (e.Button == MouseButtons.Left)
            {
            }
        }

        #endregion
    }
}
