/*
 * Agent sign-in dialog: it checks that site id, name and password are filled, asks the sign-in
 * service to verify them, and closes with OK only when the service accepts. The caller then reads
 * webid and username, both trimmed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;

namespace VelviDex
{
	/// <summary>
	/// login - 客服登录
	/// </summary>
	public class login : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox webidBox;
		private System.Windows.Forms.TextBox usernameBox;
		private System.Windows.Forms.TextBox passwordBox;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;

		internal string webid
		{
			// Trimmed, so surrounding spaces neither count for the empty check nor reach the
			// service; the password is used exactly as typed.
			get{return webidBox.Text.Trim();}
		}
		internal string username
		{
			get{return usernameBox.Text.Trim();}
		}

		public login()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.webidBox = new System.Windows.Forms.TextBox();
			this.usernameBox = new System.Windows.Forms.TextBox();
			this.passwordBox = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 20);
			this.label1.Text = "站点编号:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 20);
			this.label2.Text = "客服名称:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 84);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 20);
			this.label3.Text = "密码:";
			// 
			// webidBox
			// 
			this.webidBox.Location = new System.Drawing.Point(96, 18);
			this.webidBox.Name = "webidBox";
			this.webidBox.Size = new System.Drawing.Size(160, 21);
			this.webidBox.TabIndex = 0;
			// 
			// usernameBox
			// 
			this.usernameBox.Location = new System.Drawing.Point(96, 50);
			this.usernameBox.Name = "usernameBox";
			this.usernameBox.Size = new System.Drawing.Size(160, 21);
			this.usernameBox.TabIndex = 1;
			// 
			// passwordBox
			// 
			this.passwordBox.Location = new System.Drawing.Point(96, 82);
			this.passwordBox.Name = "passwordBox";
			this.passwordBox.PasswordChar = '*';
			this.passwordBox.Size = new System.Drawing.Size(160, 21);
			this.passwordBox.TabIndex = 2;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(96, 120);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 24);
			this.button1.TabIndex = 3;
			this.button1.Text = "登录";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(184, 120);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(72, 24);
			this.button2.TabIndex = 4;
			this.button2.Text = "取消";
			// 
			// login
			// 
			this.AcceptButton = this.button1;
			this.CancelButton = this.button2;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(280, 162);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.webidBox);
			this.Controls.Add(this.usernameBox);
			this.Controls.Add(this.passwordBox);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.button2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "login";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "商客通客服登录";
			this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			if(webid.Length==0||username.Length==0||passwordBox.Text.Length==0)
			{
				MessageBox.Show("站点编号、客服名称和密码都不能为空!");
				return;
			}
			VelviDex.TradCS.CSService cs = new VelviDex.TradCS.CSService();
			// The service address is set from app.config here, before the call.
			cs.Url = ConfigurationSettings.AppSettings["VelviDex.TradCS.CSService"];
			try
			{
				// A false reply means the name or password didn't match; the dialog stays open for
				// another try.
				if(!cs.CustSer_start(webid,username,passwordBox.Text,""))
				{
					MessageBox.Show("客服名称或密码错误!");
					return;
				}
			}
			catch(Exception ee)
			{
				// Network or SOAP failures end here: the message is logged, shown, and the dialog
				// stays open.
				Err.bugRecorder.debug("登录"+ee.Message);
				MessageBox.Show("无法连接服务器:"+ee.Message);
				return;
			}
			// Setting DialogResult closes the modal dialog; button1 has no DialogResult of its
			// own, so a failed check can keep the dialog open.
			this.DialogResult = DialogResult.OK;
		}
	}
}
