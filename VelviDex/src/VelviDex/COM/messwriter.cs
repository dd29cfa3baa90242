/*
 * Writes messages into a RichTextBox, giving each part its own color and font. It also sends a
 * message to the chat service for the session whose charid has been set. Until charid is set, send
 * does nothing.
 */
using System.Windows.Forms;
using System.Web;
using System.Drawing;
using VelviDex.TradCH;
namespace VelviDex.COM
{
	/// <summary>
	/// messwriter 的摘要说明。
	/// </summary>
	public class messwriter
	{
        private RichTextBox _rTextBox;
        internal int charid
        {
            get { return _charid; }
            set { _charid = value; }
        }
        private CHService ch = new CHService();
        private int _charid = -1;
        internal messwriter (RichTextBox rt)
		{
            _rTextBox = rt;
            
        }
        /// <summary>
        /// The empty append puts the insertion point at the end, so each SelectionColor and
        /// SelectionFont set below styles only the text appended right after it. The result is the
        /// writer in red bold, the date in gray, and then the URL-decoded text in the message's own
        /// color and font.
        /// </summary>
        internal void sendtoScreen(mess m)
        {
            _rTextBox.SelectionLength = 0;
            _rTextBox.AppendText("");
            string q = System.Web.HttpUtility.UrlDecode(m.Mess);
            _rTextBox.SelectionColor = Color.Red;
            _rTextBox.SelectionFont = new Font("Tahoma", 14, FontStyle.Bold, GraphicsUnit.Point);
            _rTextBox.AppendText(m.writer + ": ");
            _rTextBox.SelectionColor = Color.Gray;
            _rTextBox.SelectionFont = new Font("Tahoma", 12, FontStyle.Regular, GraphicsUnit.Point);
            // The D format is the long date pattern, so only the date is shown, not the time.
            _rTextBox.AppendText("[" + string.Format("{0:D}",m.Time) +"]"+ "\n");
            _rTextBox.SelectionColor = m.rtfColor;
            _rTextBox.SelectionFont = m.rtffontstyle;
            _rTextBox.AppendText(q + "\n");
        }
        internal void sendtoScreen(mess[] ms)
        {
            if (ms == null)
            {
                return;
            }
            foreach (mess m1 in ms)
            {
                sendtoScreen(m1);
            }

        }
        internal void sendtoScreen(string mess)
        {
        }
        internal void send(mess m)
        {
            if (_charid == -1)
            {
                return;
            }
            ch.WriteMsg(_charid, m.writer, m.color, m.fontsize, m.B, m.U, m.Mess, (int)m.messType, 1);
        }
        internal void send(mess[] ms)
        {
            
        }
       
	}
}
