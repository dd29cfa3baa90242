/*
 * Base grid window for the admin screens: on Load it binds whatever DataSet a subclass's load
 * returns, and Save commits pending edits and hands that same DataSet to the subclass's save.
 * Subclasses choose the service calls; the base versions give an empty grid and report every save
 * as failed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace VelviDex.SysAdmin
{
	/// <summary>
	/// adminGrid - 设置界面的表格窗口: 从服务器读出站点的数据, 在表格里增加、修改、删除后保存
	/// </summary>
	public class adminGrid : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Panel panel1;
		protected System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		protected string webid;
		protected VelviDex.TradCH.CHService ch = new VelviDex.TradCH.CHService();
		protected VelviDex.TradCL.CLService cl = new VelviDex.TradCL.CLService();
		/// <summary>
		/// Set by adminGrid_Load; button1_Click saves this same object, so the grid's edits land
		/// here.
		/// </summary>
		private DataSet ds;

		public adminGrid(string webid)
		{
			this.webid = webid;
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.DataMember = "";
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.Location = new System.Drawing.Point(0, 0);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(520, 300);
			this.dataGrid1.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.button1);
			this.panel1.Controls.Add(this.button2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 300);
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
			this.button1.Text = "保存";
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
			// adminGrid
			// 
			this.CancelButton = this.button2;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(520, 340);
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(this.panel1);
			this.Name = "adminGrid";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.adminGrid_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 从服务器读出站点的数据
		/// </summary>
		protected virtual DataSet load()
		{
			return new DataSet();
		}

		/// <summary>
		/// 把表格里的数据保存到服务器
		/// </summary>
		protected virtual bool save(DataSet ds)
		{
			return false;
		}

		private void adminGrid_Load(object sender, System.EventArgs e)
		{
			ds = load();
			this.dataGrid1.DataSource = ds;
			// With exactly one table the grid opens on its rows; with several it shows a list of
			// tables to navigate into.
			if(ds.Tables.Count==1)
			{
				this.dataGrid1.DataMember = ds.Tables[0].TableName;
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			foreach(DataTable t in ds.Tables)
			{
				// Commits a cell still being edited into the DataSet; without it the last typed
				// value would not be sent.
				this.BindingContext[ds,t.TableName].EndCurrentEdit();
			}
			if(save(ds))
			{
				// Row states are reset to unchanged only after a successful save; on failure the
				// edits stay pending and can be saved again.
				ds.AcceptChanges();
				MessageBox.Show("保存成功!");
			}
			else
			{
				MessageBox.Show("保存失败!");
			}
		}
	}
}
