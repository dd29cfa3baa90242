using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VelviDex;
using VelviDex.COM;
using VelviDex.TradCH;
using Xunit;

/// <summary>the agent's chat jobs in the main window, against the chat server stand-in</summary>
public class client
{
	/// <summary>
	/// A separate CHService from the window's own, used to write and read chat messages directly.
	/// </summary>
	CHService ch;
	/// <summary>the chat service at a port where nothing answers: the network is down</summary>
	const string closed = "http://127.0.0.1:1/chat/CHService.asmx";

	public client()
	{
		ui.watch();
		ch = new CHService();
	}

	/// <summary>waits until the main window's 在线客户 tab lists the chat</summary>
	static ListViewItem listed(TalreNixMain main, int charid)
	{
		ui.get<TabControl>(main, "tabControl1").SelectedIndex = 1;
		ListView list = ui.get<ListView>(main, "listView1");
		ListViewItem item = null;
		// The condition keeps the found item in the captured variable; it is true once a row whose
		// SubItems[1] holds the chat number appears.
		ui.pump(() => (item = list.Items.Cast<ListViewItem>().FirstOrDefault(i => i.SubItems[1].Text == charid.ToString())) != null);
		return item;
	}

	/// <summary>takes the chat as the context menu's 接受用户 does</summary>
	static void take(TalreNixMain main, int charid)
	{
		listed(main, charid).Selected = true;
		ui.click(main, "menuItem_receiveuser_Click");
		// Taking must make this chat current, and the jobs that follow send into main.charid's
		// chat.
		Assert.Equal(charid, main.charid);
	}

	/// <summary>kefu1 of site 1001 takes a new chat of the visitor, then does the job in it</summary>
	static void chatting(string guest, Action<TalreNixMain, int> job)
	{
		ui.opened("1001", "kefu1", "111111", main =>
		{
			int charid = ui.newchat("1001", guest);
			take(main, charid);
			job(main, charid);
		});
	}

	/// <summary>clicks the toolbar's button of that index</summary>
	static void press(TalreNixMain main, int button)
	{
		ToolBar toolbar = ui.get<ToolBar>(main, "toolbar");
		// The handler is called directly with the button at that index. In these tests 1 opens the
		// font dialog, 3 saves the transcript, 5 opens the web page sender and 6 uploads a file.
		ui.call(main, "toolbar_ButtonClick", toolbar, new ToolBarButtonClickEventArgs(toolbar.Buttons[button]));
	}

	mess last(int charid)
	{
		// Reads the chat's messages again on each call and returns the newest; an empty chat
		// throws IndexOutOfRangeException.
		mess[] all = mess.Parse(ch.ReadAllMsgw(charid));
		return all[all.Length - 1];
	}

	[Fact]
	public void login_opens_the_main_window_with_the_sites_canned_replies()
	{
		ui.opened("1001", "kefu1", "111111", main =>
		{
			Assert.Equal("1001", main.webid);
			Assert.Equal("kefu1", main.username);
			TreeView tree = ui.get<TreeView>(main, "treeView2");
			Assert.Equal("问候", tree.Nodes[0].Text);
			Assert.Equal("您好，欢迎光临，请问有什么可以帮您？", tree.Nodes[0].Nodes[0].Text);
		});
	}

	[Fact]
	public void login_refuses_a_wrong_password_and_an_empty_field()
	{
		login l = new login();
		l.Show();
		ui.get<TextBox>(l, "webidBox").Text = "1001";
		ui.get<TextBox>(l, "usernameBox").Text = "kefu1";
		ui.get<TextBox>(l, "passwordBox").Text = "wrong";
		ui.click(l, "button1_Click");
		Assert.Equal("客服名称或密码错误!", ui.messages[ui.messages.Count - 1]);
		ui.get<TextBox>(l, "passwordBox").Text = "";
		ui.click(l, "button1_Click");
		Assert.Equal("站点编号、客服名称和密码都不能为空!", ui.messages[ui.messages.Count - 1]);
		Assert.Equal(DialogResult.None, l.DialogResult);
		l.Dispose();
	}

