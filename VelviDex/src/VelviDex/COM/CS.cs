/*
 * Carries a role, a web id, a user name and a customer style in private fields; the internal
 * constructor leaves them all at their defaults.
 */
namespace VelviDex.COM
{
	/// <summary>
	/// CS 的摘要说明。
	/// </summary>
	public class CS
	{
        private ROLE _roler;
        private string _webid;
        private string _username;
        private string _customerStyle;
		internal CS()
		{
        }
	}
}
