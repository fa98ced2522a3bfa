using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using IWshRuntimeLibrary;

namespace ShortcutExtractor
{
	class ShortcutExtractor
	{
		const string AUTOMAP_DIRECTORY_NAME = "automap3";
		const string OUTPUT_FILE_NAME = "shortcuts.txt";
		const int CSIDL_COMMON_STARTMENU = 0x16;  // All Users\Start Menu

		[DllImport("shell32.dll", EntryPoint = "SHGetSpecialFolderPath")]
		static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);
		
		static void Main(string[] args)
		{
			string commonProgramsDir = null;

			// Get the Programs folder for the current user
			string programsDir = Environment.GetFolderPath(
				Environment.SpecialFolder.Programs);

			string userProfileDir = Environment.GetEnvironmentVariable ("USERPROFILE");

			StreamWriter outputStream = null;

			DirectoryInfo startMenuUserDir = new DirectoryInfo (programsDir);
			DirectoryInfo startMenuCommonDir = null;

			StringBuilder commonStartMenuDir = new StringBuilder(260);
			// The return value is ignored, so on failure the buffer stays empty and the common
			// path becomes just "\Programs".
			SHGetSpecialFolderPath(IntPtr.Zero, commonStartMenuDir, CSIDL_COMMON_STARTMENU, false);
			// CSIDL_COMMON_STARTMENU gives the Start Menu root, so Programs is appended to match
			// the per-user folder.
			commonProgramsDir = commonStartMenuDir.ToString () + @"\Programs";
			startMenuCommonDir = new DirectoryInfo(commonProgramsDir);

			// Create the automap directory in the user's home directory if it doesn't exist
			DirectoryInfo automapDir = new DirectoryInfo (userProfileDir + "\\" + AUTOMAP_DIRECTORY_NAME);

			if (automapDir.Exists == false) {
				automapDir.Create ();
			}

			// StreamWriter overwrites any earlier shortcuts.txt; the directory must exist first,
			// hence the Create above.
			outputStream = new StreamWriter (userProfileDir + @"\" + AUTOMAP_DIRECTORY_NAME + @"\" + OUTPUT_FILE_NAME);
			try {
				outputStream.WriteLine (programsDir);
				outputStream.WriteLine (commonProgramsDir);
				// The two folder paths come first, then this header, so data rows start on the third
				// line.
				outputStream.WriteLine ("shortcut\ttarget\ticon\tdescription\targuments");

				listShortcuts (startMenuUserDir, outputStream);
				listShortcuts (startMenuCommonDir, outputStream);
			}
			finally
			{
				outputStream.Close ();
			}
		}

		/// <summary>
		/// Recurses depth-first: shortcuts in this folder are written before those of its
		/// subfolders.
		/// </summary>
		static void listShortcuts(DirectoryInfo directory, StreamWriter outputStream)
		{
			// Get the files (shortcut .lnk links) in the directory only at the root directory
			FileInfo[] shortcuts = directory.GetFiles ("*.lnk");

			foreach (FileInfo aShortcut in shortcuts) 
			{
		        // A separate WshShell is created for each shortcut file.
		        WshShell wshShell = new WshShell();
		        IWshRuntimeLibrary.IWshShortcut lnk = (IWshRuntimeLibrary.WshShortcut)
		            wshShell.CreateShortcut(aShortcut.FullName);

				// A shortcut whose properties throw a COMException is skipped without writing a
				// row.
				try {
					// Write the file
					outputStream.WriteLine (lnk.FullName + "\t" + lnk.TargetPath + "\t" +
						lnk.IconLocation + "\t" + lnk.Description + "\t" + lnk.Arguments);
				} 
				catch (COMException)
				{
				}
			}

			// Get all subdirectories in a start menu folder. e.g.: root of All Users\Start Menu or a
			// subfolder. Then for each folder in this list, call the listShortcuts function
			DirectoryInfo[] folders = directory.GetDirectories ();

			foreach (DirectoryInfo aFolder in folders) 
			{
				listShortcuts (aFolder, outputStream);
			}
		}
	}
}
