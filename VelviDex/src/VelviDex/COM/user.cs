/*
 * Holds one client from the service's list: name, status text and charid. Two flags tell whether
 * the client has unread messages and whether a connection is active. The flags can only be set
 * through the constructors and are read-only afterwards.
 */
namespace VelviDex.COM
{
	/// <summary>
	/// user 的摘要说明。
	/// </summary>
	public class user
	{
        private string _username;
        private int _charid;
        private string _status;
        private bool _hasNewMess;
        private bool _isConned;
        /// <summary>
        /// 是否客户有连线
        /// </summary>
        internal bool hasConn
        {
            get { return _isConned; }
        }
        /// <summary>
        /// oldmess还有未读消息
        /// </summary>
        internal bool hasNewMess
        {
            get { return _hasNewMess; }
        }
        internal string username
        {
            get { return _username; }
            set { _username = value; }
        }
        internal string status
        {
            get { return _status; }
            set { _status = value; }
        }
        internal int charid
        {
            get { return _charid; }
            set { _charid = value; }
        }

        internal user()
        {
        }
        internal user(string username, string status, int charid,bool hasNewMess,bool Conned)
        {
            _username = username;
            _status = status;
            _charid = charid;
            _hasNewMess = hasNewMess;
            _isConned = Conned;
        }
        /// <summary>
        /// This form and the three-argument form leave the connection flag false; the
        /// three-argument form also sets hasNewMess to false explicitly.
        /// </summary>
        internal user(string username, string status, int charid, bool hasNewMess)
        {
            _username = username;
            _status = status;
            _charid = charid;
            _hasNewMess = hasNewMess;
        }
        internal user(string username, string status, int charid)
        {
            this._username = username;
            this._status = status;
            this._charid = charid;
            this._hasNewMess = false;
        }

    }
}
