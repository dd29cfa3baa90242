/*
 * Keeps one shared baseDS, created on the first access to init, and loads it from the service's
 * client list strings.
 */
using System;

namespace VelviDex.COM
{
	/// <summary>
	/// singletonDS 的摘要说明。
	/// </summary>
	public class singletonDS:baseDS
	{
		private singletonDS()
		{
		}

        private static singletonDS _init;
        internal static singletonDS init
        {
            get
            {
                if (_init == null)
                {
                    _init = new singletonDS();
                }
                return _init;
            }
        }
        internal void addusers(string[] arr)
        {
            if (arr == null)
            {
                return;
            }
            foreach (string pr in arr)
            {
                // Field 0 is the user name, field 2 the charid and field 3 the status; a charid
                // already in the table throws from the primary key.
                string[] tArr = pr.Split('|');
                this.add_user(tArr[0], int.Parse(tArr[2]), tArr[3]);
            }
        }
	}
}
