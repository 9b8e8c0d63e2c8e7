/*
 * Small file-system helpers that fail quietly: DeleteFile retries a delete that may be blocked by
 * a short-lived lock, and CreateFolder makes a directory only when it is absent and ignores any
 * error.
 */
using System;
using System.IO;
using System.Threading;

namespace QUABEREL.Agent.Functions
{
    public class FileHelper
    {
      public static void DeleteFile(string fileName)
      {         
        if (File.Exists(fileName))
        {
          try
          {
            // Up to ten attempts, 100 ms apart, about one second in all; even counts use
            // File.Delete and odd ones FileInfo.Delete, so attempt one (10) calls File.Delete and,
            // if that throws, attempt two (9) calls FileInfo.Delete.
            int iValue = 10;
            while (iValue > 0)
            {
              try
              {
                if (iValue % 2 == 0)
                {
                  File.Delete(fileName);
                }
                else
                {
                  FileInfo fi = new FileInfo(fileName);
                  fi.Delete();
                }
              }
              catch
              {
                // Every exception from either delete lands here; after the tenth failure the loop
                // ends and the method returns without reporting that the file still exists.
                iValue--;
                Thread.Sleep(100);
                continue;
              }
              break;
            }
          }
          catch (System.UnauthorizedAccessException ex) 
          { 
            throw ex; 
          }
        } 
      }
      
      public static void CreateFolder(string directoryName)
      {
        // Any failure, such as an invalid path or missing rights, is swallowed, so callers cannot
        // tell from this call whether the folder now exists.
        try
        {
          if (!Directory.Exists(directoryName))
          {
            Directory.CreateDirectory(directoryName);
          }
        } 
        catch 
        { 
        }
      }
    }
}
