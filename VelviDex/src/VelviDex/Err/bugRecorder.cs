/*
 * Appends error text to a log file, by default err\err.txt under the application folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace VelviDex.Err
{
	/// <summary>
	/// bugRecorder 的摘要说明。
	/// </summary>
	public class bugRecorder
	{
		public bugRecorder()
		{
        }
        
        internal static void debug(string s)
        {
            string solveFilepath = Application.StartupPath;//获取当前执行文件的目录
            // Cuts the path at the first \bin, so a startup path such as C:\app\bin\Debug becomes
            // C:\app; without \bin the startup folder itself is used.
            int p = solveFilepath.IndexOf("\\bin");
            if (p >= 0)
            {
                int len = solveFilepath.Length - p;
                solveFilepath = solveFilepath.Remove(p, len);//获取应用程序目录
            }
            solveFilepath += "\\err\\err.txt";
            debug(s, solveFilepath);
        }

        internal static void debug(string s, string filename)
        {
            // Opens the file in append mode and creates it if absent, but the folder must already
            // exist or the constructor throws. Each entry is a banner line, the time, the text and
            // a separator.
            using (StreamWriter sw = new StreamWriter(filename, true))
            {
                sw.Write("\nDordazo Err Recorder System ,EMAIL:errors@mail.example; MSN:errors@messenger.example\n");
                sw.WriteLine("出错时间{0}", DateTime.Now);
                sw.WriteLine("{0}", s);
                sw.WriteLine("-------------------------------------------");
                sw.Flush();
                sw.Close(); 
            }
        }
	}
}
