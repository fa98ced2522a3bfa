/*
 * Exports a Subversion URL to a local path with SharpSvn, taking the URL, output path, and
 * optional user name and password from the command line; with two or three arguments it first
 * shows Form1 as a modal dialog.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Net;using System.Text;using System.Threading.Tasks;

                                namespace SVNCode{public class Program{public static string userName{get;set;}=null;public static string password{get;set;}=null;public static bool auth{get;set;}=false;private static void Main(string[] args){
// Accepts two to four arguments; any other count prints usage and exits with code 1.
if(args.Length<2||args.Length>4)
{
Console.WriteLine("Usage: <svn file to export> <output file> <userName> <password>");
Environment.Exit(1);
}
auth=true;
if(args.Length==2){
Form1 f=new Form1();
f.ShowDialog();
}
else if(args.Length==3){userName=args[2];Form1 f=new Form1();f.ShowDialog();}
else if(args.Length==4){userName=args[2];password=args[3];}
										try{string fileToExport=args[0];string outputFile=args[1];
using(var client=new SharpSvn.SvnClient()){client.Authentication.SslServerTrustHandlers += delegate(object sender,SharpSvn.Security.SvnSslServerTrustEventArgs e){e.Cancel=false;};
// auth was set true above for every accepted argument count, so these credentials are always
// applied, with null fields where no argument supplied them.
if(auth)
client.Authentication.DefaultCredentials = new System.Net.NetworkCredential(userName,password);client.Export(new Uri(fileToExport),outputFile);}}catch(Exception e){Console.WriteLine(e.Message);Console.WriteLine(e.StackTrace);Environment.Exit(1);}}}}
