using System;
using System.Data;
using System.Windows.Forms;
using VelviDex;
using VelviDex.SysAdmin;
using VelviDex.TradCS;
using Xunit;

/// <summary>the settings screens of the menus, against the chat server stand-in</summary>
public class admin
{
	public admin()
	{
		ui.watch();
	}

	/// <summary>
	/// The form is shown first because the grid's DataSource is read right after it; the cast
	/// throws if the source is not a DataSet.
	/// </summary>
	static DataSet shown(adminGrid f)
	{
		f.Show();
		return (DataSet)ui.get<DataGrid>(f, "dataGrid1").DataSource;
	}

	/// <summary>
	/// Only the newest message is checked, so an earlier success cannot satisfy a later save. The
	/// form is disposed, so a second look needs a new form.
	/// </summary>
	static void save(adminGrid f)
	{
		ui.click(f, "button1_Click");
		Assert.Equal("保存成功!", ui.messages[ui.messages.Count - 1]);
		f.Dispose();
	}

	/// <summary>
	/// Matches by ToString, so an int column such as MessTypeID matches the string "4". Select()
	/// with no filter skips rows already deleted. Gives null when nothing matches, so a following
	/// indexer or Delete throws.
	/// </summary>
	static DataRow find(DataTable t, string col, string value)
	{
		return Array.Find(t.Select(), r => r[col].ToString() == value);
	}

	[Fact]
	public void adminClient_adds_an_agent_who_can_then_log_in_and_removes_one()
	{
		CSService cs = ui.cs();
		string name = "kefu" + DateTime.Now.Ticks;
		adminClient f = new adminClient("1002");
		DataSet ds = shown(f);
		Assert.NotNull(find(ds.Tables[0], "username", "service"));
		// Rows.Add with bare values fills columns in order, so the shown table must begin with
		// username and then password.
		ds.Tables[0].Rows.Add(name, "pw9");
		save(f);
		Assert.True(cs.CustSer_start("1002", name, "pw9", ""));
		f = new adminClient("1002");
		// Delete only marks the row as deleted. After the save, the login with that name must
		// fail.
		find(shown(f).Tables[0], "username", name).Delete();
		save(f);
		Assert.False(cs.CustSer_start("1002", name, "pw9", ""));
	}

	[Fact]
	public void adminshotcut_saves_canned_replies_that_the_next_login_shows()
	{
		adminshotcut f = new adminshotcut("1002");
		DataSet ds = shown(f);
		Assert.Equal("售后", find(ds.Tables["messtype"], "MessTypeID", "4")["MessTypeName"]);
		string text = "新的快捷信息 " + DateTime.Now.Ticks;
		// MessID is left empty; the row gives only the text and type 4, which the test has just
		// seen named 售后.
		DataRow r = ds.Tables["mess"].NewRow();
		r["Mess"] = text;
		r["MessTypeID"] = 4;
		ds.Tables["mess"].Rows.Add(r);
		save(f);
		ui.opened("1002", "service", "333333", main =>
		{
			// The test expects 售后 as the second top-level node and the new reply as its last
			// child.
			TreeNode after = ui.get<TreeView>(main, "treeView2").Nodes[1];
			Assert.Equal("售后", after.Text);
			Assert.Equal(text, after.Nodes[after.Nodes.Count - 1].Text);
		});
	}

	[Fact]
	public void adminClientSet_saves_a_changed_setting()
	{
		adminClientSet f = new adminClientSet("1002");
		string welcome = "欢迎 " + DateTime.Now.Ticks;
		find(shown(f).Tables[0], "name", "welcome")["value"] = welcome;
		save(f);
		f = new adminClientSet("1002");
		Assert.Equal(welcome, find(shown(f).Tables[0], "name", "welcome")["value"]);
		f.Dispose();
	}

	[Fact]
	public void viewly_shows_the_sites_left_messages_read_only()
	{
		viewly f = new viewly("1001");
		DataTable t = shown(f).Tables[0];
		// Site 1001 is expected to hold exactly two left messages, with this one first.
		Assert.Equal(2, t.Rows.Count);
		Assert.Equal("请问周末发货吗？", t.Rows[0]["content"]);
		Assert.True(ui.get<DataGrid>(f, "dataGrid1").ReadOnly);
		Assert.False(ui.get<Button>(f, "button1").Visible);
		f.Dispose();
	}

	[Fact]
	public void BuiltCode_shows_the_snippet_that_opens_the_sites_chat_window()
	{
		BuiltCode f = new BuiltCode("1001");
		string code = ui.get<TextBox>(f, "codeBox").Text;
		Assert.Contains("window.open('http://127.0.0.1:18080/chat/chat.aspx?webid=1001'", code);
		f.Dispose();
	}

	[Fact]
	public void about_names_the_product()
	{
		Assert.Equal("商客通", ui.get<Label>(new about(), "label1").Text);
	}
}
