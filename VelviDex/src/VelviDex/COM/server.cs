/*
 * Polls the chat service on a System.Threading.Timer and passes the results to subscribers through
 * events. Each tick may ask for the client list. When the current status allows reading and a
 * current user is set, it also asks for that user's latest messages. Both requests are
 * asynchronous; their callbacks parse the reply and raise onUserlistDatato or onMesslistDatato. A
 * shared isReBack flag stops a tick from issuing new requests while an earlier one is still out.
 * Status changes go through set_Status, which picks an entry from a fixed table and raises
 * onStatusChange.
 */
using System;
using System.Windows.Forms;
using System.Web;
using System.Threading;
using VelviDex.Err;
using VelviDex.TradCH;
using System.Configuration;
 


namespace VelviDex.COM
{
    public class server
    {
        private string _webid;
        private string _username;
        private user _currentuser;//当前服务对象
        private status _currentstatus;//当前的服务状态
        /// <summary>
        /// 定时对象
        /// </summary>
        private System.Threading.Timer timer1;

        /// <summary>
        /// Filled by initstaArr; set_Status picks from it by index.
        /// </summary>
        private status[] staArr;//所有服务状态
        private int startTime;
        private CHService ch = new CHService();
        private int _charid = -1;
        /// <summary>
        /// Milliseconds spent in the last refush that got past the early returns.
        /// </summary>
        private int _tempTimespan = 0;
        /// <summary>
        /// Starts at 3 so the very first tick asks for the client list at once.
        /// </summary>
        private int times = 3;
        /// <summary>
        /// True when no request is outstanding; cleared before each Begin call and set again by
        /// whichever callback completes.
        /// </summary>
        private bool isReBack = true;
        
