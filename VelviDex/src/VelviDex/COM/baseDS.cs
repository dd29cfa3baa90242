/*
 * Builds an in-memory DataSet with two tables, userlist and messlist, in the constructor, and lets
 * callers add and remove user rows keyed by charid. userlist has charid as its primary key, so
 * rows can be found by it and duplicate ids are refused. messlist numbers its rows itself through
 * an auto-increment id. Subclasses get both tables ready-made.
 */
using System;
using System.Data;

namespace VelviDex.COM
{
	/// <summary>
	/// baseDS 的摘要说明。
	/// </summary>
	public class baseDS:DataSet
	{
        private string _oldcountofuser;
        internal string oldcountofuser
        {
            get { return _oldcountofuser; }
        }
       

        public baseDS()
		{
            base.Tables.Add(builtusertb());
            base.Tables.Add(builtmesstb());
		}
        /// <summary>
        /// Adding a second row with a charid already in the table throws a ConstraintException from
        /// the primary key.
        /// </summary>
        public void add_user(string user_name, int charid, string status)
        {
            DataRow drUser = base.Tables["userlist"].NewRow();
            drUser["charid"] = charid;
            drUser["username"] = user_name;
            drUser["status"] = status;
            base.Tables["userlist"].Rows.Add(drUser);
            
        }
        /// <summary>
        /// Returns 1 when no row has this charid and 0 after removing it; Rows.Find works only
        /// because builtusertb sets the primary key.
        /// </summary>
        internal int del_auser(int charid)
        {
            DataRow drDel = base.Tables["userlist"].Rows.Find(charid);
            if (drDel == null)
            {
                return 1;
            }
            base.Tables["userlist"].Rows.Remove(drDel);
            return 0;
        }
        private DataTable builtmesstb()
        {
            DataTable messlist = new DataTable("messlist");
            // Columns are added in array order, so the table's column order is messid, mess,
            // messtime, charid, not the order of the assignments below.
            DataColumn[] mlist = new DataColumn[4];
            mlist[0] = new DataColumn("messid", typeof(int));
            mlist[3] = new DataColumn("charid", typeof(int));
            mlist[1] = new DataColumn("mess", typeof(string));
            mlist[2] = new DataColumn("messtime", typeof(DateTime));
            mlist[0].AllowDBNull = false;
            // messid fills itself in: the first row gets 0, the next 1, and so on.
            mlist[0].AutoIncrement = true;
            mlist[0].AutoIncrementSeed = 0;
            mlist[0].AutoIncrementStep = 1;
            mlist[0].Unique = true;
            messlist.Columns.AddRange(mlist);
            return messlist;
        }
        private DataTable builtusertb()
        {
            DataTable userlist = new DataTable("userlist");
            DataColumn[] ulist = new DataColumn[3];
            ulist[0] = new DataColumn("charid", typeof(int));
            ulist[1]   = new DataColumn("username",typeof(string));
            ulist[2] = new DataColumn("status",typeof(string));
            userlist.Columns.AddRange(ulist);
            userlist.PrimaryKey = new DataColumn[] { ulist[0] };
            return userlist;
        } 
	}
}
