using System;
using System.Drawing;
using System.Windows.Forms;
using VelviDex.COM;

namespace VelviDex
{
	/// <summary>
	/// websender - 向当前对话的客户发送网页
	/// </summary>
	public class websender : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox urlBox;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private int _charid;
		private string _username;

		public websender(int charid, string username)
		{
			_charid = charid;
			_username = username;
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.urlBox = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 20);
			this.label1.Text = "网页地址:";
			// 
			// urlBox
			// 
			this.urlBox.Location = new System.Drawing.Point(88, 18);
			this.urlBox.Name = "urlBox";
			this.urlBox.Size = new System.Drawing.Size(280, 21);
			this.urlBox.TabIndex = 0;
			this.urlBox.Text = "http://";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(208, 56);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 24);
			this.button1.TabIndex = 1;
			this.button1.Text = "发送";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(296, 56);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(72, 24);
			this.button2.TabIndex = 2;
			this.button2.Text = "取消";
			// 
			// websender
			// 
			this.AcceptButton = this.button1;
			this.CancelButton = this.button2;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(384, 96);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.urlBox);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.button2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "websender";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "发送网页";
			this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			string url = urlBox.Text.Trim();
			if(url.Length==0||url=="http://")
			{
				MessageBox.Show("网页地址不能为空!");
				return;
			}
			messwriter w = new messwriter(null);
			w.charid = _charid;
			w.send(new mess(_username,"","#000000",url,14,false,false,MessType.WebMess,DateTime.Now));
			// Set only after send returns, so the dialog closes with OK only once the message has
			// gone out.
			this.DialogResult = DialogResult.OK;
		}
	}
}