	[Fact]
	public void cancelling_the_login_closes_the_window_with_no_session_and_no_polling()
	{
		// Messages are counted first, so the final check proves that cancelling showed none.
		int shown = ui.messages.Count;
		// This is registered before main.Show, which is where the test expects the login form to
		// appear; button2 cancels it.
		ui.on<login>(l => ui.get<Button>(l, "button2").PerformClick());
		TalreNixMain main = new TalreNixMain();
		main.Show();
		ui.pump(() => main.IsDisposed);
		Assert.Null(ui.get<object>(main, "bS"));
		Assert.Equal(shown, ui.messages.Count);
	}

	[Fact]
	public void a_window_that_fails_to_load_tells_why_and_closes()
	{
		int shown = ui.messages.Count;
		// The callback points the window's ch at the closed port. The test then expects a
		// 網络故障-style 网络故障 message and exactly two messages in all.
		TalreNixMain main = ui.open("1001", "kefu2", "222222", m => ui.get<CHService>(m, "ch").Url = closed);
		ui.pump(() => main.IsDisposed);
		Assert.Contains("网络故障", ui.messages[ui.messages.Count - 1]);
		Assert.Equal(shown + 2, ui.messages.Count);
	}

	[Fact]
	public void polling_goes_on_after_a_failed_call()
	{
		// refush is called once with the dead address, then the address is restored. The user list
		// event firing afterwards shows the next poll still ran. The timer is disposed at the end
		// so polling stops.
		server s = new server("1001", "kefu1", -1);
		bool listed = false;
		s.onUserlistDatato += users => listed = true;
		CHService service = ui.get<CHService>(s, "ch");
		string url = service.Url;
		service.Url = closed;
		ui.call(s, "refush", new object[] { null });
		service.Url = url;
		ui.pump(() => listed);
		ui.get<System.Threading.Timer>(s, "timer1").Dispose();
	}

	[Fact]
	public void waiting_chats_are_listed_and_the_minimised_window_alerts()
	{
		ui.opened("1001", "kefu1", "111111", main =>
		{
			int charid = ui.newchat("1001", "guest1001a");
			RichTextBox transcript = ui.get<RichTextBox>(main, "richTextBox1");
			// A waiting chat should show 邀请中 in column 2 and be announced in the transcript.
			Assert.Equal("邀请中", listed(main, charid).SubItems[2].Text);
			Assert.Contains("客户 guest1001a 进入等待对话", transcript.Text);
			bool alerted = false;
			ui.on<alert>(a => { alerted = true; ui.get<Button>(a, "button1").PerformClick(); });
			// The test waits until the window is really minimised before the second chat arrives.
			// The alert's button1 must then bring the window back to Normal.
			main.WindowState = FormWindowState.Minimized;
			ui.pump(() => main.WindowState == FormWindowState.Minimized);
			ui.newchat("1001", "guest1001b");
			ui.pump(() => alerted && main.WindowState == FormWindowState.Normal);
		});
	}