        public server(string webid, string username, int charid)
        {
            _webid = webid;
            _username = username;
            _charid = charid;
            // The refresh interval in milliseconds comes from the refushTimespan app setting; a
            // missing or non-numeric value makes int.Parse throw and the server is not built.
            string m = ConfigurationSettings.AppSettings["refushTimespan"];
            int refushtime = int.Parse(m);
            // The status table must exist before set_Status(4) below reads it.
            initstaArr();
            TimerCallback timerDelegate = new TimerCallback(refush);//创建刷新委托
            // The first tick comes after one interval and then one every interval, on thread-pool
            // threads, so refush and the events it leads to run off the thread that built the
            // server.
            timer1 = new System.Threading.Timer(timerDelegate, null, refushtime, refushtime);//创建定时器
            set_Status(4);//连接状态>>当前无客户
        }
        /// <summary>
        /// 根据定时器状态刷新的方法
        /// </summary>
        /// <param name="state"></param>
        private void refush(object state)
        {
            startTime = Environment.TickCount;
            try
            {
                AsyncCallback cbuser = new AsyncCallback(douserlistcb);
                // The whole tick is skipped while a reply is pending.
                if (!isReBack)
                {
                    return;
                }
                // The client list is fetched on every fourth tick that passes the gate: after a
                // fetch times is 0, the next three ticks raise it to 3, and the fourth fetches
                // again.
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
                // Message reading depends on the current status; in the table only statuses 1, 3
                // and 6 allow it.
                if (_currentstatus.isCanRead)
                {
                    if (_currentuser == null)
                    {
                        return;
                    }
                    AsyncCallback cbmess = new AsyncCallback(domesscb);
                    isReBack = false;
                    ch.BeginReadlastMsgw(_currentuser.charid, 0, cbmess, ch);
                }
                _tempTimespan = Environment.TickCount - startTime;
            }
            catch (Exception e)
            {
                // Any error while issuing the requests is written to the error log and shown in a
                // message box.
                bugRecorder.debug("刷新信息" + e.Message);
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// 更新用户列表
        /// </summary>
        /// <param name="ar"></param>
        private void douserlistcb(IAsyncResult ar)
        {
            try
            {
                // The service object was passed as the async state, so End is called on the same
                // instance that began the call.
                CHService ch = (CHService)ar.AsyncState;
                string[] userlist = ch.EndListClient(ar);
                // The gate is reopened before the event so a slow handler does not hold back later
                // ticks.
                isReBack = true;
                FireAWay(userlist);
            }
            catch (Exception e)
            {
                // Failures also reopen the gate; otherwise no later tick would poll again.
                isReBack = true;
                bugRecorder.debug("用户列表数据" + e.Message);
            }
        }

        /// <summary>
        /// 更新用户消息
        /// </summary>
        /// <param name="ar"></param>
        private void domesscb(IAsyncResult ar)
        {
            try
            {
                CHService ch = (CHService)ar.AsyncState;
                // Parse returns null for an empty reply, and then no event is raised; a malformed
                // reply throws and ends in the catch.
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
            }
        }
        #region 状态列表

        /// <summary>
        /// 设置 状态
        /// </summary>
        /// <param name="index">状态列表的索引</param>
        internal void set_Status(int index)
        {
            // An index outside the table is ignored and no event is raised.
            if (index < 0 || index > staArr.Length - 1)
            {
                return;
            }
            _currentstatus = staArr[index];
            FireWayforStatuschange(_currentstatus);
        }

        private void initstaArr()
        {
            // Each status's index matches its slot; only 1, 3 and 6 allow reading and writing.
            staArr = new status[8];
            staArr[0] = new status(0, "正在初始化,请稍候", false, false);
            staArr[1] = new status(1, "交谈进行中....", true, true);
            staArr[2] = new status(2, "正在进行设置工作", false, false);
            staArr[3] = new status(3, "正在发送信息", true, true);
            staArr[4] = new status(4, "连接状态>>当前无客户", false, false);
            staArr[5] = new status(5, "当前用户下线", false, false);
            staArr[6] = new status(6, "", true, true);
        }

        /// <summary>
        /// 事件
        /// </summary>
        #region
        /// <summary>
        /// 写用户列表数据委托
        /// </summary>
        /// <param name="userlist"></param>
        internal delegate void writeUserlisttoControl(string[] userlist);
        /// <summary>
        /// 写消息列表数据委托
        /// </summary>
        /// <param name="messlist"></param>
        internal delegate void writeMesslisttoControl(mess[] messlist);
        /// <summary>
        /// 用户列表更新后触发事件
        /// </summary>
        internal event writeUserlisttoControl onUserlistDatato;//更新用户列表事件
        /// <summary>
        /// 消息列表更新后触发事件
        /// </summary>
        internal event writeMesslisttoControl onMesslistDatato;//更新消息事件
        #endregion
        /// <summary>
        /// 改变状态的委托和事件
        /// </summary>
        internal delegate void setStatus(status sta);
        /// <summary>
        /// 当服务状态发生改变引发事件
        /// </summary>
        internal event setStatus onStatusChange;

        /// <summary>
        /// 用户列表更新
        /// </summary>
        /// <param name="userlist"></param>
        internal void FireAWay(string[] userlist)
        {
            if (onUserlistDatato != null)
            {
                onUserlistDatato(userlist);
            }
        }
        /// <summary>
        /// 消息列表更新
        /// </summary>
        /// <param name="messlist"></param>
        internal void FireAWayformesslist(mess[] messlist)
        {
            if (onMesslistDatato != null)
            {
                onMesslistDatato(messlist);
            }
        }
        /// <summary>
        /// 调用更改状态时方法
        /// </summary>
        /// <param name="sta"></param>
        internal void FireWayforStatuschange(status sta)
        {
            // Handlers receive _currentstatus, which set_Status has just assigned.
            if (onStatusChange != null)
            {
                onStatusChange(_currentstatus);
            }
        }
        /// <summary>
        /// 更新消息
        /// </summary>
        /// <param name="arrLastmess"></param>
        private void FireMessDo(mess[] arrLastmess)
        {
            // Raises the same event as FireAWayformesslist; the message callback uses it.
            if (onMesslistDatato != null)
            {
                onMesslistDatato(arrLastmess);
            }
        }
        #endregion
        /// <summary>
        /// 属性列表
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
