using System;
using System.IO;
using Microsoft.Xna.Framework;



namespace talvoVan
{
#if WINDOWS || LINUX
    /// <summary>
    /// The main class.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                GameMain.Instance.Run();
            }
            catch(Exception e)
            {
                StreamWriter file = new StreamWriter("crash.txt");
                file.WriteLine(e.Message);
                file.WriteLine(e.StackTrace);
                file.WriteLine(e.TargetSite);
                file.WriteLine(e.Source);
                file.Close();
            }
        }
    }
#endif
}
