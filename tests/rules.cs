/*
 * These tests check userlist, singletonDS and mess on plain values. A user is a pipe-separated
 * string whose third field is the chat id that checkauserIsonline, checkNewMess and del_auser look
 * up. A true fifth field marks unread messages. singletonDS.init is shared static state, so its
 * users outlast a test.
 */
using System;
using System.Drawing;
using VelviDex.COM;
using Xunit;

/// <summary>the rules that the chat jobs rest on</summary>
public class rules
{
	[Fact]
	public void isHasChange_tells_users_who_came_left_or_changed()
	{
		userlist list = new userlist();
		Assert.False(list.checkauserIsonline(1));
		Assert.True(list.isHasChange(new string[] { "a|False|1|等待|False", "b|False|2|等待|False" }));
		Assert.True(list.haveuser);
		Assert.Equal(2, list.messlist.Length);
		Assert.Contains("客户 b 进入等待对话", list.mess);
		// The same list again is no change and leaves no messages.
		Assert.False(list.isHasChange(new string[] { "a|False|1|等待|False", "b|False|2|等待|False" }));
		Assert.Empty(list.messlist);
		// A changed field of a known user counts as a change but gives no message; only arrivals
		// and departures do.
		Assert.True(list.isHasChange(new string[] { "a|True|1|对话中|False", "b|False|2|等待|False" }));
		Assert.Empty(list.messlist);
		Assert.True(list.isHasChange(new string[] { "a|True|1|对话中|False", "c|False|3|等待|False" }));
		// An arrival is listed before a departure.
		Assert.Equal(new string[] { "客户 c 进入等待对话", "客户 b 已经离开" }, Array.ConvertAll(list.messlist, m => m.Mess));
		Assert.True(list.checkauserIsonline(3));
		Assert.False(list.checkauserIsonline(2));
		// A null list counts as a change and leaves no users.
		Assert.True(list.isHasChange(null));
		Assert.False(list.haveuser);
	}

	[Fact]
	public void checkNewMess_tells_whether_the_chat_has_unread_messages()
	{
		userlist list = new userlist();
		list.isHasChange(new string[] { "a|True|1|对话中|True", "b|False|2|等待|False" });
		Assert.True(list.checkNewMess(1));
		Assert.Contains("a", list.NewMess[0].Mess);
		// Chat 2's flag is False, so the answer is false and NewMess is emptied.
		Assert.False(list.checkNewMess(2));
		Assert.Empty(list.NewMess);
	}

	[Fact]
	public void del_auser_removes_the_user_of_that_chat()
	{
		singletonDS.init.addusers(new string[] { "a|False|1|等待|False", "b|False|2|等待|False" });
		Assert.Equal(0, singletonDS.init.del_auser(1));
		// A second call for the same chat returns 1, and b is left as the only row.
		Assert.Equal(1, singletonDS.init.del_auser(1));
		Assert.Equal("b", singletonDS.init.Tables["userlist"].Rows[0]["username"]);
	}

	[Fact]
	public void Parse_reads_a_message_a_line_and_none_from_nothing()
	{
		// Each line is one message: writer, reader, colour, URL-encoded text, then more fields and
		// a time. The trailing newline yields no third message.
		mess[] ms = mess.Parse("v|kefu1|#FF0000|a+b%7Cc|12|True|False|0|2026-12-01 10:00:00\nkefu1|v|#000000|x|14|False|True|2|2026-12-01 10:01:00\n");
		Assert.Equal(2, ms.Length);
		Assert.Equal("v", ms[0].writer);
		Assert.Equal("a b|c", System.Web.HttpUtility.UrlDecode(ms[0].Mess));
		Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), ms[0].rtfColor.ToArgb());
		Assert.True(ms[0].rtffontstyle.Bold);
		// The type field 2 maps to MessType.WebMess.
		Assert.Equal(MessType.WebMess, ms[1].messType);
		Assert.True(ms[1].U);
		Assert.Equal(new DateTime(2026, 12, 1, 10, 1, 0), ms[1].Time);
		// Empty or null input gives null, not an empty array.
		Assert.Null(mess.Parse(""));
		Assert.Null(mess.Parse(null));
	}

	[Fact]
	public void a_message_in_a_colour_carries_its_html_colour()
	{
		mess m = new mess("kefu1", Color.FromArgb(255, 0, 8), "t", new Font("Tahoma", 12), MessType.CommentMess, DateTime.Now);
		// Each channel becomes two hex digits, so blue 8 gives "08" and the result is "#FF0008".
		Assert.Equal("#FF0008", m.color);
	}
}
