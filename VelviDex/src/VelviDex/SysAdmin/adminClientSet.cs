/*
 * Grid window for a site's visitor-window settings, read through listClientSet and written back
 * whole through saveClientSet of the visitor service.
 */
using System.Data;

namespace VelviDex.SysAdmin
{
	/// <summary>
	/// adminClientSet - 管理客户端: 站点访客窗口的设置(名称和值)
	/// </summary>
	public class adminClientSet : adminGrid
	{
		public adminClientSet(string webid) : base(webid)
		{
			this.Text = "管理客户端";
		}
		protected override DataSet load()
		{
			return cl.listClientSet(webid);
		}
		protected override bool save(DataSet ds)
		{
			return cl.saveClientSet(webid, ds);
		}
	}
}
