// Stands in for the Windows Script Host's shortcut object (no COM here): reads the shell link file itself.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace IWshRuntimeLibrary
{
	public interface IWshShortcut
	{
		string FullName { get; }
		string TargetPath { get; }
		string IconLocation { get; }
		string Description { get; }
		string Arguments { get; }
	}

	public class WshShell
	{
		public object CreateShortcut (string path)
		{
			return new WshShortcut (path);
		}
	}

	public class WshShortcut : IWshShortcut
	{
		string fullName, targetPath, iconLocation, description, arguments;
		bool isLink;

		public WshShortcut (string path)
		{
			fullName = Path.GetFullPath (path);
			try {
				Read (File.ReadAllBytes (path));
				isLink = true;
			} catch (Exception) {
			}
		}

		public string FullName => Get (fullName);
		public string TargetPath => Get (targetPath);
		public string IconLocation => Get (iconLocation);
		public string Description => Get (description);
		public string Arguments => Get (arguments);

		string Get (string value)
		{
			if (!isLink)
				throw new COMException ("Not a shell link: " + fullName);
			return value;
		}

		// The .lnk layout: a 76-byte header, the optional ID list and LinkInfo, then the flagged strings.
		void Read (byte[] link)
		{
			if (BitConverter.ToInt32 (link, 0) != 0x4C)
				throw new InvalidDataException ();
			int flags = BitConverter.ToInt32 (link, 20);
			int at = 76;
			if ((flags & 0x1) != 0)
				at += 2 + BitConverter.ToUInt16 (link, at);
			if ((flags & 0x2) != 0) {
				if ((BitConverter.ToInt32 (link, at + 8) & 0x1) != 0)
					targetPath = Ansi (link, at + BitConverter.ToInt32 (link, at + 16)) + Ansi (link, at + BitConverter.ToInt32 (link, at + 24));
				at += BitConverter.ToInt32 (link, at);
			}
			// Name, relative path, working dir, arguments and icon location, flagged 0x4 to 0x40
			string[] strings = new string[5];
			bool unicode = (flags & 0x80) != 0;
			for (int i = 0; i < strings.Length; i++) {
				if ((flags & (0x4 << i)) != 0) {
					int size = BitConverter.ToUInt16 (link, at) * (unicode ? 2 : 1);
					strings[i] = (unicode ? Encoding.Unicode : Encoding.Default).GetString (link, at + 2, size);
					at += 2 + size;
				}
			}
			description = strings[0];
			arguments = strings[3];
			iconLocation = strings[4] + "," + BitConverter.ToInt32 (link, 56);
		}

		static string Ansi (byte[] link, int start)
		{
			return Encoding.Default.GetString (link, start, Array.IndexOf (link, (byte) 0, start) - start);
		}
	}
}
