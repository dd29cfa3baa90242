using System;
using System.Data;
using System.Data.SqlClient;


namespace quavaTia.dao
{
	/// <summary>
	/// Summary description for dataset.
	/// </summary>
	public class dataset
	{
		public dataset()
		{
		}
		/// <summary>
		/// ues a sql query to load an ADO.net datset. can be returned to serve different usage purposes.
		/// </summary>
		/// <param name="sql">the sql query for loading the dataset</param>
		/// <returns>type of System.Data.DataSet,  the dataset to be loaded</returns>
		public System.Data.DataSet fill(string sql)
		{
			conn cn = new conn();
			// The connection is left closed here, and Fill opens it and closes it again
			// afterwards.
			SqlDataAdapter da = new SqlDataAdapter(sql,cn.connection);

			DataSet ds = new DataSet();
			try
			{
				da.Fill(ds);
				return ds;
			}
			catch(Exception ex)
			{
                // The error is logged with a "dataset" prefix, then rethrown so callers still see
                // the failure.
                Debug.myDebug.debug("dataset" + ex.Message);
				throw ex;
			}
		}
	}
}
