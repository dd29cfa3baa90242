// Stand-in for the chat service's server: one in-memory store shared by CSService, CHService and
// CLService, seeded at start from data.xml beside it. Nothing is written back to the file.
using System;
using System.Data;
using System.Text;
using System.Web;

namespace chatserver
{
	public class store
	{
		public static readonly DataSet data = load();

		static DataSet load()
		{
			DataSet ds = new DataSet("store");
			ds.Tables.Add(table("custser", "webid", "username", "password", "online:bool"));
			ds.Tables.Add(table("messtype", "MessTypeID:int", "MessTypeName", "webid"));
			ds.Tables.Add(table("mess", "MessID:int", "Mess", "MessTypeID:int", "webid"));
			ds.Tables.Add(table("guest", "guestid", "name", "onlinetime", "visits", "randomName", "ip", "url", "address", "webid"));
			ds.Tables.Add(table("chat", "charid:int", "webid", "name", "custser", "status"));
			ds.Tables.Add(table("message", "charid:int", "writer", "reader", "color", "mess", "size:int", "B:bool", "U:bool", "messType:int", "time", "side:int", "isread:bool"));
			ds.Tables.Add(table("clientset", "name", "value", "webid"));
			ds.Tables.Add(table("leaveword", "name", "email", "content", "time", "webid"));
			ds.ReadXml(HttpRuntime.AppDomainAppPath + "data.xml", XmlReadMode.IgnoreSchema);
			foreach (DataRow r in ds.Tables["message"].Rows)
			{
				r["isread"] = false;
			}
			foreach (DataRow r in ds.Tables["custser"].Rows)
			{
				r["online"] = false;
			}
			return ds;
		}

		/// <summary>a table of string columns, or of the type that follows a column's name</summary>
		static DataTable table(string name, params string[] cols)
		{
			DataTable t = new DataTable(name);
			foreach (string c in cols)
			{
				string[] p = c.Split(':');
				t.Columns.Add(p[0], p.Length == 1 ? typeof(string) : p[1] == "int" ? typeof(int) : typeof(bool));
			}
			return t;
		}

		public static string q(string s)
		{
			return "'" + (s == null ? "" : s.Replace("'", "''")) + "'";
		}

		public static DataRow[] rows(string table, string filter)
		{
			return data.Tables[table].Select(filter);
		}

		public static DataRow agent(string webid, string username)
		{
			DataRow[] r = rows("custser", "webid=" + q(webid) + " and username=" + q(username));
			return r.Length == 0 ? null : r[0];
		}

		public static DataRow chat(int charid)
		{
			DataRow[] r = rows("chat", "charid=" + charid);
			return r.Length == 0 ? null : r[0];
		}

		/// <summary>the next free number of an int column</summary>
		public static int next(string table, string col)
		{
			object max = data.Tables[table].Compute("max(" + col + ")", "");
			return max == DBNull.Value ? 1 : (int)max + 1;
		}

		/// <summary>the site's rows of the tables, without their webid column</summary>
		public static DataSet site(string webid, params string[] tables)
		{
			DataSet ds = new DataSet(tables[0]);
			foreach (string table in tables)
			{
				DataTable t = new DataView(data.Tables[table], "webid=" + q(webid), "", DataViewRowState.CurrentRows).ToTable(table);
				t.Columns.Remove("webid");
				ds.Tables.Add(t);
			}
			return ds;
		}

		/// <summary>replaces the site's rows of a table with the current rows of the one sent;
		/// an empty int column gets the next free number</summary>
		public static void replace(string webid, DataTable sent)
		{
			DataTable t = data.Tables[sent.TableName];
			foreach (DataRow r in rows(t.TableName, "webid=" + q(webid)))
			{
				t.Rows.Remove(r);
			}
			foreach (DataRow s in sent.Select())
			{
				DataRow r = t.NewRow();
				foreach (DataColumn c in t.Columns)
				{
					if (c.ColumnName == "webid")
					{
						r[c] = webid;
					}
					else if (sent.Columns.Contains(c.ColumnName) && s[c.ColumnName] != DBNull.Value)
					{
						r[c] = s[c.ColumnName];
					}
					else if (c.DataType == typeof(int))
					{
						r[c] = next(t.TableName, c.ColumnName);
					}
				}
				t.Rows.Add(r);
			}
		}

		/// <summary>messages a line: writer|reader|color|mess|size|B|U|messType|time, the text
		/// URL-encoded; side 0 (the visitor's) are marked read</summary>
		public static string format(DataRow[] messages)
		{
			StringBuilder sb = new StringBuilder();
			foreach (DataRow m in messages)
			{
				sb.Append(m["writer"]).Append('|').Append(m["reader"]).Append('|').Append(m["color"]).Append('|')
					.Append(HttpUtility.UrlEncode((string)m["mess"])).Append('|').Append(m["size"]).Append('|')
					.Append(m["B"]).Append('|').Append(m["U"]).Append('|').Append(m["messType"]).Append('|')
					.Append(m["time"]).Append('\n');
				if ((int)m["side"] == 0)
				{
					m["isread"] = true;
				}
			}
			return sb.ToString();
		}
	}
}
