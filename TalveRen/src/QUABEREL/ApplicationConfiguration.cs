namespace QUABEREL
{
    /// <summary>
    /// Start-up settings of the window, written out as newer WinForms templates generate them.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
