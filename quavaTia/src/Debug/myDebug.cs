using System;
using System.Web;
using System.IO;

namespace quavaTia.Debug
{
	/// <summary>
	/// Summary description for Debug.
	/// </summary>
	public class myDebug
	{
		public myDebug()
		{
		}

		/// <summary>
		/// write the error log to a ditionary for further debug.  The output file wil be Errfolder/err.txt under the application root.
		/// </summary>
		/// <param name="s">the error message</param>
		public static void debug(string s)
		{
			log(s,"Errfolder/err.txt");

		}

		/// <summary>
		/// write the error log.
		/// </summary>
		/// <param name="logMessage">Error message</param>
		/// <param name="filename">file name.relative path</param>
		private static void log(string logMessage,string filename)
		{
			// File.AppendText creates err.txt if it is missing, but not Errfolder, so that folder
			// must already exist under the application root.
			StreamWriter w = File.AppendText( HttpRuntime.AppDomainAppPath + filename);
			w.Write("\nEvrezo Log Entry:");
			// The timestamp arguments are swapped, so the full current date and time comes first,
			// then the long date.
			w.WriteLine("{1}{0}",DateTime.Now.ToLongDateString(), DateTime.Now);
			w.WriteLine("{0}",logMessage);
			w.WriteLine ("_________________________");
			w.Flush();
			w.Close();
		}
	}
}
