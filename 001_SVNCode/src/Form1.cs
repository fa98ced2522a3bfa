/*
 * Shows a small login window prefilled with the stored user name; pressing OK or Enter copies both
 * boxes into Program's shared fields and closes the window.
 */
using System.Windows.Forms;

namespace SVNCode
{
	/// <summary>
	/// Asks for the SVN login; OK keeps it in Program.userName and Program.password.
	/// </summary>
	public class Form1 : Form
	{
		TextBox userBox = new TextBox ();
		TextBox passwordBox = new TextBox ();

		public Form1 ()
		{
			Text = "SVN login";
			userBox.Text = Program.userName;
			userBox.SetBounds (10, 10, 200, 20);
			passwordBox.UseSystemPasswordChar = true;
			passwordBox.SetBounds (10, 40, 200, 20);
			Button ok = new Button ();
			ok.Text = "OK";
			ok.SetBounds (10, 70, 75, 25);
			// Closing the window any other way leaves Program's fields unchanged.
			ok.Click += delegate {
				Program.userName = userBox.Text;
				Program.password = passwordBox.Text;
				Close ();
			};
			AcceptButton = ok;
			Controls.AddRange (new Control[] { userBox, passwordBox, ok });
		}
	}
}
