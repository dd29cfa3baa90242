/*
 * Small always-on-top notice that shows the text it is given and closes on OK or Enter; it centres
 * on the screen rather than on a parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelviDex
{
	/// <summary>
	/// alert - 窗口最小化时提醒客服有客户进入或离开
	/// </summary>
	public class alert : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;

		public alert(string mess)
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates label1.
			this.label1.Text = mess;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(256, 72);
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.Location = new System.Drawing.Point(104, 96);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 24);
			this.button1.TabIndex = 0;
			this.button1.Text = "确定";
			// 
			// alert
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(288, 134);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "alert";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "商客通提示";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
