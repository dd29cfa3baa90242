/*
 * Runs the agent's main chat window. After a login dialog succeeds in Load, it builds the
 * canned-reply tree and creates a server object that raises user-list, status and message events,
 * plus a message writer bound to the transcript box. User-list events are moved to the form's
 * thread and compared by CLlist; when something changed, the conversation list is rebuilt and the
 * agent is alerted. Claiming a conversation from the list's context menu or by double-click goes
 * through receiveclient, which sets the shared chat id and current user on the form, the writer
 * and the server, then asks the server for status 1. Typed text, canned replies and file notices
 * go out through the writer. The guest tab builds its own list, service and polling timer on first
 * use, and closing the window asks the service to end the agent's session.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using VelviDex.COM;
using VelviDex.TradCL;
using VelviDex.TradCH;

namespace VelviDex
{
	/// <summary>
	/// TalreNixMain - 主界面
	/// </summary>
	public class TalreNixMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList toolbarimages;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.ContextMenu user_operater;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem_receiveuser;
		private System.Windows.Forms.MenuItem menuItem_rejectuser;
		private System.Windows.Forms.MenuItem menuItem_nameduser;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;


		//后来增加

		private System.Windows.Forms.FontDialog fontDialog;

		private delegate void databindmessCallBack(string[] arr);

		//便于我们开线程接受信息,但目前不稳定
		private myThodCallBack DbindDatatoListView1;
		private delegate void myThodCallBack(string[] arr);

		private string _customerStyle;
		/// <summary>
		/// -1 means no conversation is selected. New-message checks are skipped while it stays -1.
		/// </summary>
		private int _charid=-1;
		/// <summary>
		/// Copied from the login dialog. It is passed to the server object, the canned-reply and
		/// guest services and every admin dialog; bindShotcut runs only when it is non-null.
		/// </summary>
		private string	_webid;
		private string	_username;
		/// <summary>
		/// Created last in Load and bound to richTextBox1. Every incoming and outgoing message
		/// passes through it, and receiveclient keeps its charid equal to _charid.
		/// </summary>
		private VelviDex.COM.messwriter messWriter;
		/// <summary>
		/// Created only on the first selection of the guest tab, so t1_Tick and
		/// lvOnlineGuest_DoubleClick depend on that tab having been opened.
		/// </summary>
		private VelviDex.TradCL.CLService cl;
		/// <summary>
		/// Raises the three events handled below; receiveclient keeps its currentuser equal to
		/// _currentuser.
		/// </summary>
		private VelviDex.COM.server bS;
		/// <summary>
		/// Last status raised by bS; treeView2_DoubleClick reads its isCanWrite before sending a
		/// canned reply.
		/// </summary>
		private VelviDex.COM.status _currentStatus;

		internal int charid
		{
			get{return _charid ;}
			set{_charid=value;}
		}
		internal string username 
		{
			get{return _username;}
			set{_username = value;}
		}
		internal string webid
		{
			get{return _webid;}
			set{_webid = value;}
		}
		internal string customerStyle
		{
			get{return _customerStyle;}
			set{_customerStyle = value;}
		}
		/// <summary>
		/// Set only when the login dialog returns OK. TalreNixMain_Closing reads it to decide
		/// whether a session exists to end.
		/// </summary>
		internal bool islogin
		{
			get{return _islogin;}
			set{_islogin = value;}
		}
		private bool _islogin = false;

		/// <summary>
		/// Holds the last polled user list and pending messages. bS_onUserlistDatato asks it
		/// whether anything changed, and bindUserlistToListView1 reads its messlist and haveuser.
		/// </summary>
		private VelviDex.COM.userlist CLlist = new VelviDex.COM.userlist();
		/// <summary>
		/// Service used for canned replies, chat history, claiming a chat and ending the session.
		/// </summary>
		private VelviDex.TradCH.CHService ch = new VelviDex.TradCH.CHService();

		/// <summary>
		/// These defaults apply until the font dialog (toolbar index 1) replaces them. Outgoing
		/// messages use them.
		/// </summary>
		private System.Drawing.Font currentFont = new System.Drawing.Font("Tahoma",13,System.Drawing.GraphicsUnit.Pixel);
		private System.Drawing.Color currentColor = System.Drawing.Color.Black;
		
		/// <summary>
		/// Null until the guest tab is first selected, because it is built in code rather than in
		/// InitializeComponent.
		/// </summary>
		private System.Windows.Forms.ListView lvOnlineGuest;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.TreeView treeView2;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage shotcutpage;
		private System.Windows.Forms.TabPage onlineuserpage;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TabControl tabControl2;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton font;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton save;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton web;
		private System.Windows.Forms.ToolBarButton file;
		private System.Windows.Forms.TabPage onlineGuest;
		private System.Windows.Forms.RichTextBox sendBox;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.ToolBar toolbar;
		/// <summary>
		/// Also created on the first visit to the guest tab. A non-null value tells
		/// tabControl2_SelectedIndexChanged that the list is already built.
		/// </summary>
		private System.Windows.Forms.Timer t1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.MenuItem menuItem_update;
		/// <summary>
		/// Null until a chat is claimed. bS_onStatusChange shows its name, and the file-send case
		/// reads its username.
		/// </summary>
		private VelviDex.COM.user _currentuser;
		
		/// <summary>
		/// An exception from InitializeComponent is only logged, so construction still completes.
		/// </summary>
		public TalreNixMain()
		{
			try
			{
				InitializeComponent();
			}
			catch(Exception ee)
			{
				Err.bugRecorder.debug(ee.Message);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TalreNixMain));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem_update = new System.Windows.Forms.MenuItem();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.toolbarimages = new System.Windows.Forms.ImageList(this.components);
			this.user_operater = new System.Windows.Forms.ContextMenu();
			this.menuItem_receiveuser = new System.Windows.Forms.MenuItem();
			this.menuItem_rejectuser = new System.Windows.Forms.MenuItem();
			this.menuItem_nameduser = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.fontDialog = new System.Windows.Forms.FontDialog();
			this.treeView2 = new System.Windows.Forms.TreeView();
			this.listView1 = new System.Windows.Forms.ListView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.sendBox = new System.Windows.Forms.RichTextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.shotcutpage = new System.Windows.Forms.TabPage();
			this.onlineuserpage = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.toolbar = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.font = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.save = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.web = new System.Windows.Forms.ToolBarButton();
			this.file = new System.Windows.Forms.ToolBarButton();
			this.tabControl2 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.onlineGuest = new System.Windows.Forms.TabPage();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.panel1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.shotcutpage.SuspendLayout();
			this.onlineuserpage.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.tabControl2.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem2,
																					  this.menuItem15,
																					  this.menuItem3});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem8,
																					  this.menuItem9,
																					  this.menuItem10});
			this.menuItem1.Text = "管理客服";
			// 
			// menuItem8
			// 
			this.menuItem8.Enabled = false;
			this.menuItem8.Index = 0;
			this.menuItem8.Text = "切换客服";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 1;
			this.menuItem9.Text = "客服角色";
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 2;
			this.menuItem10.Text = "客服管理";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem11,
																					  this.menuItem12,
																					  this.menuItem13,
																					  this.menuItem14});
			this.menuItem2.Text = "设置";
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 0;
			this.menuItem11.Text = "快捷信息设置";
			this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 1;
			this.menuItem12.Text = "消息字体设置";
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 2;
			this.menuItem13.Text = "管理客户端";
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 3;
			this.menuItem14.Text = "生成代码";
			this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 2;
			this.menuItem15.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem16});
			this.menuItem15.Text = "留言管理";
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 0;
			this.menuItem16.Text = "查看留言";
			this.menuItem16.Click += new System.EventHandler(this.menuItem16_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 3;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem4,
																					  this.menuItem_update});
			this.menuItem3.Text = "帮助";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 0;
			this.menuItem4.Text = "关于商客通";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem_update
			// 
			this.menuItem_update.Index = 1;
			this.menuItem_update.Text = "在线升级";
			this.menuItem_update.Click += new System.EventHandler(this.menuItem_update_Click);
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(200, 451);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(568, 22);
			this.statusBar1.TabIndex = 1;
			// 
			// toolbarimages
			// 
			this.toolbarimages.ImageSize = new System.Drawing.Size(16, 16);
			this.toolbarimages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarimages.ImageStream")));
			this.toolbarimages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// user_operater
			// 
			this.user_operater.Popup += new System.EventHandler(this.user_operater_Popup);
			// 
			// menuItem_receiveuser
			// 
			this.menuItem_receiveuser.Index = -1;
			this.menuItem_receiveuser.Text = "";
			// 
			// menuItem_rejectuser
			// 
			this.menuItem_rejectuser.Index = -1;
			this.menuItem_rejectuser.Text = "";
			// 
			// menuItem_nameduser
			// 
			this.menuItem_nameduser.Index = -1;
			this.menuItem_nameduser.Text = "";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = -1;
			this.menuItem5.Text = "菜单五";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = -1;
			this.menuItem6.Text = "";
			// 
			// menuItem7
			// 
			this.menuItem7.Index = -1;
			this.menuItem7.Text = "";
			// 
			// fontDialog
			// 
			this.fontDialog.AllowVerticalFonts = false;
			this.fontDialog.ShowColor = true;
			// 
			// treeView2
			// 
			this.treeView2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeView2.CausesValidation = false;
			this.treeView2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView2.ImageList = this.toolbarimages;
			this.treeView2.ItemHeight = 20;
			this.treeView2.Location = new System.Drawing.Point(0, 0);
			this.treeView2.Name = "treeView2";
			this.treeView2.Scrollable = false;
			this.treeView2.ShowRootLines = false;
			this.treeView2.Size = new System.Drawing.Size(192, 448);
			this.treeView2.TabIndex = 0;
			this.treeView2.DoubleClick += new System.EventHandler(this.treeView2_DoubleClick);
			// 
			// listView1
			// 
			this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listView1.ContextMenu = this.user_operater;
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(192, 448);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
			// 
			// splitter1
			// 
			this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitter1.Location = new System.Drawing.Point(200, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 451);
			this.splitter1.TabIndex = 5;
			this.splitter1.TabStop = false;
			// 
			// sendBox
			// 
			this.sendBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sendBox.Location = new System.Drawing.Point(0, 0);
			this.sendBox.Name = "sendBox";
			this.sendBox.Size = new System.Drawing.Size(565, 80);
			this.sendBox.TabIndex = 6;
			this.sendBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sendBox_KeyDown);
			this.sendBox.Text = "";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.tabControl1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(200, 473);
			this.panel1.TabIndex = 7;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.shotcutpage);
			this.tabControl1.Controls.Add(this.onlineuserpage);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.ItemSize = new System.Drawing.Size(60, 17);
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(200, 473);
			this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabControl1.TabIndex = 5;
			// 
			// shotcutpage
			// 
			this.shotcutpage.Controls.Add(this.treeView2);
			this.shotcutpage.Location = new System.Drawing.Point(4, 21);
			this.shotcutpage.Name = "shotcutpage";
			this.shotcutpage.Size = new System.Drawing.Size(192, 448);
			this.shotcutpage.TabIndex = 0;
			this.shotcutpage.Text = "快捷信息";
			// 
			// onlineuserpage
			// 
			this.onlineuserpage.Controls.Add(this.listView1);
			this.onlineuserpage.Location = new System.Drawing.Point(4, 21);
			this.onlineuserpage.Name = "onlineuserpage";
			this.onlineuserpage.Size = new System.Drawing.Size(192, 448);
			this.onlineuserpage.TabIndex = 1;
			this.onlineuserpage.Text = "在线客户";
			this.onlineuserpage.Visible = false;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.sendBox);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(203, 371);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(565, 80);
			this.panel2.TabIndex = 8;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.button1);
			this.panel3.DockPadding.All = 20;
			this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel3.Location = new System.Drawing.Point(453, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(112, 80);
			this.panel3.TabIndex = 7;
			// 
			// button1
			// 
			this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.button1.Enabled = false;
			this.button1.Location = new System.Drawing.Point(20, 20);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 40);
			this.button1.TabIndex = 0;
			this.button1.Text = "发送信息[Enter]";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// toolbar
			// 
			this.toolbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButton1,
																					   this.font,
																					   this.toolBarButton2,
																					   this.save,
																					   this.toolBarButton4,
																					   this.web,
																					   this.file});
			this.toolbar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolbar.DropDownArrows = true;
			this.toolbar.ImageList = this.toolbarimages;
			this.toolbar.Location = new System.Drawing.Point(203, 343);
			this.toolbar.Name = "toolbar";
			this.toolbar.ShowToolTips = true;
			this.toolbar.Size = new System.Drawing.Size(565, 28);
			this.toolbar.TabIndex = 9;
			this.toolbar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolbar.Wrappable = false;
			this.toolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolbar_ButtonClick);
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// font
			// 
			this.font.ImageIndex = 0;
			this.font.Text = "字体";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// save
			// 
			this.save.ImageIndex = 1;
			this.save.Text = "保存记录";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// web
			// 
			this.web.Enabled = false;
			this.web.ImageIndex = 2;
			this.web.Text = "发送网页";
			// 
			// file
			// 
			this.file.Enabled = false;
			this.file.ImageIndex = 3;
			this.file.Text = "发送文件";
			// 
			// tabControl2
			// 
			this.tabControl2.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
			this.tabControl2.Controls.Add(this.tabPage1);
			this.tabControl2.Controls.Add(this.onlineGuest);
			this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl2.Location = new System.Drawing.Point(203, 0);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Size = new System.Drawing.Size(565, 343);
			this.tabControl2.TabIndex = 10;
			this.tabControl2.SelectedIndexChanged += new System.EventHandler(this.tabControl2_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.richTextBox1);
			this.tabPage1.Location = new System.Drawing.Point(4, 24);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(557, 315);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "在线对话";
			// 
			// richTextBox1
			// 
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTextBox1.Location = new System.Drawing.Point(0, 0);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new System.Drawing.Size(557, 315);
			this.richTextBox1.TabIndex = 0;
			this.richTextBox1.Text = "";
			this.richTextBox1.TextChanged += new System.EventHandler(this.richTextBox1_TextChanged);
			// 
			// onlineGuest
			// 
			this.onlineGuest.Location = new System.Drawing.Point(4, 24);
			this.onlineGuest.Name = "onlineGuest";
			this.onlineGuest.Size = new System.Drawing.Size(557, 315);
			this.onlineGuest.TabIndex = 1;
			this.onlineGuest.Text = "在线访客";
			// 
			// TalreNixMain
			// 
			this.AcceptButton = this.button1;
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.AutoScroll = true;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(768, 473);
			this.Controls.Add(this.tabControl2);
			this.Controls.Add(this.toolbar);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Name = "TalreNixMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "商客通客服";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TalreNixMain_Closing);
			this.Load += new System.EventHandler(this.TalreNixMain_Load);
			this.panel1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.shotcutpage.ResumeLayout(false);
			this.onlineuserpage.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.tabControl2.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop on this form; the login dialog is shown from its Load handler,
			// not here.
			Application.Run(new TalreNixMain());
		}

		/// <summary>
		/// Shows the login dialog modally before anything else. On OK it copies webid and username
		/// and sets _islogin, then sets up the list columns, canned replies, the server object and
		/// the writer in that order. Any exception in this setup is logged and shown, and the
		/// window is closed.
		/// </summary>
		private void TalreNixMain_Load(object sender, System.EventArgs e)
		{
			try
			{
				login loginui=new login(); 
				if(loginui.ShowDialog(this)!=DialogResult.OK)
				{
					loginui.Close();
					this.Width=0;
					this.Height=0;
					// closed once it is made: Mono's form can't be closed while Load runs
					this.BeginInvoke(new MethodInvoker(this.Close));
					return;
				}
				else
				{
					this._webid=loginui.webid;
					this._username=loginui.username;
					this._islogin=true;
					loginui.Close();
				}
		

				//如果登录成功
				listView1.Columns.Add(new ColumnHeader());
				// Column order must match the subitems added in bindUserlistToListView1: name,
				// chat id, status. The claim handlers read these back as Text, SubItems[1] and
				// SubItems[2].
				listView1.Columns[0].Text="客户名称";
				listView1.Columns.Add(new ColumnHeader());
				listView1.Columns[1].Text="对话ID";
				listView1.Columns.Add(new ColumnHeader());
				listView1.Columns[2].Text="客户状态";
				if(_webid!=null) this.bindShotcut();

				// bS is created while _charid is still -1. Its events are wired right after
				// construction.
				bS=new VelviDex.COM.server(_webid,_username,_charid);
			
				bS.onUserlistDatato+=new VelviDex.COM.server.writeUserlisttoControl(bS_onUserlistDatato);
				bS.onStatusChange+=new VelviDex.COM.server.setStatus(bS_onStatusChange);
				bS.onMesslistDatato+=new VelviDex.COM.server.writeMesslisttoControl(bS_onMesslistDatato);
				//调用父win窗口刷新控件的组件
				DbindDatatoListView1 = new myThodCallBack(this.bindUserlistToListView1);
				// bindUserlistToListView1 and bS_onMesslistDatato both use messWriter, so it must
				// exist before those events deliver data.
				messWriter=new VelviDex.COM.messwriter(richTextBox1);
			}
			catch(Exception ee)
			{
				Err.bugRecorder.debug(ee.Message);
				// without its server and message writer the window can't work: close it once it is made
				MessageBox.Show(ee.Message);
				this.BeginInvoke(new MethodInvoker(this.Close));
			}
		}
	
		#region 绑定快捷信息
		/// <summary>
		/// Builds a two-level tree from one DataSet: one root per row of the messtype table, with
		/// the rows of the mess table that share its MessTypeID as children. Column 1 of each row
		/// gives the node text.
		/// </summary>
		private void bindShotcut()
		{

			DataSet ds = ch.listShotcutwin(_webid,true);
			// i is the index of the root just added, so Nodes[i] is tn1; this holds because roots
			// are added only here, starting from an empty tree.
			int i=0;
			foreach(DataRow r in ds.Tables["messtype"].Rows)
			{
				string MessTypeName=r[1].ToString();
				
				TreeNode tn1=new TreeNode(MessTypeName);
				this.treeView2.Nodes.Add(tn1);

				// The value is put in unquoted, so MessTypeID must be numeric for Select to parse
				// the filter.
				String sqlWhere="MessTypeID="+r["MessTypeID"];

				DataRow[] dr = ds.Tables["mess"].Select(sqlWhere);
				
				//设置类别的图片
				treeView2.Nodes[i].ImageIndex=4;
				treeView2.Nodes[i].SelectedImageIndex=4;

				foreach(DataRow r1 in dr)
				{
					TreeNode thenode = new TreeNode(r1[1].ToString().Trim(),5,5);
					treeView2.Nodes[i].Nodes.Add(thenode);
				}

				i++;
			}

		}
		#endregion
		/// <summary>
		/// Runs on the form's thread through DbindDatatoListView1. It sets server status 4 when
		/// CLlist has no users and status 5 when the held chat is gone, then replaces all rows.
		/// </summary>
		private void bindUserlistToListView1(string[] userlist)
		{
			// Pending messages are written to the screen before any early return, even when no
			// user is left.
			messWriter.sendtoScreen(CLlist.messlist);
			if(!CLlist.haveuser)
			{//监控客户超时状态
				bS.set_Status(4);
				listView1.Items.Clear();
				return ;
			}
			
			// After status 5 is set, the rows are still rebuilt below.
			if(_charid!=-1&&!CLlist.checkauserIsonline(_charid))
			{
				//当前对话用户已经下线web引用程序超时
				bS.set_Status(5);
			}
			if(userlist==null) 
			{
				listView1.Items.Clear();
				return ;
			}
			
			int len=userlist.Length;
			// The array is sized to the entry count, so every slot is filled before AddRange.
			ListViewItem[] li = new ListViewItem[len];
			listView1.View=View.Details;
			// BeginUpdate and EndUpdate bracket the clear and refill so the list is redrawn once.
			this.listView1.BeginUpdate();
			listView1.Items.Clear();
			int _i=0;
			foreach(string ss in userlist)
			{
				// Each entry needs at least four '|' fields: name, a flag compared with "False",
				// chat id and status. For example, "guest|False|12|waiting" gives the row guest /
				// 12 / waiting with image 0.
				string[] s=ss.Split('|');
				li[_i]=new ListViewItem(s[0]);
				li[_i].SubItems.Add(s[2]);
				li[_i].SubItems.Add(s[3]);//状态
				// Any value other than exactly "False" selects image 1.
				if(s[1]=="False")
				{
					li[_i].ImageIndex=0;
				}
				else
				{
					li[_i].ImageIndex=1;
				}
				_i++;
			}
			//绑定数据
			this.listView1.Items.AddRange(li);
			this.listView1.EndUpdate();
		}

		/// <summary>
		/// Called by bS with each polled user list. The list is rebuilt only on a change, but the
		/// held chat is checked for new messages on every call.
		/// </summary>
		private void bS_onUserlistDatato(string[] userlist)
		{//这个方法接受每一个5秒传回来的用户列表
			// The service's callback arrives on a pool thread; the controls are touched on the form's thread.
			if(this.InvokeRequired){this.Invoke(new VelviDex.COM.server.writeUserlisttoControl(bS_onUserlistDatato),new object[]{userlist});return;}

			// The list is rebuilt, and the agent alerted, only when CLlist reports a change since
			// the last poll.
			if(CLlist.isHasChange(userlist))
			{//当已经绑定过的对话用户状态发生变化的时候,开彻底刷新对话用户
				if(this.listView1!=null)
				{
					// Invoke runs the list rebuild on the thread that owns the form's controls and
					// waits for it to finish. This works whether the server event arrives on a
					// worker thread or on the UI thread.
					this.Invoke(DbindDatatoListView1, new object[]{userlist});
				}

				// The beep and alert appear only when the window is minimized; otherwise the form
				// just takes focus.
				if (this.WindowState==FormWindowState.Minimized) 
				{
					Microsoft.VisualBasic.Interaction.Beep();
					alert a = new alert(CLlist.mess);
					// ShowDialog blocks this handler until the alert closes. OK restores the
					// window.
					if(a.ShowDialog()==DialogResult.OK)
					{
						this.WindowState=FormWindowState.Normal;
						this.Focus();
					}
				}
				else
				{
					this.Focus();
				}
			}
			//如果当前的客服对话为空的时候则不用检查
			if(_charid<0)return ;

			// NewMess is read only after checkNewMess reports true for the held chat.
			if(CLlist.checkNewMess(_charid))
			{//检测当前对话的用户是否有信息过来
				messWriter.sendtoScreen(CLlist.NewMess);
			}

		}

		/// <summary>
		/// Claims the first selected row and does nothing when no row is selected.
		/// </summary>
		private void menuItem_receiveuser_Click(object sender, System.EventArgs e)
		{
			listView1.MultiSelect=false;
			if(listView1.SelectedItems.Count==0)return ;
			ListViewItem li=listView1.SelectedItems[0];
			if(li==null)return ;
			string username=li.Text;
			// SubItems[1] is the chat id written from s[2] in bindUserlistToListView1, and
			// int.Parse requires it to be an integer.
			int charid=int.Parse(li.SubItems[1].Text);
			string status=li.SubItems[2].Text;

			receiveclient(username,charid,status);
		}

		private void user_operater_Popup(object sender, System.EventArgs e)
		{
			
			try
			{
				menuItem_receiveuser.Text="接受用户";
				// Removing the handler before adding it keeps exactly one handler attached,
				// however many times the menu pops up.
				menuItem_receiveuser.Click-=new EventHandler(this.menuItem_receiveuser_Click);
				menuItem_receiveuser.Click+=new EventHandler(this.menuItem_receiveuser_Click);
				menuItem_rejectuser.Text="拒绝用户";
				menuItem_nameduser.Text="建议用户名";
				// Clearing before AddRange keeps the menu at exactly three items however often it
				// pops up.
				this.user_operater.MenuItems.Clear();
				this.user_operater.MenuItems.AddRange(new MenuItem[] { menuItem_receiveuser, menuItem_rejectuser,menuItem_nameduser});
			}
			catch(Exception ee)
			{
				MessageBox.Show("快捷信息:"+ee.Message);
			}
		}

		/// <summary>
		/// Rebuilds both status bar panels on every change. The first names the current user and
		/// stays blank before any claim; the second shows the status description.
		/// </summary>
		private void bS_onStatusChange(VelviDex.COM.status _status)
		{

			this._currentStatus =_status;
			
			StatusBarPanel p1=new StatusBarPanel();
			StatusBarPanel p2=new StatusBarPanel();

			if(_currentuser!=null)
				p1.Text = "当前对话用户: "+ this._currentuser.username;
			p1.AutoSize=StatusBarPanelAutoSize.Contents;
			p2.Text = _status.description;
			// One flag, isCanWrite, drives the send button, the web and file buttons and whether
			// sendBox is editable.
			this.button1.Enabled=_status.isCanWrite ;
			this.file.Enabled=_status.isCanWrite ;
			this.web.Enabled=_status.isCanWrite ;
			this.sendBox.ReadOnly=!_status.isCanWrite;
			statusBar1.Panels.Clear();
			statusBar1.Panels.AddRange(new StatusBarPanel[]{p1,p2});
			statusBar1.ShowPanels=true;
			statusBar1.Show();

		}
		/// <summary>
		/// A null array is ignored before any thread switch. Otherwise the call is re-posted to the
		/// form's thread and written to the transcript.
		/// </summary>
		private void bS_onMesslistDatato(mess[] messlist)
		{	
			if(messlist==null) return ;
			if(this.InvokeRequired){this.Invoke(new VelviDex.COM.server.writeMesslisttoControl(bS_onMesslistDatato),new object[]{messlist});return;}
			messWriter.sendtoScreen(messlist);
		}
		/// <summary>
		/// Cases are positions in toolbar.Buttons: 0, 2 and 4 are separators, 1 is font, 3 is save,
		/// 5 is web page and 6 is file.
		/// </summary>
		private void toolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			//打开字体设置框 

			//打开快捷信息界面

			//发送图片文件
			switch(this.toolbar.Buttons.IndexOf(e.Button))
			{
				case 0:
				
					break;
				case 1:
					if(this.fontDialog.ShowDialog()==DialogResult.OK)
					{
						// The new font and colour apply only to messages created afterwards.
						currentFont = fontDialog.Font;
						currentColor =fontDialog.Color;
					}
					break;
				case 2:	break;
				
				case 3://保存记录
					
					saveFileDialog.OverwritePrompt=true;
					saveFileDialog.DefaultExt="*.rtf";
					saveFileDialog.Filter = "RTF Files|*.rtf";
    
					// Cancelling the dialog returns from the whole handler instead of breaking out
					// of the switch.
					if (saveFileDialog.ShowDialog(this) != DialogResult.OK) return;
    
					string filename= saveFileDialog.FileName;
					try 
					{
						// SaveFile with only a path writes rich text format, which matches the
						// .rtf filter.
						richTextBox1.SaveFile(filename);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
					break;
				case 4:	break;
				case 5://发送网页

					// websender receives the current chat id, which is -1 if nothing was claimed;
					// the web button is enabled only while the status allows writing.
					websender w = new websender (this._charid,this._username);
					w.ShowDialog (this);
					break;
				case 6://发送文件
    
					string textboxfilename="";

					openFileDialog.Filter = "winrar (*.rar)|*.zip";    
			
					if (openFileDialog.ShowDialog(this) == DialogResult.OK)
					{
						textboxfilename = openFileDialog.FileName;
						// The upload target comes from the UPLOADURI application setting. A
						// WebException shows a message and returns before anything is written to
						// the transcript.
						string url=System.Configuration.ConfigurationSettings.AppSettings["UPLOADURI"];
						System.Net.WebClient wc = new System.Net.WebClient();
						try
						{
							wc.UploadFile(url,textboxfilename);
						}
						catch(System.Net.WebException webex)
						{
							Err.bugRecorder.debug("发关文件:"+webex.Message );
							MessageBox.Show("上传文件出错:"+"\r"+webex.Message );
							return ;
						}
						finally
						{
							wc.Dispose();
						}
						//只显示发送客户文件成功共享给客服一份
						string[] v = textboxfilename.Split('\\','/');
						mess tempM = new mess("向用户传送文件:"+v[v.Length-1]);
						//从上传的服务器路径
						string urlPath = "http://files.example/chatfiles/TempFilse/"+v[v.Length-1];
						// This needs a current user. The file button is enabled only while the
						// status allows writing.
						mess m = new mess(this._currentuser.username,"","#000000",urlPath,14,false,false,MessType.FileMess,DateTime.Now);
						// Only the notice tempM is shown locally. The file message m, built from
						// the uploaded file name, is the one sent to the user.
						messWriter.sendtoScreen(tempM);
						messWriter.send(m);
					}
					break;

			}

		}

		private void richTextBox1_TextChanged(object sender, System.EventArgs e)
		{
		
			// The transcript takes focus for the scroll, then focus goes back to sendBox so the
			// agent's typing is not interrupted by incoming text.
			this.richTextBox1.Focus();
			
			this.richTextBox1.ScrollToCaret(); 

			this.sendBox.Focus();
		}

		/// <summary>
		/// Claims the focused row, reading the same columns as the context-menu handler.
		/// </summary>
		private void listView1_DoubleClick(object sender, System.EventArgs e)
		{
			ListViewItem li=this.listView1.FocusedItem;
			string username=li.Text;
			int charid=int.Parse(li.SubItems[1].Text);
			string status = li.SubItems[2].Text;
			this.receiveclient(username,charid,status);
		}
		private void receiveclient(string clientname, int charid,string status)
		{
			// The transcript is cleared even when the claim below fails; _currentuser is replaced
			// only when this agent holds the chat.
			VelviDex.COM.user client = new VelviDex.COM.user(clientname,status,charid);
			//如果当前的对话用户就是等待的客户
			this.richTextBox1.Text="";
			// If the guest tab was showing, this switch raises tabControl2_SelectedIndexChanged,
			// which stops the guest timer.
			this.tabControl2.SelectedIndex=0;
			
			// For a chat this agent already holds, all earlier messages are reloaded from the
			// server into the cleared transcript.
			bool isContain = CLlist.checkIsRec(charid);
			
			if(isContain){
				_currentuser = client;
				this._charid =charid;
				this.messWriter.charid =charid;
				this.bS.currentuser=_currentuser;
				// Parse turns the service's raw history for this chat into messages before they
				// are written.
				mess[] hasmess = VelviDex.COM.mess.Parse(this.ch.ReadAllMsgw(charid));
				//将服务器的信息输入到客服方
				messWriter.sendtoScreen(hasmess);
				this.sendBox.ReadOnly=false;
				this.bS.set_Status(1);

			}
			else
			{//接受了新的客户,注意多个客服情况下:
				// Only when the server accepts the claim does this agent take over charid and
				// become able to write.
				if(this.ch.receiveClient(charid,this._username,this._webid))
				{
					_currentuser = client;
					this._charid =charid;
					this.messWriter.charid =this._charid;
					this.bS.currentuser=_currentuser;
					this.sendBox.ReadOnly=false;
					this.bS.set_Status(1);
				}
			}
		}

		private void treeView2_DoubleClick(object sender, System.EventArgs e)
		{
			// _currentStatus is null until the first onStatusChange, so canned replies are ignored
			// before that.
			if(this._currentStatus==null)
			{
				return ;
			}
			TreeNode tn =treeView2.SelectedNode;
			// Category nodes have no parent. Only their child nodes hold text to send.
			if(tn.Parent==null)
			{
				return ;
			}

			string text = tn.Text.Trim();
			// A canned reply uses the same font, colour and message type as a typed message.
			mess m = new mess(this.username,currentColor,text,currentFont,MessType.CommentMess,DateTime.Now);
			
			//如果状态允许发送
			if(this._currentStatus.isCanWrite)
			{
				messWriter.sendtoScreen(m);
				messWriter.send(m);
			}
			
		}

		private void TalreNixMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//如果退出客服系列将会取消队列
			e.Cancel =false;
			// e.Cancel stays false, so the window closes either way. Application.Exit is reached
			// only when the server confirms that the session has ended; it closes this window again.
			this.Closing-=new System.ComponentModel.CancelEventHandler(this.TalreNixMain_Closing);
			// Cancelling the login leaves no agent's session to end.
			if(!_islogin) return;
			try
			{
				if(ch.CustSer_end(_webid,_username))
				{
					Application.Exit();
					return;
				}
			}
			catch(System.Net.WebException ee)
			{
				Err.bugRecorder.debug("结束客服:"+ee.Message);
			}
			// This message appears when the end call returns false or throws a WebException.
			MessageBox.Show("网络故障;技术人员已经捕捉到!我们会尽\n快处理,敬请谅解!");
		}

		/// <summary>
		/// Polls the guest service for this site on each tick and replaces every row of
		/// lvOnlineGuest.
		/// </summary>
		private void t1_Tick(object sender, System.EventArgs e)
		{
			string[] arrOnlineGuest = cl.viewGuestStatues(this._webid);
			if(arrOnlineGuest==null) return ;
			int len=arrOnlineGuest.Length;
			lvOnlineGuest.View=View.Details;
			this.lvOnlineGuest.BeginUpdate();
			ListViewItem[] li = new ListViewItem[len];
			lvOnlineGuest.Items.Clear();
			int _i=0;
			foreach(string ss in arrOnlineGuest)
			{
				// Each entry needs at least eight '|' fields. Columns take s[7], s[2], s[6], s[5],
				// s[3], s[1], s[4] in that order, matching the headers set when the tab is built.
				string[] s=ss.Split('|');

				// Column 0 shows the row's 0-based position, not a value from the service.
				li[_i]=new ListViewItem(_i.ToString());
				li[_i].SubItems.Add(s[7]);
				li[_i].SubItems.Add(s[2]);
				li[_i].SubItems.Add(s[6]);
				li[_i].SubItems.Add(s[5]);
				li[_i].SubItems.Add(s[3]);
				li[_i].SubItems.Add(s[1]);
				li[_i].SubItems.Add(s[4]);
				_i++;

			}

			// The timer starts at 100 ms so the first guest list appears almost at once. After the
			// first non-null result it polls every 20000 ms. While the service returns null, it
			// keeps polling at 100 ms.
			t1.Interval = 20000;
			//绑定数据
			this.lvOnlineGuest.Items.AddRange(li);
			this.lvOnlineGuest.EndUpdate();
			lvOnlineGuest.Show();
		}

		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			// Exceptions from this dialog are logged and shown instead of propagating.
			VelviDex.SysAdmin.adminshotcut q = new VelviDex.SysAdmin.adminshotcut(this._webid);
			try{
				q.ShowDialog(this);
			}
			catch(Exception ee)
			{
				Err.bugRecorder.debug("管理快捷信息"+ee.Message);
				MessageBox.Show(ee.Message);
			}
		}

		private void menuItem13_Click(object sender, System.EventArgs e)
		{
			VelviDex.SysAdmin.adminClientSet q =new VelviDex.SysAdmin.adminClientSet(this._webid);
			q.ShowDialog(this);
		}



		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			login l=new login();
			// This menu item starts disabled in InitializeComponent.
			if(l.ShowDialog(this)==DialogResult.Cancel)
			{
				l.Close();
			}
		}

		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			VelviDex.SysAdmin.adminClient q = new VelviDex.SysAdmin.adminClient(webid);
			q.ShowDialog(this);
		}

		/// <summary>
		/// Index 1 is the guest tab. The first visit builds lvOnlineGuest with eight headers, the
		/// guest service and the timer; later visits only restart the timer at 100 ms.
		/// </summary>
		private void tabControl2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(tabControl2.SelectedIndex==1)
			{
				// back on the tab: the list, its timer and service are there already
				if(t1!=null)
				{
					t1.Interval=100;
					t1.Start();
					return;
				}
				lvOnlineGuest = new ListView();
				this.onlineGuest.Controls.Add(this.lvOnlineGuest);
				lvOnlineGuest.Dock =DockStyle.Fill;
				lvOnlineGuest.MultiSelect=false;
				lvOnlineGuest.Columns.Add(new ColumnHeader());
				lvOnlineGuest.Columns.Add(new ColumnHeader());
				lvOnlineGuest.Columns.Add(new ColumnHeader());
				lvOnlineGuest.Columns.Add(new ColumnHeader());
				lvOnlineGuest.Columns.Add(new ColumnHeader());
				lvOnlineGuest.Columns.Add(new ColumnHeader());
				lvOnlineGuest.Columns.Add(new ColumnHeader());
				lvOnlineGuest.Columns.Add(new ColumnHeader());
				
				lvOnlineGuest.Columns[0].Text="编号";
				lvOnlineGuest.Columns[1].Text="地址";
				lvOnlineGuest.Columns[2].Text="在线时间"; 
				lvOnlineGuest.Columns[3].Text="来源网页"; 
				lvOnlineGuest.Columns[4].Text="IP";
				lvOnlineGuest.Columns[5].Text="来访次数";
				lvOnlineGuest.Columns[6].Text="客户名称";
				lvOnlineGuest.Columns[7].Text="随机名";
				this.lvOnlineGuest.DoubleClick+=new EventHandler(this.lvOnlineGuest_DoubleClick);
				t1 = new System.Windows.Forms.Timer();
				t1.Interval =100;   
				cl = new VelviDex.TradCL.CLService();
				t1.Tick+=new EventHandler(t1_Tick);
				t1.Start();
			}
			else
			{
				// With only two tabs, the first index change always goes to index 1, so t1 has
				// been created by the time this runs.
				this.t1.Stop();
			}
		}

		private void menuItem14_Click(object sender, System.EventArgs e)
		{
			VelviDex.SysAdmin.BuiltCode q = new VelviDex.SysAdmin.BuiltCode(this._webid);
			q.ShowDialog(this);
		}
		/// <summary>
		/// Invites the selected guest. With no selection, li[0] throws, and the catch logs it.
		/// </summary>
		private void lvOnlineGuest_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.ListView.SelectedListViewItemCollection li=this.lvOnlineGuest.SelectedItems ;
				if(li==null) return ;
				// SubItems[7] holds s[4] from t1_Tick, because column 0 is the row number and the
				// fields are added out of order. That value is the name passed to callGuest.
				string username = li[0].SubItems[7].Text.Trim();
				
				this.cl.callGuest(this._webid,username,this._username,"");
			}
			catch(Exception ee)
			{
				Err.bugRecorder.debug("主动邀请一个客户"+ee.Message);
			}
		}

		private void sendBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Under Mono the multi-line box keeps Enter from the form's AcceptButton.
			if(e.KeyCode==Keys.Enter&&!e.Shift)
			{
				// SuppressKeyPress keeps the newline out of sendBox, while Shift+Enter still
				// inserts one.
				e.SuppressKeyPress=true;
				this.button1.PerformClick();
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			string send=this.sendBox.Text;
			
			// Only an empty string is rejected. Text of spaces alone is sent.
			if(send.Length==0)
			{
				MessageBox.Show("不能发送空消息!");
				return;
			}
			// The message is stamped with the font and colour chosen through the toolbar, or the
			// defaults.
			mess m = new mess(this.username,currentColor,send,currentFont,MessType.CommentMess,DateTime.Now);
			// The message is shown locally first, then sent.
			messWriter.sendtoScreen(m);

			messWriter.send(m);
			
			// The box is cleared only after send returns, so an exception from send leaves the
			// text in place.
			this.sendBox.Text="";
		}

		private void menuItem16_Click(object sender, System.EventArgs e)
		{
			VelviDex.SysAdmin.viewly q = new VelviDex.SysAdmin.viewly(this._webid);
			q.ShowDialog(this);
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			about  q = new about();
			q.ShowDialog(this);
		}

		private void menuItem_update_Click(object sender, System.EventArgs e)
		{
			string file = System.Windows.Forms.Application.StartupPath+@"\updateTalreNix.exe";
			// The updater runs only if it sits next to the executable. Otherwise the click does
			// nothing.
			if(System.IO.File.Exists(file))
			{			
				System.Diagnostics.Process.Start(file);
			}
		}
	}
}
