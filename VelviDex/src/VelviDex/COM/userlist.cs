/*
 * Keeps the last client list received from the service and compares each new list against it.
 * isHasChange replaces the snapshot and builds system messages for clients who joined or left.
 * checkNewMess builds a notice when the given client has unread messages. The other checks look up
 * one client by charid. The mess and aboutNewMess properties join those message texts into one
 * string.
 */
using System;

namespace VelviDex.COM
{
	/// <summary>
	/// userlist 的摘要说明。
	/// </summary>
	public class userlist
	{
        private user[] _userlist = new user[0];
        private mess[] _messlist;
        private mess[] _aboutNewMessList;
        /// <summary>
        /// Each text is followed by \r; checkNewMess must have run first, otherwise the list is
        /// null and the loop throws.
        /// </summary>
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
        /// <summary>
        /// Joins the join and leave messages the same way; isHasChange must have run first.
        /// </summary>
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
        /// <summary>
        /// Number of clients in the last snapshot, 0 before the first comparison.
        /// </summary>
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
                // Expected fields are 0 name, 1 connected flag, 2 charid, 3 status, 4 new-message
                // flag; e.g. 'name|True|7|wait|False' gives charid 7, connected, no new messages.
                // A short line or a non-boolean flag throws.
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
        /// <summary>
        /// Returns the users of luser whose charid is not in suser, keeping their order; e.g. luser
        /// {1,2,3} and suser {2,4} give {1,3}. The result is sized for the worst case and then
        /// shrunk to the count found.
        /// </summary>
        private user[] exceptuserlist(user[] luser, user[] suser)
        {
            user[] res = new user[luser.Length];
            int p = 0;
            bool isNotIn;
            foreach (user lu in luser)
            {
                isNotIn=true;
                foreach (user us in suser)
                {
                    if (lu.charid == us.charid)
                    {
                        isNotIn = false;
                        break;
                    }
                }
                if (isNotIn)
                {
                    res[p] = lu;
                    p++;
                }
            }
            Array.Resize(ref res, p);
            return res;
        }
        /// <summary>
        /// 与上一次的用户列表比较: 有客户进入、离开或状态改变时返回 true,
        /// 并把进入和离开的客户写成系统消息放入 messlist
        /// </summary>
        /// <param name="arr">ListClient 传回的用户列表</param>
        internal bool isHasChange(string[] arr)
        {
            // A null list counts as empty, so every known client is reported as leaving.
            user[] newlist = builtuserlistfromstringarr(arr == null ? new string[0] : arr);
            user[] oldlist = _userlist;
            user[] comein = exceptuserlist(newlist, oldlist);
            user[] goout = exceptuserlist(oldlist, newlist);
            bool changed = comein.Length > 0 || goout.Length > 0;
            // A client in both lists also counts as a change when its status text or connection
            // flag differs, though it adds no message.
            foreach (user nu in newlist)
            {
                foreach (user ou in oldlist)
                {
                    if (nu.charid == ou.charid && (nu.status != ou.status || nu.hasConn != ou.hasConn))
                    {
                        changed = true;
                    }
                }
            }
            // Join messages come first, then leave messages; the list is rebuilt on every call, so
            // it is empty when nobody joined or left.
            _messlist = new mess[comein.Length + goout.Length];
            int i = 0;
            foreach (user u in comein)
            {
                _messlist[i++] = new mess("客户 " + u.username + " 进入等待对话");
            }
            foreach (user u in goout)
            {
                _messlist[i++] = new mess("客户 " + u.username + " 已经离开");
            }
            _userlist = newlist;
            _haveuser = newlist.Length > 0;
            return changed;
        }
        /// <summary>
        /// 检测对话用户是否有新消息, 有则把提示放入 NewMess
        /// </summary>
        /// <param name="charid"></param>
        internal bool checkNewMess(int charid)
        {
            // Cleared first so an old notice is not reported again when there is no new message.
            _aboutNewMessList = new mess[0];
            foreach (user u in _userlist)
            {
                if (u.charid == charid && u.hasNewMess)
                {
                    _aboutNewMessList = new mess[] { new mess("客户 " + u.username + " 有新消息") };
                    return true;
                }
            }
            return false;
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
                // The first client with this charid decides; an unknown charid gives false.
                if (u.charid == charid)
                {
                    return u.hasConn;
                }
            }
            return false;
        }        
    }
}
