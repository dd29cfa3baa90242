/*
 * Represents one chat message as a value type and converts it between three forms: the
 * pipe-separated text the server sends (Parse), an HTML fragment for the web side (html), and a
 * color and font for a RichTextBox (rtfColor, rtffontstyle). The HTML color string and the Color
 * are kept in step. The nine-argument constructor takes the hex string and derives the Color on
 * first read. The Color-and-Font constructor takes a Color and builds the hex string at once.
 * Bold, underline and size are handled the same way for the font.
 */
using System;
using System.Drawing;
using System.Web;

namespace VelviDex.COM
{
	/// <summary>
	/// mess 的摘要说明。
	/// </summary>
	/// 
	public struct mess
	{
        private string _color;
        private string _mess;
        private int _size;
        private bool _B;
        private bool _U;
        private MessType _messType;
        private DateTime _messtime;
        private string _writer;
        private string _reader;
        private bool _isCanreRead;
        private Font _font;
        private Color _rtfcolor;

        /// <summary>
        /// _tempFont and _tempColor keep the starting values set by the nine-argument constructor;
        /// while _font or _rtfcolor still equal them, the getters below rebuild the font or color
        /// from _size, _B, _U and _color.
        /// </summary>
        private Font _tempFont;
        private Color _tempColor;

        private string _html;

        public bool isCanreRead
        {
            get { return _isCanreRead; }
            set {_isCanreRead = value; }
        }

        /// <summary>
        /// With the nine-argument constructor both colors start as Blue, so the first read derives
        /// the color from _color and stores it. The other constructors leave _tempColor at its
        /// default, so the color they set is returned as given.
        /// </summary>
        public Color rtfColor
        {
            get {
                if (_tempColor == _rtfcolor)
                {
                    _rtfcolor = this.Chtmltortf();
                }
                 return _rtfcolor;}
        }
        /// <summary>
        /// Compares references: only a font still identical to the placeholder from the
        /// nine-argument constructor is replaced, by one built from size, bold and underline.
        /// </summary>
        public Font rtffontstyle
        {
            get
            {
                if (_font == _tempFont)
                {
                    _font = this.FhtmlTortf();      
                }
                return _font;         
            }
        }
        public string writer
        {
            get { return _writer; }
            set { _writer = value; }
        }
        public string reader
        {
            get { return _reader; }
            set { _reader = value; }
        }

