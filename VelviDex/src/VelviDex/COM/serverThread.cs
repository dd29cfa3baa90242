/*
 * Does the same polling as server, but on its own thread: run calls refush and then sleeps for the
 * configured interval until stop clears running. The constructor only prepares the thread and
 * callbacks, so start must be called to begin polling. Replies arrive in asynchronous callbacks
 * that reset the shared isReBack flag and raise onUserlistDatato or onMesslistDatato, so handlers
 * run off the calling thread. The status and current user are set from outside through the two
 * properties and read by refush on the polling thread.
 */
using System;
using System.Threading;
using VelviDex.Err;
using VelviDex.TradCH;
using System.Configuration;
using System.Windows.Forms;
using System.Web;
namespace VelviDex.COM
{
	/// <summary>
	/// serverThread 的摘要说明。
	/// </summary>
	/// 
	public class serverThread
	{
        /// <summary>
        /// Both callbacks are created once in the constructor and reused for every request.
        /// </summary>
        private AsyncCallback cbmess;
        private AsyncCallback cbuser;
        private Thread threadserver;
        private string _webid;
        private string _username;
        private user _currentuser;//当前服务对象
        private status _currentstatus;//当前的服务状态
  
        private status[] staArr;//所有服务状态
        private DateTime startTime;
		public serverThread(string webid,string username,int charid)
		{
            _webid = webid;
            _username = username;
            _charid = charid;
            string m = ConfigurationSettings.AppSettings["refushTimespan"];
            // Interval in milliseconds from the refushTimespan app setting; int.Parse throws if it
            // is missing or not a number.
            refushtime = int.Parse(m);
            cbmess = new AsyncCallback(domesscb);
            cbuser = new AsyncCallback(douserlistcb);
            initstaArr();
			// The thread is created but not started; start runs it.
			threadserver = new  Thread(new ThreadStart (run));
		}
        internal void start()
        {
            threadserver.Start();
        }
        internal void Pause()
        {
            threadserver.Suspend();
        }
        internal void stop()
        {
            // run checks running only before each cycle, so Join can wait up to one sleep interval
            // plus one refush before returning.
            running = false;
            threadserver.Join();
        }
        #region 刷新功能

        private int refushtime;
        private bool running = true;
        /// <summary>
        /// 每隔 refushTimespan 毫秒刷新一次, 直到 stop
        /// </summary>
        private void run()
        {
            // The gap between polls is the sleep plus the time refush takes, since the sleep
            // starts only after refush returns.
            while (running)
            {
                refush();
                Thread.Sleep(refushtime);
            }
        }
        private void refush()
        {
            startTime = DateTime.Now ;
            try
            {
                // The cycle is skipped while a reply is still pending.
                if (!isReBack)
                {
                    return;
                }
                // The client list is fetched on every fourth cycle that passes the gate, starting
                // with the first.
                if (times >= 3)
                {
                    times = 0;
                    isReBack = false;
                    ch.BeginListClient(_webid, _username, cbuser, ch);
                }
                else
                {
                    times++;
                }
                // Messages are requested only when the status set through currentstatus allows
                // reading and a current user has been assigned.
                if (_currentstatus.isCanRead)
                {
                    if (_currentuser == null)
                    {
                        return;
                    }
                    isReBack = false;
                    ch.BeginReadlastMsgw(_currentuser.charid, 0, cbmess, ch);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        private void douserlistcb(IAsyncResult ar)
        {
            try
            {
                CHService ch = (CHService)ar.AsyncState;
                string[] userlist = ch.EndListClient(ar);
                // Reopened before the event so handlers cannot hold back the next poll.
                isReBack = true;
                FireAWay(userlist);
            }
            catch (Exception e)
            {
                // Reopened on failure too; otherwise polling would stop for good.
                isReBack = true;
                bugRecorder.debug("用户列表数据" + e.Message);
            }
        }
        private void domesscb(IAsyncResult ar)
        {
            try
            {
                CHService ch = (CHService)ar.AsyncState;
                // An empty reply parses to null and raises nothing; a malformed one throws into
                // the catch.
                mess[] arrLastmess = mess.Parse(ch.EndReadlastMsgw(ar));
                isReBack = true;
                if (arrLastmess == null)
                {
                    return;
                }
               
                FireMessDo(arrLastmess);
            }
            catch (Exception e)
            {
                isReBack = true;
                bugRecorder.debug("信息数据" + e.Message);
                return;
            }
        }
        #endregion 
        internal delegate void writeUserlisttoControl(string[] userlist);
        internal delegate void writeMesslisttoControl(mess[] messlist);

        internal event writeUserlisttoControl onUserlistDatato;//更新用户列表事件
        internal event writeMesslisttoControl onMesslistDatato;//更新消息事件


        internal void FireAWay(string[] userlist)
        {
            if (onUserlistDatato != null)
            {
                onUserlistDatato(userlist);
            }
        }
        internal void FireAWayformesslist(mess[] messlist)
        {
            if (onMesslistDatato != null)
            {
                onMesslistDatato(messlist);
            }
        }

        /// <summary>
        /// 改变状态的委托和事件
        /// </summary>
        internal delegate void setStatus(status sta);
        internal event setStatus onStatusChange;

        /// <summary>
        /// Same fixed table as in server; only statuses 1, 3 and 6 allow reading and writing.
        /// </summary>
        private void initstaArr()
        {
            staArr = new status[8];
            staArr[0] = new status(0, "正在初始化,请稍候", false, false);
            staArr[1] = new status(1, "交谈进行中....", true, true);
            staArr[2] = new status(2, "正在进行设置工作", false, false);
            staArr[3] = new status(3, "正在发送信息", true, true);
            staArr[4] = new status(4, "连接状态>>当前无客户", false, false);
            staArr[5] = new status(5, "当前用户下线", false, false);
            staArr[6] = new status(6, "", true, true);
        }
        private int _charid = -1;
        /// <summary>
        /// Starts at 3 so the first cycle fetches the client list.
        /// </summary>
        private int times = 3;
        /// <summary>
        /// True when no request is out; cleared before each Begin call and set again by the
        /// callbacks.
        /// </summary>
        private bool isReBack = true;
        private CHService ch = new CHService();

        private void FireMessDo(mess[] arrLastmess)
        {
            if (onMesslistDatato != null)
            {
                onMesslistDatato(arrLastmess);
            }
        }
        /// <summary>
        /// 对象属性
        /// </summary>
        #region
        /// <summary>
        /// 从server获取线程当前状态
        /// </summary>
        internal status currentstatus
        {
            get { return _currentstatus; }
            set { _currentstatus = value; }
        }
        /// <summary>
        /// 从server获取当前会话对象
        /// </summary>
        internal user currentuser
        {
            get { return _currentuser; }
            set { _currentuser = value; }
        }
        #endregion
    }
       
}