	[Fact]
	public void taking_a_chat_shows_the_visitors_messages_in_their_colours()
	{
		// kefu1 is logged in too, so that once kefu2 takes the chat, kefu1's receiveClient must
		// return false.
		Assert.True(ui.cs().CustSer_start("1001", "kefu1", "111111", ""));
		ui.opened("1001", "kefu2", "222222", main =>
		{
			int charid = ui.newchat("1001", "guest1001c");
			// Written as the visitor in #FF0000, size 12 and bold before the chat is taken, so
			// taking must show earlier messages too.
			Assert.True(ch.WriteMsg(charid, "guest1001c", "#FF0000", 12, true, false, "红色的问候", 0, 0));
			take(main, charid);
			Assert.Equal("交谈进行中....", ui.get<StatusBar>(main, "statusBar1").Panels[1].Text);
			Assert.False(ch.receiveClient(charid, "kefu1", "1001"));
			RichTextBox transcript = ui.get<RichTextBox>(main, "richTextBox1");
			ui.pump(() => transcript.Text.Contains("红色的问候"));
			// Two characters of the greeting are selected to read their colour and boldness.
			transcript.Select(transcript.Text.IndexOf("红色的问候"), 2);
			Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), transcript.SelectionColor.ToArgb());
			Assert.True(transcript.SelectionFont.Bold);
			int other = ui.newchat("1001", "guest1001b");
			ListViewItem item = listed(main, other);
			// kefu1 takes the other chat first, so this agent's menu action on it must leave the
			// current chat and user unchanged.
			Assert.True(ch.receiveClient(other, "kefu1", "1001"));
			item.Selected = true;
			ui.click(main, "menuItem_receiveuser_Click");
			Assert.Equal(charid, main.charid);
			Assert.Equal("guest1001c", ui.get<user>(main, "_currentuser").username);
		});
	}

	[Fact]
	public void a_message_is_sent_in_the_agents_font_and_colour_and_an_empty_one_refused()
	{
		chatting("guest1001a", (main, charid) =>
		{
			FontDialog font = ui.get<FontDialog>(main, "fontDialog");
			// Tahoma 14 bold red is set and confirmed with okButton, ready for the dialog that
			// press(main, 1) opens. The sent message must then carry #FF0000 and B.
			ui.dialog(font, () => { font.Font = new Font("Tahoma", 14, FontStyle.Bold); font.Color = Color.Red; }, "okButton");
			press(main, 1);
			RichTextBox sendBox = ui.get<RichTextBox>(main, "sendBox");
			sendBox.Text = "hello 访客";
			ui.call(main, "sendBox_KeyDown", sendBox, new KeyEventArgs(Keys.Enter));
			mess m = last(charid);
			Assert.Equal("hello 访客", System.Web.HttpUtility.UrlDecode(m.Mess));
			Assert.Equal("kefu1", m.writer);
			Assert.Equal("#FF0000", m.color);
			Assert.True(m.B);
			Assert.Contains("hello 访客", ui.get<RichTextBox>(main, "richTextBox1").Text);
			Assert.Equal("", ui.get<RichTextBox>(main, "sendBox").Text);
			// An empty send must be refused with a message and must add nothing to the chat.
			int sent = mess.Parse(ch.ReadAllMsgw(charid)).Length;
			ui.click(main, "button1_Click");
			Assert.Equal("不能发送空消息!", ui.messages[ui.messages.Count - 1]);
			Assert.Equal(sent, mess.Parse(ch.ReadAllMsgw(charid)).Length);
		});
	}

	[Fact]
	public void a_canned_reply_is_sent_by_double_click()
	{
		chatting("guest1001b", (main, charid) =>
		{
			TreeView tree = ui.get<TreeView>(main, "treeView2");
			// The second type's first reply is expected to be the order-number request.
			tree.SelectedNode = tree.Nodes[1].Nodes[0];
			ui.click(main, "treeView2_DoubleClick");
			Assert.Equal("请提供您的订单号。", System.Web.HttpUtility.UrlDecode(last(charid).Mess));
		});
	}

	[Fact]
	public void a_web_page_is_sent_to_the_current_chat_and_an_empty_address_refused()
	{
		chatting("guest1001c", (main, charid) =>
		{
			// A websender built directly checks the empty-address refusal. The one that
			// press(main, 5) opens gets a real address through the handler given to ui.on.
			websender empty = new websender(charid, "kefu1");
			empty.Show();
			ui.get<TextBox>(empty, "urlBox").Text = "";
			ui.click(empty, "button1_Click");
			Assert.Equal("网页地址不能为空!", ui.messages[ui.messages.Count - 1]);
			empty.Dispose();
			ui.on<websender>(w =>
			{
				ui.get<TextBox>(w, "urlBox").Text = "http://shop.example/item.html";
				ui.click(w, "button1_Click");
			});
			press(main, 5);
			mess m = last(charid);
			Assert.Equal(MessType.WebMess, m.messType);
			Assert.Equal("http://shop.example/item.html", System.Web.HttpUtility.UrlDecode(m.Mess));
		});
	}

	[Fact]
	public void a_file_is_uploaded_to_UPLOADURI_and_sent_as_a_file_message()
	{
		chatting("guest1001a", (main, charid) =>
		{
			string upload = ui.example + "upload";
			// Files are counted before, so exactly one new .rar must appear in the example's
			// upload folder.
			int before = Directory.GetFiles(upload, "*.rar").Length;
			string path = Path.Combine(Path.GetTempPath(), "报价单.rar");
			File.WriteAllText(path, "quote");
			ui.file(ui.get<OpenFileDialog>(main, "openFileDialog"), path);
			press(main, 6);
			Assert.Equal(before + 1, Directory.GetFiles(upload, "*.rar").Length);
			mess m = last(charid);
			Assert.Equal(MessType.FileMess, m.messType);
			// The message must be a FileMess whose decoded address ends in the file's name.
			Assert.EndsWith("/报价单.rar", System.Web.HttpUtility.UrlDecode(m.Mess));
			Assert.Contains("向用户传送文件:报价单.rar", ui.get<RichTextBox>(main, "richTextBox1").Text);
		});
	}

	[Fact]
	public void the_transcript_is_saved_as_rtf()
	{
		ui.opened("1001", "kefu1", "111111", main =>
		{
			ui.get<RichTextBox>(main, "richTextBox1").Text = "hello from kefu1";
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rtf");
			// The dialog is given the path, and press(main, 3) saves to it. The file must start
			// with {\rtf and load back to the same text.
			ui.file(ui.get<SaveFileDialog>(main, "saveFileDialog"), path);
			press(main, 3);
			RichTextBox saved = new RichTextBox();
			saved.LoadFile(path);
			Assert.StartsWith("{\\rtf", File.ReadAllText(path));
			Assert.Equal("hello from kefu1", saved.Text.Trim());
		});
	}

	[Fact]
	public void browsing_visitors_are_listed_and_a_double_click_invites_one()
	{
		ui.opened("1001", "kefu1", "111111", main =>
		{
			ui.get<TabControl>(main, "tabControl2").SelectedIndex = 1;
			ListView guests = null;
			// The list is fetched again inside the condition, and the test waits for three
			// browsing visitors on site 1001.
			ui.pump(() => (guests = ui.get<ListView>(main, "lvOnlineGuest")) != null && guests.Items.Count == 3);
			Assert.Equal("guest1001c", guests.Items[2].SubItems[7].Text);
			int before = ch.ListClient("1001", "kefu1").Length;
			guests.Items[2].Selected = true;
			ui.click(main, "lvOnlineGuest_DoubleClick");
			// The invitation must add one chat for kefu1, listed last and starting with the
			// visitor's name and False.
			string[] now = ch.ListClient("1001", "kefu1");
			Assert.Equal(before + 1, now.Length);
			Assert.StartsWith("guest1001c|False|", now[now.Length - 1]);
		});
	}

}

/// <summary>
/// This class has its own xUnit collection, which xUnit by default runs in parallel with other
/// collections. Inside the test, closing must end service's session, so receiveClient on site
/// 1002's waiting chat fails afterwards.
/// </summary>
[Collection("last")]
public class closing
{
	[Fact]
	public void closing_the_main_window_ends_the_agents_session()
	{
		ui.watch();
		TalreNixMain main = ui.open("1002", "service", "333333");
		int charid = ui.newchat("1002", "guest1002a");
		main.Close();
		Assert.True(main.IsDisposed);
		Assert.False(new CHService().receiveClient(charid, "service", "1002"));
	}
}
