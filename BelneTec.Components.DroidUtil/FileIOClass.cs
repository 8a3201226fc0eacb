using System;
using System.IO;
using Android.Widget;
using Android.Content;
using Android.Hardware;
using Android.App;
using Java.Nio;
using Android.Media;
using Android.OS;
using System.Security.Cryptography;

namespace BelneTec.Components.DroidUtil
{
	/// <summary>
	/// File I/O 
	/// </summary>
	public class FileIOClass
	{
		public FileIOClass ()
		{
		}
		/// <summary>
		/// File Path 為 App 的 Personal 資料夾
		/// </summary>
		/// <param name="pFileName">檔名.副檔名</param>
		/// <param name="pContent">檔案內容</param>
		public static void writeFile(string pFileName, string pContent){ 
			// SpecialFolder.Personal maps to the app's private files folder, so other apps cannot
			// read these files.
			var documentsPath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal); 
			var filePath = Path.Combine (documentsPath, pFileName); 
			// Creates the file or replaces its whole content.
			System.IO.File.WriteAllText (filePath, pContent); 
		} 
		/// <summary>
		/// read File
		/// </summary>
		/// <returns>The file.</returns>
		/// <param name="pFileName">檔名.副檔名</param>
		public static string readFile(string pFileName){
			var documentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			var filePath = Path.Combine (documentPath, pFileName);

			var text = "";
			// A missing file gives an empty string, so an absent file and an empty one look the
			// same.
			if (System.IO.File.Exists (filePath)) {
				text = System.IO.File.ReadAllText (filePath);
			}
			return text;
		}
	}
}
