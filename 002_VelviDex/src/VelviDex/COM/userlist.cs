using System;

namespace VelviDex.COM
{
	/// <summary>
	/// userlist 的摘要说明。
	/// </summary>
	public class userlist
	{
        private user[] _userlist;
        private mess[] _messlist;
        private mess[] _aboutNewMessList;
        internal string aboutNewMess
        {
            get
            {
                string res = "";
                foreach (mess m in _aboutNewMessList)
                {
                    res += m.Mess + "\r";
                }
                return res;
            }
        }
        internal mess[] NewMess
        {
            get { return _aboutNewMessList; }
        }
        internal mess [] messlist
        {
         get { return _messlist;}
        }
        internal string mess
        {
            get
            {
                string res = "";
                foreach (mess m in _messlist)
                {
                    res += m.Mess + "\r";
                }
                return res;
                
                 
            }
        }
        private bool _haveuser = false;
        internal bool haveuser
        {
            get { return _haveuser; }
        }
        internal int count
        {
            get { return _userlist.Length;}
        }
		internal userlist()
		{
        }
        private user[] builtuserlistfromstringarr(string[] arr)
        {
            int len= arr.Length;
            user[] userlist = new user[len];
            int i = 0;
            foreach(string s in arr)
            {
                string[] str = s.Split('|');
                userlist[i] = new user(str[0], str[3], int.Parse(str[2]), bool.Parse(str[4]), bool.Parse(str[1]));
                i++;
            }
            return userlist;
        }
        /// <summary>
        /// 查找订户列表里面是否存在一个用户
        /// </summary>
        /// <param name="charid"></param>
        /// <returns></returns>
        internal bool checkauserIsonline(int charid)
        {
            foreach(user u in _userlist)
            {
                if (u.charid == charid)
                {
                    return true;
                }
            }
            return false;
        }
        private user[] Xuserlist(user[] luser, user[] suser)
        {
            int len = luser.Length - suser.Length;
            user[] res = new user[len];
            int p = 0;
            bool IsExsit;
            foreach (user lu in luser)
            {
                IsExsit=true;
                foreach (user us in suser)
                {
                    if (lu.charid == us.charid)
                    {
                        IsExsit = false;
                        break;
                    }
                }
                if (IsExsit)
                {
                    res[p] = lu;
                    p++;
                }
            }
            return res;
        }
        /// <summary>
        /// 是否激活连线（按钮颜色的改变）
        /// </summary>
        /// <param name="charid"></param>
        /// <returns></returns>
        internal bool checkIsRec(int charid)
        {
            foreach (user u in _userlist)
            {
                if (u.charid == charid)
                {
                    return u.hasConn;
                }
            }
            return false;
        }        
    }
}
