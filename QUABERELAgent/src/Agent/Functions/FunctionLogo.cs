/*
 * Loads a logo image from a file and falls back to the supplied default when the file is missing
 * or cannot be decoded as an image.
 */
using Infragistics.Win.UltraWinTabControl;
using System.IO;
using System.Drawing;
using Infragistics.Win;

namespace QUABEREL.Agent.Functions
{
  public class FunctionLogo
  {
    //------------------------------------------------------------------------------
    public static Image byteArrayToImage(string fileForLogo, Image defaultLogo)
    {
      if (File.Exists(fileForLogo))
      {
        try
        {
          // Reading all bytes first leaves the file itself unlocked; the MemoryStream is not
          // disposed, because GDI+ needs the source stream of an Image from FromStream for the
          // image's whole lifetime.
          byte[] bytes = File.ReadAllBytes(fileForLogo);
          MemoryStream ms = new MemoryStream(bytes);
          Image image = Image.FromStream(ms);
          return image;
        }
        catch
        {
          return defaultLogo;
        }
      }
      else return defaultLogo;
    }
  }
}
