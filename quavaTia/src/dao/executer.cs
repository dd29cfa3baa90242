using System;
using System.Data.SqlClient;

namespace quavaTia.dao
{
	/// <summary>
	/// the user class for executing sql commands.
	/// </summary>
	public class Executer
	{
		private string _sql;

		public Executer()
		{
		}
		public Executer(string sql)
		{
			this._sql=sql;
		}

		/// <summary>
		/// execute the sql statement.
		/// </summary>
		/// <returns>type of bool, if execution succeeded, return true, otherwise reture false.</returns>
		public bool scalar(string sql)
		{
			SqlCommand cmd = new SqlCommand( );
			
			conn ccn = new conn();
			
			cmd.Connection=ccn.connection;
			cmd.CommandText= sql;

			try
			{
				if(cmd.Connection.State != System.Data.ConnectionState.Open)
				{
					cmd.Connection.Open();
				}
				cmd.ExecuteScalar( );
				cmd.Connection.Close();

				return true;
			}
			catch(Exception ex)
			{
				cmd.Connection.Close();
                Debug.myDebug.debug(sql + ":\n" + ex.Message);
				throw ex;
			}
		}
		public string sql
		{
			set
			{
				this._sql = value;
			}
		}
	}
}
