// Stand-in for the chat service's server: the three SOAP services that the desk program calls,
// working on the one store (store.cs). Side 0 is the visitor, side 1 the agent.
using System;
using System.Data;
using System.Web.Services;

namespace chatserver
{
	[WebService(Namespace = "http://www.service.example/cs1/")]
	public class CSService : WebService
	{
		/// <summary>true when the site has that agent with that password; the agent is then on</summary>
		[WebMethod]
		public bool CustSer_start(string webId, string custSer, string password, string loginStyle)
		{
			lock (store.data)
			{
				DataRow a = store.agent(webId, custSer);
				if (a == null || (string)a["password"] != password)
				{
					return false;
				}
				a["online"] = true;
				return true;
			}
		}

		[WebMethod]
		public bool CustSer_end(string webId, string custSer)
		{
			return end(webId, custSer);
		}

		internal static bool end(string webId, string custSer)
		{
			lock (store.data)
			{
				DataRow a = store.agent(webId, custSer);
				if (a == null)
				{
					return false;
				}
				a["online"] = false;
				return true;
			}
		}
	}

	[WebService(Namespace = "http://www.service.example/cs1/")]
	public class CHService : WebService
	{
		[WebMethod]
		public bool CustSer_end(string webId, string custSer)
		{
			return CSService.end(webId, custSer);
		}

		/// <summary>the site's chats that wait for an agent or that this agent holds, a line each:
		/// name|received|charid|status|hasNewMess</summary>
		[WebMethod]
		public string[] ListClient(string webid, string username)
		{
			lock (store.data)
			{
				DataRow[] chats = store.data.Tables["chat"].Select("webid=" + store.q(webid) + " and (custser='' or custser=" + store.q(username) + ")", "charid");
				string[] res = new string[chats.Length];
				for (int i = 0; i < chats.Length; i++)
				{
					DataRow c = chats[i];
					bool hasNewMess = store.rows("message", "charid=" + c["charid"] + " and side=0 and isread=false").Length > 0;
					res[i] = c["name"] + "|" + ((string)c["custser"] != "") + "|" + c["charid"] + "|" + c["status"] + "|" + hasNewMess;
				}
				return res;
			}
		}

		/// <summary>the agent takes a waiting chat; refused for a chat that another agent holds,
		/// that doesn't exist, or for an agent who is not on</summary>
		[WebMethod]
		public bool receiveClient(int charid, string username, string webid)
		{
			lock (store.data)
			{
				DataRow c = store.chat(charid);
				DataRow a = store.agent(webid, username);
				if (c == null || a == null || !(bool)a["online"] || (string)c["webid"] != webid
					|| ((string)c["custser"] != "" && (string)c["custser"] != username))
				{
					return false;
				}
				c["custser"] = username;
				c["status"] = "对话中";
				return true;
			}
		}

		[WebMethod]
		public bool WriteMsg(int charid, string writer, string color, int size, bool B, bool U, string mess, int messType, int side)
		{
			lock (store.data)
			{
				DataRow c = store.chat(charid);
				if (c == null)
				{
					return false;
				}
				store.data.Tables["message"].Rows.Add(new object[] { charid, writer, side == 0 ? c["custser"] : c["name"],
					color, mess, size, B, U, messType, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), side, false });
				return true;
			}
		}

		/// <summary>the chat's messages of that side not read yet, which are then read</summary>
		[WebMethod]
		public string ReadlastMsgw(int charid, int side)
		{
			lock (store.data)
			{
				return store.format(store.rows("message", "charid=" + charid + " and side=" + side + " and isread=false"));
			}
		}

		[WebMethod]
		public string ReadAllMsgw(int charid)
		{
			lock (store.data)
			{
				return store.format(store.rows("message", "charid=" + charid));
			}
		}

		/// <summary>the site's canned replies: tables messtype and mess</summary>
		[WebMethod]
		public DataSet listShotcutwin(string webid, bool isWin)
		{
			lock (store.data)
			{
				return store.site(webid, "messtype", "mess");
			}
		}

		[WebMethod]
		public bool saveShotcut(string webid, DataSet ds)
		{
			lock (store.data)
			{
				store.replace(webid, ds.Tables["messtype"]);
				store.replace(webid, ds.Tables["mess"]);
				return true;
			}
		}

		/// <summary>the site's agents: username, password</summary>
		[WebMethod]
		public DataSet listCustSer(string webid)
		{
			lock (store.data)
			{
				DataSet ds = store.site(webid, "custser");
				ds.Tables[0].Columns.Remove("online");
				return ds;
			}
		}

		/// <summary>replaces the site's agents; one that stays keeps its session</summary>
		[WebMethod]
		public bool saveCustSer(string webid, DataSet ds)
		{
			lock (store.data)
			{
				string[] on = Array.ConvertAll(store.rows("custser", "webid=" + store.q(webid) + " and online=true"), r => (string)r["username"]);
				store.replace(webid, ds.Tables["custser"]);
				foreach (DataRow r in store.rows("custser", "webid=" + store.q(webid)))
				{
					r["online"] = Array.IndexOf(on, (string)r["username"]) >= 0;
				}
				return true;
			}
		}
	}

	[WebService(Namespace = "http://www.service.example/cs1/")]
	public class CLService : WebService
	{
		/// <summary>the site's browsing visitors, a line each:
		/// guestid|name|onlinetime|visits|randomName|ip|url|address</summary>
		[WebMethod]
		public string[] viewGuestStatues(string webid)
		{
			lock (store.data)
			{
				DataRow[] guests = store.rows("guest", "webid=" + store.q(webid));
				string[] res = new string[guests.Length];
				for (int i = 0; i < guests.Length; i++)
				{
					object[] f = guests[i].ItemArray;
					res[i] = string.Join("|", Array.ConvertAll(f, o => o.ToString()), 0, f.Length - 1);
				}
				return res;
			}
		}

		/// <summary>invites a browsing visitor: opens a chat that waits for an agent, with the
		/// agent's text as its first message</summary>
		[WebMethod]
		public bool callGuest(string webid, string randomName, string custSer, string mess)
		{
			lock (store.data)
			{
				if (store.rows("guest", "webid=" + store.q(webid) + " and randomName=" + store.q(randomName)).Length == 0)
				{
					return false;
				}
				int charid = store.next("chat", "charid");
				store.data.Tables["chat"].Rows.Add(new object[] { charid, webid, randomName, "", "邀请中" });
				if (mess != null && mess.Length > 0)
				{
					new CHService().WriteMsg(charid, custSer, "#000000", 12, false, false, mess, 0, 1);
				}
				return true;
			}
		}

		/// <summary>the site's visitor-window settings: name, value</summary>
		[WebMethod]
		public DataSet listClientSet(string webid)
		{
			lock (store.data)
			{
				return store.site(webid, "clientset");
			}
		}

		[WebMethod]
		public bool saveClientSet(string webid, DataSet ds)
		{
			lock (store.data)
			{
				store.replace(webid, ds.Tables["clientset"]);
				return true;
			}
		}

		/// <summary>the messages that visitors left for the site</summary>
		[WebMethod]
		public DataSet listLeaveWord(string webid)
		{
			lock (store.data)
			{
				return store.site(webid, "leaveword");
			}
		}
	}
}
