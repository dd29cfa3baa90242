/*
 * Read-only grid of the messages visitors left for a site; the Save button is hidden, so the grid
 * offers no way to call save.
 */
using System.Data;

namespace VelviDex.SysAdmin
{
	/// <summary>
	/// viewly - 查看访客给站点的留言(只读)
	/// </summary>
	public class viewly : adminGrid
	{
		public viewly(string webid) : base(webid)
		{
			this.Text = "查看留言";
			this.dataGrid1.ReadOnly = true;
			this.button1.Visible = false;
		}
		protected override DataSet load()
		{
			return cl.listLeaveWord(webid);
		}
	}
}