        /// <summary>
        /// Rebuilds _html on every read from the current fields, so later changes to Mess, color or
        /// type show up on the next read.
        /// </summary>
        public string html 
        {
            get
            {
                this.doMess();
                return _html;
            }
        }
        public string color
        {
            get { return _color; }
            set { _color = value; }
        }
        public string Mess
        {
            get { return _mess; }
            set { _mess = value; }
        }
        public int fontsize
        {
            get { return _size; }
            set { _size = value; }
        }
        public bool B
        {
            get { return _B; }
            set { _B = value; }
        }
        public bool U
        {
            get { return _U; }
            set { _U = value; }
        }
        internal MessType messType
        {
            get { return _messType; }
            set { _messType = value; }
        }
        public DateTime Time
        {
            get { return _messtime; }
            set {_messtime = value; }
        }
        /// <summary>
        /// Used by Parse: color is an HTML hex string, and the RichTextBox font and color are left
        /// as placeholders to be derived on first read.
        /// </summary>
        public mess(string writer, string reader, string color, string mess, int size, bool B, bool U, MessType messType, DateTime messtime)
        {
            _writer = writer;
            _reader = reader;
            _color = color;
            _mess = mess;
            _size = size;
            _B = B;
            _U = U;
            _messType = messType;
            _messtime = messtime;
            _html = "";
            _isCanreRead = true;
            _tempFont = new Font("Tahoma", _size, FontStyle.Regular, GraphicsUnit.Point);
            _font = _tempFont;
            _tempColor = Color.Blue;
            _rtfcolor = _tempColor;
        }
        /// <summary>
        /// 构造系统发回的消息
        /// </summary>
        /// <param name="mess">消息内容</param>
        public mess(string mess) : this()
        {
            // this() clears every field first, so the placeholders are null and empty and the font
            // and color set here are returned unchanged; system messages cannot be re-read and use
            // black in HTML.
            _writer = "系统消息";
            this._reader = "";
            _rtfcolor = Color.Blue;
            this._mess = mess;
            _font = new Font("Tahoma", 14, FontStyle.Regular, GraphicsUnit.Point);
            _messType = MessType.SysMess;
            _messtime = DateTime.Now;
            _html = "";
            _isCanreRead = false;
            this._size = (int)_font.Size;
            this._B = _font.Bold;
            this._U = _font.Underline;
            this._color = "#000000";
        }
        /// <summary>
        /// Takes RichTextBox input: size, bold and underline are copied from the font, and the HTML
        /// color is built from the Color, e.g. (255, 128, 0) gives #FF8000.
        /// </summary>
        public mess(string writer, Color color, string mess, Font font, MessType messType, DateTime messtime) : this()
        {
            _writer = writer;
            _reader = "";
            _rtfcolor = color;
            _mess = mess;
            _font = font;
            _messType = messType;
            _messtime = messtime;
            _html = "";
            _isCanreRead = true;
            this._size = (int)font.Size;
            this._B = font.Bold;
            this._U = font.Underline;
            this._color = ColorToHtmlcolor(this._rtfcolor);
        }
        /// <summary>
        /// 解析服务器传回的消息, 一行一条: writer|reader|color|mess|size|B|U|messType|time
        /// </summary>
        /// <returns>没有消息时返回 null</returns>
        public static mess[] Parse(string s)
        {
            // Null, empty or whitespace-only input gives null, not an empty array; callers test
            // for null to skip raising events.
            if (s == null || s.Trim().Length == 0)
            {
                return null;
            }
            string[] lines = s.Trim().Split('\n');
            mess[] res = new mess[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                // Each line must hold nine '|' fields in the order writer, reader, color, text,
                // size, bold, underline, type number, time; a missing field or an unparsable value
                // throws and no array is returned. The trailing \r is stripped so CRLF text also
                // works.
                string[] f = lines[i].Trim('\r').Split('|');
                res[i] = new mess(f[0], f[1], f[2], f[3], int.Parse(f[4]), bool.Parse(f[5]), bool.Parse(f[6]), (MessType)int.Parse(f[7]), DateTime.Parse(f[8]));
            }
            return res;
        }
        private string ColorToHtmlcolor(Color c)
        {
            // Two uppercase hex digits per channel; alpha is dropped.
            return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
        }
        /// <summary>
        /// Null gives Blue and a length other than 6 or 7 gives Black; with 7 characters the first
        /// (normally '#') is skipped, so '#FF8000' yields R 255, G 128, B 0.
        /// </summary>
        private Color Chtmltortf()
        {
            if (_color == null)
            {
                return Color.Blue;
            }
            else
            {
                if (_color.Length != 7 && _color.Length != 6)
                {
                    return Color.Black;
                }
                else
                {
                    string reds;
                    string greens;
                    string blues;
                    if (_color.Length == 7)
                    {
                        reds = _color.Substring(1, 2);
                        greens = _color.Substring(3, 2);
                        blues = _color.Substring(5, 2);
                    }
                    else
                    {
                        reds = _color.Substring(0, 2);
                        greens = _color.Substring(2, 2);
                        blues = _color.Substring(4, 2);
                    }
                    return Color.FromArgb(this.fromHex(reds), this.fromHex(greens), this.fromHex(blues));
                }
            }
        }
        /// <summary>
        /// Any non-hex character makes the whole pair 0; otherwise the value is 16 times the first
        /// digit plus the second, e.g. '1a' becomes '1A' and 16*1+10 = 26.
        /// </summary>
        private int fromHex(string str)
        {
            str = str.ToUpper();
            char[] hex = str.ToCharArray();
            string tableHex = "0123456789ABCDEF";
            foreach (char c in hex)
            {
                if (tableHex.IndexOf(c) < 0)
                {
                    return 0;
                }
            }
            return 16 * Uri.FromHex(hex[0]) + Uri.FromHex(hex[1]);
        }
        private Font FhtmlTortf()
        {
            FontStyle fs = (this._B) ? FontStyle.Bold : FontStyle.Regular;
            if (this._U)
            {
                fs |= FontStyle.Underline;
            }
            return new Font("Tahoma", this._size, fs, GraphicsUnit.Point);
        }
        /// <summary>
        /// Each branch ends the HTML with '|' and the enum name of the type, which the receiver can
        /// split off; a type not listed leaves _html unchanged.
        /// </summary>
        private void doMess()
        {
            string timestr;
            switch (this._messType)
            {
                case MessType.CommentMess:

                    // The parts are not zero-padded: 9:05:03 shows as 9:5:3.
                    timestr = this._messtime.Hour + ":" + this._messtime.Minute + ":" + this._messtime.Second;
                    // Writer name and text are HTML-encoded and the color is attribute-encoded, so
                    // characters such as < or quotes in them appear as text instead of markup.
                    this._html ="<font color=#0033cc size=3><B>" + HttpUtility.HtmlEncode(this._writer) + "</B></font><font color=#888888 size=2>  [" + timestr + "]</font><br>&nbsp;&nbsp;&nbsp;";

                    this._html += "<font color=\"" + HttpUtility.HtmlAttributeEncode(this._color) + "\" size=" + this._size + ">";
                    // U opens before B and closes after it, so the tags nest properly.
                    if (this._U)
                    {
                        this._html += "<U>";
                    }
                    if (this._B)
                    {
                        this._html += " <B>";
                    }
                    this._html += HttpUtility.HtmlEncode(this._mess);
                    if (this._B)
                    {
                        this._html += " </B>";
                    }
                    if (this._U)
                    {
                        this._html += "</U>";
                    }
                    this._html += " </font><br>";
                    this._html +=  "|" + this._messType;
                    break;
                case MessType.FileMess:
                    // The message text is used as the file address: it is encoded for a JavaScript
                    // string, then for the HTML attribute, and the link opens it in a new window.
                    this._html = "<font color='#000000' size=" + this._size + ">" + HttpUtility.HtmlEncode(this._writer) + "向您传送文件<a href=\"javascript:window.open('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(this._mess)) + "','tt','height=0,width=0,menubar=1');history.go(-1);\" style=cursor:hand >保存或打开</a></font>|" + this._messType;
                    break;
                case MessType.WebMess:
                    // Web and system message text is inserted as is, so it is treated as HTML.
                    this._html = this._mess + "|" + this._messType;
                    break;
                case MessType.SysMess:
                    this._html = this._mess + "|" + this._messType;
                    break;
            }
        }
    }
}
