namespace PRNAndroid.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx: the tray icon and the test bitmap of the printer settings.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("PRNAndroid.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap bmp_test { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bmp_test"); } }
        internal static global::System.Drawing.Icon PUSSoap_prod { get { return (global::System.Drawing.Icon)ResourceManager.GetObject("PUSSoap_prod"); } }
    }
}
