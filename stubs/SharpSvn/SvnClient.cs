// Stands in for SharpSvn, whose Win32 assembly Mono cannot load: hands the work to the svn client (Debian's subversion).
using System;
using System.Diagnostics;
using System.Net;
using System.Text;

namespace SharpSvn
{
	public class SvnAuthentication
	{
		public event EventHandler<Security.SvnSslServerTrustEventArgs> SslServerTrustHandlers;
		public NetworkCredential DefaultCredentials { get; set; }

		internal bool TrustServer ()
		{
			var e = new Security.SvnSslServerTrustEventArgs ();
			SslServerTrustHandlers?.Invoke (this, e);
			return !e.Cancel;
		}
	}

	public class SvnClient : IDisposable
	{
		public SvnAuthentication Authentication { get; } = new SvnAuthentication ();

		public bool Export (Uri from, string toPath)
		{
			var args = new StringBuilder ("export --quiet --non-interactive --no-auth-cache");
			NetworkCredential login = Authentication.DefaultCredentials;
			if (login != null)
				args.Append (" --username " + Quote (login.UserName) + " --password " + Quote (login.Password));
			if (from.Scheme == Uri.UriSchemeHttps && Authentication.TrustServer ())
				args.Append (" --trust-server-cert-failures=unknown-ca,cn-mismatch,expired,not-yet-valid,other");
			args.Append (" " + Quote (from.AbsoluteUri) + " " + Quote (toPath));
			var start = new ProcessStartInfo ("svn", args.ToString ()) { UseShellExecute = false, RedirectStandardError = true };
			using (Process svn = Process.Start (start)) {
				string error = svn.StandardError.ReadToEnd ();
				svn.WaitForExit ();
				// A failing export throws InvalidOperationException carrying svn's error text
				// here, where SharpSvn throws an SvnException.
				if (svn.ExitCode != 0)
					throw new InvalidOperationException (error.Trim ());
			}
			return true;
		}

		static string Quote (string text)
		{
			return "\"" + (text ?? "").Replace ("\\", "\\\\").Replace ("\"", "\\\"") + "\"";
		}

		/// <summary>
		/// Empty in this stub; SharpSvn's Dispose releases the client's native resources.
		/// </summary>
		public void Dispose ()
		{
		}
	}
}

namespace SharpSvn.Security
{
	public class SvnSslServerTrustEventArgs : EventArgs
	{
		public bool Cancel { get; set; } = true;
	}
}
