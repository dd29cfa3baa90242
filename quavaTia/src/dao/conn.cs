using System.Data.SqlClient;
using System.Configuration;

namespace quavaTia.dao
{
	/// <summary>
	/// builds the class for database connections.  data classes use this one for their database connection
	/// </summary>
	public class conn
	{
		private SqlConnection _conn;

		public SqlConnection connection
		{
			get
			{
				return _conn;
			}
		}


		internal conn()
		{
			// If StrConn is absent from appSettings, the connection fails only when it is first
			// opened.
			string conStr = ConfigurationSettings.AppSettings["StrConn"];
			_conn=new SqlConnection(conStr);	
		}
	}
}
