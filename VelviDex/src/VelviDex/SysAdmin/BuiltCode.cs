/*
 * Builds, for one site, an HTML snippet that a web page can embed to open the visitor chat window,
 * and shows it read-only with a button that copies it to the clipboard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;

namespace VelviDex.SysAdmin
{
	/// <summary>
	/// BuiltCode - 生成站点放在网页里打开访客对话窗口的代码
	/// </summary>
	public class BuiltCode : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox codeBox;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;

		public BuiltCode(string webid)
		{
			InitializeComponent();
			// 对话服务器的地址取自 app.config
			string server = new Uri(ConfigurationSettings.AppSettings["VelviDex.TradCH.CHService"]).GetLeftPart(UriPartial.Authority);
			// codeBox only exists after InitializeComponent, so this must come after it. server
			// keeps just the scheme, host and port of the configured chat service address,
			// dropping its path. EscapeDataString keeps characters such as & or spaces in webid
			// from breaking the chat.aspx query string.
			this.codeBox.Text = "<script type=\"text/javascript\">\r\nfunction openchat(){window.open('" + server + "/chat/chat.aspx?webid=" + Uri.EscapeDataString(webid) + "','chat','width=500,height=420,resizable=1');}\r\n</script>\r\n<a href=\"javascript:openchat()\">在线客服</a>";
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.codeBox = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// codeBox
			// 
			this.codeBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.codeBox.Multiline = true;
			this.codeBox.Name = "codeBox";
			this.codeBox.ReadOnly = true;
			this.codeBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.codeBox.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.button1);
			this.panel1.Controls.Add(this.button2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(520, 40);
			this.panel1.TabIndex = 1;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(336, 8);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(80, 24);
			this.button1.TabIndex = 0;
			this.button1.Text = "复制";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(424, 8);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(80, 24);
			this.button2.TabIndex = 1;
			this.button2.Text = "关闭";
			// 
			// BuiltCode
			// 
			this.CancelButton = this.button2;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(520, 200);
			this.Controls.Add(this.codeBox);
			this.Controls.Add(this.panel1);
			this.Name = "BuiltCode";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "生成代码";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			// The true argument keeps the text on the clipboard after the program exits.
			Clipboard.SetDataObject(this.codeBox.Text, true);
		}
	}
}
