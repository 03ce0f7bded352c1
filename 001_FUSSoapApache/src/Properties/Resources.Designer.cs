namespace FUSSoapApache.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx: the tray and menu images and the tray icon.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("FUSSoapApache.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap pwdkey { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("pwdkey"); } }
        internal static global::System.Drawing.Bitmap About { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("About"); } }
        internal static global::System.Drawing.Bitmap Http64 { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Http64"); } }
        internal static global::System.Drawing.Bitmap Exit { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Exit"); } }
        internal static global::System.Drawing.Icon FUSSoap_prod { get { return (global::System.Drawing.Icon)ResourceManager.GetObject("FUSSoap_prod"); } }
    }
}
