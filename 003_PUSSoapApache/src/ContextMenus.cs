/*
 * Builds the tray icon's context menu. The Configuration item opens the password prompt in front
 * of the settings, and Exit ends the application's message loop.
 */
using System;
using System.Windows.Forms;

namespace PUSSoapApache
{
    /// <summary>
    /// Tray menu: the settings behind the password prompt, and the exit. A copy of 001's
    /// ContextMenus with this program's items.
    /// </summary>
    class ContextMenus
    {
        /// <summary>
        /// Blocks a second prompt from opening while one is already showing. ShowDialog blocks
        /// inside the click handler, so the flag clears only after the prompt closes.
        /// </summary>
        bool isPuPassword1Loader = false;

        public ContextMenuStrip Create()
        {
            ContextMenuStrip p = new ContextMenuStrip();

            ToolStripMenuItem newItem;
            ToolStripSeparator newsep;

            newItem = new ToolStripMenuItem();
            newItem.Text = "Configuration";
            newItem.Click += new System.EventHandler(PUPassword1_Click);
            p.Items.Add(newItem);
            newsep = new ToolStripSeparator();
            p.Items.Add(newsep);
            newItem = new ToolStripMenuItem();
            newItem.Text = "Exit";
            newItem.Click += new System.EventHandler(Exit_Click);
            p.Items.Add(newItem);

            return p;
        }

        void PUPassword1_Click(Object sender, System.EventArgs e)
        {
            if (!isPuPassword1Loader)
            {
                // PU_PWD opens the settings only when this is 1, and it resets the value to 0 on
                // every confirm, so it is set again before each prompt.
                ExportParams.iPwdCall = 1;
                isPuPassword1Loader = true;
                using (PU_PWD pwd = new PU_PWD()) pwd.ShowDialog();
                isPuPassword1Loader = false;
            }
        }

        void Exit_Click(Object sender, System.EventArgs e)
        {
            Application.Exit();
        }
    }
}
