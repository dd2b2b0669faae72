/*
 * Maintains the Tab_Keys replacement table through the shared FormMain.Conn connection, listing
 * its rows and editing them in the same two text boxes. Loading the form, every delete, and every
 * successful add or save reload the whole list from the database. Clicking a row copies it into
 * the boxes, stores its KeyID in the hidden Lb_ID label and shows Save and Cancel; Save then
 * updates the row with that KeyID. The KeyEnable column holds 0, 1 or 2, which map to the
 * disabled, plain and regex radio buttons and to the mode text in the list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WordDown
{
	public class FormReplace :System.Windows.Forms.Form
	{
		public System.Windows.Forms.Button Btn_Del;
		public System.Windows.Forms.Label LBState;
		public System.Windows.Forms.ListView list_Key;
		private System.Windows.Forms.ColumnHeader CH_KeyID;
		public System.Windows.Forms.Button BtnCancel;
		private System.Windows.Forms.Button Btn_Refresh;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox TB_Replace;
		private System.Windows.Forms.TextBox TB_Key;
		private System.Windows.Forms.Button Btn_Add;
		/// <summary>
		/// Sits at the same position as Btn_Add and is visible only while a clicked row is being
		/// edited; a row click shows it, and Save or Cancel hides it.
		/// </summary>
		private System.Windows.Forms.Button Btn_Save;
		private System.Windows.Forms.Button Btn_Cancel;
		/// <summary>
		/// Hidden holder for the KeyID of the row last clicked. Save uses it as the update key, and
		/// Delete compares against it to end editing.
		/// </summary>
		private System.Windows.Forms.Label Lb_ID;
		private System.Windows.Forms.ColumnHeader CH_KeyValue;
		private System.Windows.Forms.ColumnHeader CH_KeyReplace;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.RadioButton radioButton0;
		private System.Windows.Forms.ColumnHeader CH_KeyEnable;

		protected override void Dispose(bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReplace));
			this.Btn_Del = new System.Windows.Forms.Button();
			this.LBState = new System.Windows.Forms.Label();
			this.list_Key = new System.Windows.Forms.ListView();
			this.CH_KeyID = new System.Windows.Forms.ColumnHeader();
			this.CH_KeyValue = new System.Windows.Forms.ColumnHeader();
			this.CH_KeyReplace = new System.Windows.Forms.ColumnHeader();
			this.CH_KeyEnable = new System.Windows.Forms.ColumnHeader();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.Btn_Refresh = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.TB_Replace = new System.Windows.Forms.TextBox();
			this.TB_Key = new System.Windows.Forms.TextBox();
			this.Btn_Add = new System.Windows.Forms.Button();
			this.Btn_Save = new System.Windows.Forms.Button();
			this.Btn_Cancel = new System.Windows.Forms.Button();
			this.Lb_ID = new System.Windows.Forms.Label();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.radioButton0 = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// Btn_Del
			// 
			this.Btn_Del.Location = new System.Drawing.Point(406, 332);
			this.Btn_Del.Name = "Btn_Del";
			this.Btn_Del.Size = new System.Drawing.Size(75, 23);
			this.Btn_Del.TabIndex = 16;
			this.Btn_Del.Text = "删除";
			this.Btn_Del.UseVisualStyleBackColor = true;
			this.Btn_Del.Click += new System.EventHandler(this.Btn_Del_Click);
			// 
			// LBState
			// 
			this.LBState.AutoSize = true;
			this.LBState.ForeColor = System.Drawing.Color.Red;
			this.LBState.Location = new System.Drawing.Point(10, 337);
			this.LBState.Name = "LBState";
			this.LBState.Size = new System.Drawing.Size(29, 12);
			this.LBState.TabIndex = 15;
			this.LBState.Text = "状态";
			// 
			// list_Key
			// 
			this.list_Key.AutoArrange = false;
			this.list_Key.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CH_KeyID,
            this.CH_KeyValue,
            this.CH_KeyReplace,
            this.CH_KeyEnable});
			this.list_Key.FullRowSelect = true;
			this.list_Key.GridLines = true;
			this.list_Key.Location = new System.Drawing.Point(12, 91);
			this.list_Key.Name = "list_Key";
			this.list_Key.Size = new System.Drawing.Size(553, 235);
			this.list_Key.TabIndex = 14;
			this.list_Key.Tag = "单击复制，双击编辑";
			this.list_Key.UseCompatibleStateImageBehavior = false;
			this.list_Key.View = System.Windows.Forms.View.Details;
			this.list_Key.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.list_Jobs_ItemChecked);
			this.list_Key.SelectedIndexChanged += new System.EventHandler(this.list_Jobs_SelectedIndexChanged);
			this.list_Key.Click += new System.EventHandler(this.list_Key_Click);
			// 
			// CH_KeyID
			// 
			this.CH_KeyID.Text = "ID";
			this.CH_KeyID.Width = 67;
			// 
			// CH_KeyValue
			// 
			this.CH_KeyValue.Text = "关键字";
			this.CH_KeyValue.Width = 245;
			// 
			// CH_KeyReplace
			// 
			this.CH_KeyReplace.Text = "替换为";
			this.CH_KeyReplace.Width = 119;
			// 
			// CH_KeyEnable
			// 
			this.CH_KeyEnable.Text = "替换模式";
			this.CH_KeyEnable.Width = 105;
			// 
			// BtnCancel
			// 
			this.BtnCancel.Location = new System.Drawing.Point(490, 332);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(75, 23);
			this.BtnCancel.TabIndex = 13;
			this.BtnCancel.Text = "退出";
			this.BtnCancel.UseVisualStyleBackColor = true;
			this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			// 
			// Btn_Refresh
			// 
			this.Btn_Refresh.Location = new System.Drawing.Point(325, 332);
			this.Btn_Refresh.Name = "Btn_Refresh";
			this.Btn_Refresh.Size = new System.Drawing.Size(75, 23);
			this.Btn_Refresh.TabIndex = 18;
			this.Btn_Refresh.Text = "刷新列表";
			this.Btn_Refresh.UseVisualStyleBackColor = true;
			this.Btn_Refresh.Click += new System.EventHandler(this.Btn_Refresh_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 19;
			this.label1.Text = "关键字：";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 47);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(53, 12);
			this.label2.TabIndex = 20;
			this.label2.Text = "替换为：";
			// 
			// TB_Replace
			// 
			this.TB_Replace.Location = new System.Drawing.Point(60, 47);
			this.TB_Replace.MaxLength = 255;
			this.TB_Replace.Multiline = true;
			this.TB_Replace.Name = "TB_Replace";
			this.TB_Replace.Size = new System.Drawing.Size(340, 38);
			this.TB_Replace.TabIndex = 21;
			// 
			// TB_Key
			// 
			this.TB_Key.Location = new System.Drawing.Point(60, 6);
			this.TB_Key.MaxLength = 255;
			this.TB_Key.Multiline = true;
			this.TB_Key.Name = "TB_Key";
			this.TB_Key.Size = new System.Drawing.Size(340, 35);
			this.TB_Key.TabIndex = 22;
			// 
			// Btn_Add
			// 
			this.Btn_Add.Location = new System.Drawing.Point(490, 6);
			this.Btn_Add.Name = "Btn_Add";
			this.Btn_Add.Size = new System.Drawing.Size(75, 35);
			this.Btn_Add.TabIndex = 23;
			this.Btn_Add.Text = "添加";
			this.Btn_Add.UseVisualStyleBackColor = true;
			this.Btn_Add.Click += new System.EventHandler(this.Btn_Add_Click);
			// 
			// Btn_Save
			// 
			this.Btn_Save.Location = new System.Drawing.Point(490, 6);
			this.Btn_Save.Name = "Btn_Save";
			this.Btn_Save.Size = new System.Drawing.Size(75, 35);
			this.Btn_Save.TabIndex = 24;
			this.Btn_Save.Text = "保存";
			this.Btn_Save.UseVisualStyleBackColor = true;
			this.Btn_Save.Visible = false;
			this.Btn_Save.Click += new System.EventHandler(this.Btn_Save_Click);
			// 
			// Btn_Cancel
			// 
			this.Btn_Cancel.Location = new System.Drawing.Point(490, 47);
			this.Btn_Cancel.Name = "Btn_Cancel";
			this.Btn_Cancel.Size = new System.Drawing.Size(75, 38);
			this.Btn_Cancel.TabIndex = 25;
			this.Btn_Cancel.Text = "取消";
			this.Btn_Cancel.UseVisualStyleBackColor = true;
			this.Btn_Cancel.Visible = false;
			this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
			// 
			// Lb_ID
			// 
			this.Lb_ID.AutoSize = true;
			this.Lb_ID.Location = new System.Drawing.Point(13, 73);
			this.Lb_ID.Name = "Lb_ID";
			this.Lb_ID.Size = new System.Drawing.Size(0, 12);
			this.Lb_ID.TabIndex = 26;
			this.Lb_ID.Visible = false;
			// 
			// radioButton1
			// 
			this.radioButton1.AutoSize = true;
			this.radioButton1.Checked = true;
			this.radioButton1.Location = new System.Drawing.Point(413, 6);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(71, 16);
			this.radioButton1.TabIndex = 28;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "普通替换";
			this.radioButton1.UseVisualStyleBackColor = true;
			// 
			// radioButton2
			// 
			this.radioButton2.AutoSize = true;
			this.radioButton2.Location = new System.Drawing.Point(413, 23);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(71, 16);
			this.radioButton2.TabIndex = 29;
			this.radioButton2.Text = "正则替换";
			this.radioButton2.UseVisualStyleBackColor = true;
			// 
			// radioButton0
			// 
			this.radioButton0.AutoSize = true;
			this.radioButton0.Location = new System.Drawing.Point(413, 41);
			this.radioButton0.Name = "radioButton0";
			this.radioButton0.Size = new System.Drawing.Size(71, 16);
			this.radioButton0.TabIndex = 30;
			this.radioButton0.TabStop = true;
			this.radioButton0.Text = "禁用替换";
			this.radioButton0.UseVisualStyleBackColor = true;
			// 
			// FormReplace
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(571, 358);
			this.Controls.Add(this.radioButton0);
			this.Controls.Add(this.radioButton2);
			this.Controls.Add(this.radioButton1);
			this.Controls.Add(this.Lb_ID);
			this.Controls.Add(this.Btn_Cancel);
			this.Controls.Add(this.Btn_Save);
			this.Controls.Add(this.Btn_Add);
			this.Controls.Add(this.TB_Key);
			this.Controls.Add(this.TB_Replace);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Btn_Refresh);
			this.Controls.Add(this.Btn_Del);
			this.Controls.Add(this.LBState);
			this.Controls.Add(this.list_Key);
			this.Controls.Add(this.BtnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FormReplace";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "替换管理<此处用于替换文件名和简介中的特殊字符，一般情况下请勿修改>";
			this.Load += new System.EventHandler(this.FormJobs_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FormReplace()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Rebuilds the list from "select *", so it relies on the table's column order. The first
		/// column becomes the item text, which Delete and Save use as KeyID. The middle columns
		/// become subitems. The last column is kept in the item's Name and shown as mode text. A
		/// failure leaves the list cleared and puts the error in the status label.
		/// </summary>
		public void List_Key_Refresh()
		{
			list_Key.Items.Clear();
			try
			{
				System.Data.OleDb.OleDbDataAdapter myAdapter=new System.Data.OleDb.OleDbDataAdapter("select  * from Tab_Keys order by KeyID",FormMain.Conn);
				System.Data.DataSet myDataSet = new System.Data.DataSet();
				myAdapter.Fill(myDataSet,"Tab_Keys");
				// i is declared outside the loop so that afterwards it equals the row count for
				// the status message.
				int i=0;
				for(;i<myDataSet.Tables["Tab_Keys"].Rows.Count;i++)
				{
					list_Key.Items.Add(myDataSet.Tables["Tab_Keys"].Rows[i].ItemArray[0].ToString());
					int j=1;
					// Stops before the last column, whose raw value goes into Name instead of a
					// visible subitem.
					for(;j<myDataSet.Tables["Tab_Keys"].Columns.Count-1;j++)
					{
						list_Key.Items[i].SubItems.Add(myDataSet.Tables["Tab_Keys"].Rows[i].ItemArray[j].ToString());
					}
					list_Key.Items[i].Name=myDataSet.Tables["Tab_Keys"].Rows[i].ItemArray[j].ToString();
					// For example, the row (5, "a", "b", 2) gives item text "5", subitems "a" and
					// "b", Name "2" and mode text for regex. Any other value adds no mode subitem.
					switch(list_Key.Items[i].Name) {
						case "0":
							list_Key.Items[i].SubItems.Add("禁用");
							break;
						case "1":
							list_Key.Items[i].SubItems.Add("普通替换");
							break;
						case "2":
							list_Key.Items[i].SubItems.Add("正则替换");
							break;
					} 
 
				}
				LBState.Text="加载完成，共"+i.ToString()+"条记录";
			}
			catch(Exception ex)
			{
				LBState.Text="错误，列表加载失败:"+ex.Message;
			}

		}
		private void FormJobs_Load(object sender, System.EventArgs e)
		{
			List_Key_Refresh();
		}

		private void BtnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void Btn_Refresh_Click(object sender, System.EventArgs e)
		{
			List_Key_Refresh();			
		}

		private void list_Jobs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			
		}

		private void list_Jobs_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
			
		}

		private void Btn_Del_Click(object sender, System.EventArgs e)
		{
			// Deletes each selected row one by one; a database error stops there and is shown
			// after the refresh, and rows already deleted stay gone.
			try
			{
				// Deleting only touches the database, so list indices stay valid until the refresh
				// at the end.
				for(int i=0;i<list_Key.Items.Count;i++)
				{
					if(list_Key.Items[i].Selected)
					{
						System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand("delete * from tab_Keys where KeyID=@KeyID",FormMain.Conn);
						System.Data.OleDb.OleDbParameter myParameter=new System.Data.OleDb.OleDbParameter("@KeyID",System.Data.OleDb.OleDbType.Integer,4);
						myParameter.Value=list_Key.Items[i].Text;
						myCommand.Parameters.Add(myParameter);
						myCommand.ExecuteNonQuery();
						// The row being edited is gone, so edit mode ends.
						if(Btn_Save.Visible && list_Key.Items[i].Text==Lb_ID.Text)
						{
							Btn_Cancel_Click(sender,e);
						}
					}
				}
			}
			catch(Exception ex)
			{
				List_Key_Refresh();
				LBState.Text="删除操作失败:"+ex.Message;
				return;
			}
			List_Key_Refresh();
			LBState.Text="执行删除操作完毕，现共"+list_Key.Items.Count.ToString()+"条记录";
			
		}

		private void Btn_Add_Click(object sender, System.EventArgs e)
		{
			// Only an empty key is rejected; whitespace is accepted as a key.
			if(TB_Key.Text=="")
			{
				LBState.Text="注意：源关键字不能为空，可为空格...";
				TB_Key.Focus();
				return;
			}
			LBState.Text="正在添加，请稍后...";	
			try
			{
				System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand("insert into Tab_Keys (KeyValue,KeyReplace,KeyEnable) values(@KeyValue,@KeyReplace,@KeyEnable)",FormMain.Conn);
				System.Data.OleDb.OleDbParameter myParameter=new System.Data.OleDb.OleDbParameter("@KeyValue",System.Data.OleDb.OleDbType.Char,255);
				myParameter.Value=TB_Key.Text;
				myCommand.Parameters.Add(myParameter);
				myParameter=new System.Data.OleDb.OleDbParameter("@KeyReplace",System.Data.OleDb.OleDbType.Char,255);
				myParameter.Value=TB_Replace.Text;
				myCommand.Parameters.Add(myParameter);
				myParameter=new System.Data.OleDb.OleDbParameter("@KeyEnable", System.Data.OleDb.OleDbType.Integer,4);
				// These values must match the ones List_Key_Refresh and list_Key_Click decode: 1
				// for plain, 2 for regex, and anything else is stored as 0 (disabled).
				if(radioButton1.Checked) {
					myParameter.Value=1;
				} else if(radioButton2.Checked) {
					myParameter.Value=2;
				} else {
					myParameter.Value=0;
				}
				myCommand.Parameters.Add(myParameter);
				myCommand.ExecuteNonQuery();
				List_Key_Refresh();
				LBState.Text="添加完成,共"+list_Key.Items.Count.ToString()+"条记录";
				// The boxes are cleared only after a successful insert, so a failed entry stays in
				// place for another try.
				TB_Key.Text = "";
				TB_Replace.Text = "";
			}
			catch(Exception ex)
			{
				LBState.Text="添加操作失败:"+ex.Message;
			}
		}

		private void Btn_Cancel_Click(object sender, System.EventArgs e)
		{
			// Leaves edit mode by hiding Save and Cancel, which uncovers Add. Lb_ID keeps its old
			// value, but nothing reads it until another row is clicked.
			Btn_Cancel.Visible=false;
			Btn_Save.Visible=false;
			TB_Key.Text="";
			TB_Replace.Text="";
		}

		private void Btn_Save_Click(object sender, System.EventArgs e)
		{
			if(TB_Key.Text=="")
			{
				LBState.Text="注意：源关键字不能为空，可为空格...";
				TB_Key.Focus();
				return;
			} 
			LBState.Text="正在保存，请稍后...";
			try
			{
				System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand("update Tab_Keys set KeyValue=@KeyValue,KeyReplace=@KeyReplace,KeyEnable=@KeyEnable where KeyID=@KeyID",FormMain.Conn);
				System.Data.OleDb.OleDbParameter myParameter=new System.Data.OleDb.OleDbParameter("@KeyValue",System.Data.OleDb.OleDbType.Char,255);
				myParameter.Value=TB_Key.Text;
				myCommand.Parameters.Add(myParameter);
				myParameter=new System.Data.OleDb.OleDbParameter("@KeyReplace",System.Data.OleDb.OleDbType.Char,255);
				myParameter.Value=TB_Replace.Text;
				myCommand.Parameters.Add(myParameter);
				myParameter=new System.Data.OleDb.OleDbParameter("@KeyEnable", System.Data.OleDb.OleDbType.Integer,4);
				if(radioButton1.Checked) {
					myParameter.Value=1;
				} else if(radioButton2.Checked) {
					myParameter.Value=2;
				} else {
					myParameter.Value=0;
				}
				myCommand.Parameters.Add(myParameter);
				myParameter=new System.Data.OleDb.OleDbParameter("@KeyID", System.Data.OleDb.OleDbType.Integer,4);
				// The list text of the clicked row is sent as the integer key, and the same mode
				// mapping as Add is written back.
				myParameter.Value=Lb_ID.Text;
				myCommand.Parameters.Add(myParameter);
				myCommand.ExecuteNonQuery();
				List_Key_Refresh();
				LBState.Text="保存完成,共"+list_Key.Items.Count.ToString()+"条记录";
				TB_Key.Text="";
				TB_Replace.Text="";
				Btn_Cancel.Visible=false;
				Btn_Save.Visible=false;
			}
			catch(Exception ex)
			{
				LBState.Text="保存操作失败:"+ex.Message;
			}	
		}

		private void list_Key_Click(object sender, System.EventArgs e)
		{
			 
			try
			{
				// With nothing selected, SelectedItems[0] throws and the empty catch ignores the
				// click, so edit mode is not entered.
				Lb_ID.Text=list_Key.SelectedItems[0].Text;
				TB_Key.Text=list_Key.SelectedItems[0].SubItems[1].Text;
				TB_Replace.Text=list_Key.SelectedItems[0].SubItems[2].Text;
				// A Name outside 0 to 2 leaves the radio buttons as they were.
				switch(list_Key.SelectedItems[0].Name)
				{
					case "0":
						radioButton0.Checked=true;
						break;
					case "1":
						radioButton1.Checked=true;
						break;
					case "2":
						radioButton2.Checked=true;
						break;
				}
				Btn_Save.Visible=true;
				Btn_Cancel.Visible=true;
			}
			catch
			{
				 
			}
		}

		private void label3_Click(object sender, System.EventArgs e)
		{
			TB_Replace.Text=TB_Replace.Text+"[BOOKNAME]";
		}

		private void label4_Click(object sender, System.EventArgs e)
		{
			TB_Replace.Text=TB_Replace.Text+"[BOOKNAME_PY]";
		}


	}
}
