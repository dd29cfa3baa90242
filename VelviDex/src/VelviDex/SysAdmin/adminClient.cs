/*
 * Grid window for a site's agent list: adminGrid handles display and saving, while load and save
 * here call the chat service's listCustSer and saveCustSer.
 */
using System.Data;

namespace VelviDex.SysAdmin
{
	/// <summary>
	/// adminClient - 客服管理: 站点的客服名称和密码
	/// </summary>
	public class adminClient : adminGrid
	{
		public adminClient(string webid) : base(webid)
		{
			this.Text = "客服管理";
		}
		protected override DataSet load()
		{
			return ch.listCustSer(webid);
		}
		protected override bool save(DataSet ds)
		{
			return ch.saveCustSer(webid, ds);
		}
	}
}
