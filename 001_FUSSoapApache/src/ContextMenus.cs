/*
 * Builds a context menu whose items open a modal settings dialog or an about box, restart the
 * application or exit it. Each dialog handler sets its bool flag for as long as its dialog is
 * shown, so a second click on the same item while the dialog is open returns at once instead of
 * opening another copy. The flag is cleared only after ShowDialog returns and the dialog is
 * disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FUSSoapApache.Properties;


namespace FUSSoapApache
{
    class ContextMenus
    {
        /// <summary>
        /// True only while the about box is showing; About_Click checks it to keep a single open
        /// instance.
        /// </summary>
        bool isAboutLoaded = false;

        bool isPuPassword1Loader = false;
        bool isPuPassword2Loader = false;
        bool isPuPassword4Loader = false;
        public ContextMenus()
        {

        }
        /// <summary>
        /// Returns a new strip on each call, with handlers bound to this instance, so the guard
        /// flags belong to this ContextMenus object.
        /// </summary>
        public ContextMenuStrip Create()
        {
            ContextMenuStrip p = new ContextMenuStrip();

            ToolStripMenuItem newItem;
            ToolStripSeparator newsep;



            newItem = new ToolStripMenuItem();
            newItem.Text = "Nastavitve";
            newItem.Click += new System.EventHandler(PUPassword1_Click);
            newItem.Image = Resources.pwdkey;
            p.Items.Add(newItem);
            newsep = new ToolStripSeparator();
            p.Items.Add(newsep);

            newsep = new ToolStripSeparator();
            p.Items.Add(newsep);
            newItem = new ToolStripMenuItem();
            newItem.Text = "Vizitka";
            newItem.Click += new System.EventHandler(About_Click);
            newItem.Image = Resources.About;
            p.Items.Add(newItem);
            newItem = new ToolStripMenuItem();
            newItem.Text = "Ponovni zagon";
            newItem.Click += new EventHandler(Restart_Click);
            newItem.Image = Resources.Http64;
            p.Items.Add(newItem);
            newsep = new ToolStripSeparator();
            p.Items.Add(newsep);
            newItem = new ToolStripMenuItem();
            newItem.Text = "Izhod";
            newItem.Click += new System.EventHandler(Exit_Click);
            newItem.Image = Resources.Exit;
            p.Items.Add(newItem);

            return p;
        }

        /// <summary>
        /// ExchangeParameters.iPwdCall is set to 1 before the dialog is constructed, so the value
        /// is already in place while the dialog is built and shown.
        /// </summary>
        void PUPassword1_Click(Object sender, System.EventArgs e)
        {
            if (!isPuPassword1Loader)
            {
                ExchangeParameters.iPwdCall = 1;
                isPuPassword1Loader = true;
                // ShowDialog blocks until the dialog closes, and the using block disposes the
                // dialog before the flag is reset.
                using (PU_PWD pwd = new PU_PWD()) pwd.ShowDialog();
                isPuPassword1Loader = false;
            }
        }

        void PUPasswordBook_Click(Object sender, System.EventArgs e)
        {
            if (!isPuPassword2Loader)
            {
                ExchangeParameters.iPwdCall = 44;
                isPuPassword2Loader = true;
                using (PU_PWD pwd = new PU_PWD()) pwd.ShowDialog();
                isPuPassword2Loader = false;
            }
        }

        void PUPassword4_Click(Object sender, System.EventArgs e)
        {
            if (!isPuPassword4Loader)
            {
                ExchangeParameters.iPwdCall = 4;
                isPuPassword4Loader = true;
                using (PU_PWD pwd = new PU_PWD()) pwd.ShowDialog();
                isPuPassword4Loader = false;
            }
        }


        void Restart_Click(Object sender, System.EventArgs e)
        {
            // The text is passed to AppHelpers.RestartAppItself as the restart reason.
            AppHelpers.RestartAppItself("Restarted by operater");
        }

        void About_Click(Object sender, System.EventArgs e)
        {
            if (!isAboutLoaded)
            {
                isAboutLoaded = true;
                using (AboutBox about = new AboutBox()) about.ShowDialog();
                isAboutLoaded = false;
            }
        }

        void Exit_Click(Object sender, System.EventArgs e)
        {
            // Ends the application's message loops, which closes its open forms.
            Application.Exit();
        }

    }
}
