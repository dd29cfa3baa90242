// Stand-in for the online updater (在线升级): the desk program starts updateTalreNix.exe from beside
// itself. There is no update server here; this one only shows that it was started.
using System;
using System.Windows.Forms;

class updateTalreNix
{
	[STAThread]
	static void Main()
	{
		MessageBox.Show("在线升级程序已启动。\n(stand-in: there is no update server here)", "在线升级");
	}
}
