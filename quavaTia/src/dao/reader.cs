using System;
using System.Data.SqlClient;

namespace quavaTia.dao
{
	/// <summary>
	/// class for fetching sql query result
	/// </summary>
	public class reader
	{
		private conn cn = new conn();

		public reader()
		{
		}
		
		/// <summary>
		/// get the first data cell result of an sql query
		/// </summary>
		/// <param name="sql">the SQL statement</param>
		/// <returns>type of string.  data fetched as string for easy usage.</returns>
		public string singvalue(string sql)
		{
			SqlCommand cmd= new SqlCommand( );
			cmd.CommandText = sql;

			conn ccn = new conn();
			cmd.Connection=ccn.connection;
			try
			{ 
				ccn.connection.Open();
				object obj = cmd.ExecuteScalar();
				if(obj == null)
				{
					cmd.Connection.Close();
					return "";
				}
				string s=obj.ToString();
				cmd.Connection.Close();
				return s;
			}
			catch(Exception ex)
			{
				ccn.connection.Close();
				Debug.myDebug.debug(sql + ":\n"+ ex.Message);
				throw ex;
			}
		}
		
		/// <summary>
		/// get the SqlDataReader of an sql statement for retrieval of data.
		/// </summary>
		/// <param name="sql">the sql query statement</param>
		/// <returns>type of SqlDataReader.  the data resulted from the sql query.</returns>
		public SqlDataReader executeofReader(string sql)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.CommandText = sql;

			conn ccn = new conn();
			cmd.Connection = ccn.connection;

			try
			{
				ccn.connection.Open();
				return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
			}
			catch(Exception ex)
			{
				ccn.connection.Close();
                Debug.myDebug.debug(sql + ":\n" + ex.Message);
				throw ex;
			}
		}
		/// <summary>
		/// Destructor, close connection.
		/// </summary>
		~reader()
		{
			cn.connection.Close();
		}
	}
}
