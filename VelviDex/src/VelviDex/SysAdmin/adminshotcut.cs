/*
 * Grid window for a site's quick messages, loaded by listShotcutwin with isWin true and saved back
 * whole through saveShotcut.
 */
using System.Data;

namespace VelviDex.SysAdmin
{
	/// <summary>
	/// adminshotcut - 快捷信息设置: 快捷信息的类别(messtype)和内容(mess)
	/// </summary>
	public class adminshotcut : adminGrid
	{
		public adminshotcut(string webid) : base(webid)
		{
			this.Text = "快捷信息设置";
		}
		protected override DataSet load()
		{
			return ch.listShotcutwin(webid, true);
		}
		protected override bool save(DataSet ds)
		{
			return ch.saveShotcut(webid, ds);
		}
	}
}
