using System;
using System.Drawing;
using System.Windows.Forms;
using VelviDex;
using VelviDex.COM;
using VelviDex.TradCH;
using Xunit;

public class client
{
	public client()
	{
		ui.watch();
	}

	[Fact]
	public void login_opens_the_main_window_with_the_sites_canned_replies()
	{
		TalreNixMain main = ui.open("1001", "kefu1", "111111");
		try
		{
			Assert.Equal("1001", main.webid);
			Assert.Equal("kefu1", main.username);
			TreeView tree = ui.get<TreeView>(main, "treeView2");
			Assert.Equal("问候", tree.Nodes[0].Text);
			Assert.Equal("您好，欢迎光临，请问有什么可以帮您？", tree.Nodes[0].Nodes[0].Text);
		}
		finally
		{
			ui.quit(main);
		}
	}
}
