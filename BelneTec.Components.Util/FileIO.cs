using System;
using System.IO;

namespace BelneTec.Components.Util
{
    /// <summary>
    /// Both methods resolve names against the user's Personal folder, so a name written here is
    /// found by readFile.
    /// </summary>
    public class FileIO
    {
        /// <summary>
        /// Write the file to disk.
        /// </summary>
        public static void writeFile(string pFileName, string pContent)
        {
            //get the special folder where you want to store them
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            //combine the two together
            string FileName = Path.Combine(folder, pFileName);

            //write the file
            File.WriteAllText(FileName, pContent);
        }
        
        /// <summary>
        /// 讀取特定檔案內容。
        /// </summary>
        public static string readFile(string pFileName)
        {
            //get the special folder where you want to store them
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            //combine the two together
            string FileName = Path.Combine(folder, pFileName);

            // A missing file yields an empty string rather than an exception, so callers cannot
            // tell a missing file from an empty one.
            string content = "";

            //check if the file exists
            if (File.Exists(FileName))
            {
                content = File.ReadAllText(FileName);
            }

            return content;
        }
    }
}
