/*
 * Describes one service state: a slot index, a text shown to the user, and whether reading and
 * writing messages are allowed. server and serverThread build a fixed table of these, and their
 * polling asks for messages only when isCanRead is true.
 */
namespace VelviDex.COM
{
	/// <summary>
	/// status 的摘要说明。
	/// </summary>
	public class status
	{
        private string _description;
        private int _index;
        private bool _iscanread;
        private bool _iscanwrite;
        internal string description
        {
            get { return _description; }
            set { _description = value; }
        }
        internal int index
        {
            get { return _index; }
            set { _index = value; }
        }
        internal bool isCanRead
        {
            get { return _iscanread; }
            set { _iscanread = value; }
        }
        internal bool isCanWrite
        {
            get { return _iscanwrite; }
            set { _iscanwrite = value; }
        }
        internal status(int index,string description,bool iscanread,bool iscanwrite)
        {
            _index = index;
            _description = description;
            _iscanread = iscanread;
            _iscanwrite = iscanwrite;
        }
	}
}
