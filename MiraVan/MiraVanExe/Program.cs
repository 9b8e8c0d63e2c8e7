// Start of MiraVanExe.exe: the Manager runs "MiraVanExe.exe /Auto" (operation 8) and nothing held
// this start. It runs one automatic update check with MiraVan.dll and ends.
namespace QUABEREL.Update
{
    static class MiraVanExe
    {
        static void Main(string[] args)
        {
            MiraVan miraVan = new MiraVan(true);
            miraVan.Start(true);
            miraVan.Stop();
        }
    }
}
