/*
 * Shows the rows of the URLMast table in a grid, opens a clicked row's URL in the default browser
 * and, for admin users, saves edits back, deletes rows or switches to another form. On load the
 * grid gets a placeholder three-column schema, then backgroundWorker1 fetches the table off the UI
 * thread and binds it when done. The update buttons run backgroundWorker2, which writes every grid
 * row back with one UPDATE each. Both workers report progress to the same bar. The public admin
 * flag must be set before the form loads, because Load reads it once.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;

namespace StreamTest
{
    public class frmUpdate : Form
    {
        private GroupBox grItem;
        private ProgressBar progressBar1;
        private Label label1;
        private DataGridView dataGridView1;
        private Button btAdmin;
        private BackgroundWorker backgroundWorker2;
        private Button btaddchannel;
        private Button btdelete;
        private BackgroundWorker backgroundWorker1;
        private BackgroundWorker backgroundWorker3;
        private Button btupdate;
        private IContainer components = null;

        public frmUpdate()
        {
            InitializeComponent();
        }
        DataTable dturl = new DataTable();
        DataTable dt = new DataTable();
        /// <summary>
        /// Builds an empty id/TutorialName/URL schema so the grid has columns and widths before the
        /// query result arrives; the id column is hidden but still read by update, delete and
        /// click.
        /// </summary>
        private void loadtable()
        {
            dturl.Rows.Clear();
            dturl.Columns.Clear();
            dturl.Columns.Add("id", typeof(System.Int32));
            dturl.Columns.Add("TutorialName", typeof(System.String));
            dturl.Columns.Add("URL", typeof(System.String));
            dataGridView1.DataSource = dturl;
            dataGridView1.Columns[0].Visible = false;
            dataGridView1.Columns[1].Width = 150;
            dataGridView1.Columns[2].Width = 450;
        }
        /// <summary>
        /// Runs on a worker thread and replaces dturl with the query result; the loop only reports
        /// progress. With 5 rows the steps are 0, 25, 50, 75, 100, and with one row progress stays
        /// 0.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            dturl = module.Query("Select * from URLMast");
            for (int i = 0; i < dturl.Rows.Count; i++)
            {
                int progress = 0;
                if (dturl.Rows.Count > 1)
                   progress = (i * 100) / (dturl.Rows.Count - 1);
                backgroundWorker1.ReportProgress(progress);
                if (backgroundWorker1.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on the UI thread, so the fetched table is bound here rather than in DoWork.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message, "Configurator URL Tester", MessageBoxButtons.OK, MessageBoxIcon.Error);
            dataGridView1.DataSource = dturl;
        }

        public bool admin = false;
        /// <summary>
        /// Buttons hidden in the designer become visible only when admin is true.
        /// </summary>
        private void frmUpdate_Load(object sender, EventArgs e)
        {
            btupdate.Visible = btdelete.Visible = btaddchannel.Visible = admin;
            loadtable();
            backgroundWorker1.RunWorkerAsync();
        }



        private void frmUpdate_Resize(object sender, EventArgs e)
        {
            // Centres the group box with a 50 px shift right; at the designer size (1140 - 735) /
            // 2 + 50 = 252 left and (601 - 572) / 2 = 14 top.
            grItem.Left = (this.ClientSize.Width - grItem.Width) / 2+50;
            grItem.Top = (this.ClientSize.Height - grItem.Height) / 2;
        }

        /// <summary>
        /// A row-header click switches to EditOnKeystrokeOrF2 and commits the pending edit, so the
        /// row can be selected without opening a cell editor; CellEnter switches back to
        /// EditOnEnter.
        /// </summary>
        private void dataGridView1_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            DataGridView.HitTestInfo hit = dgv.HitTest(e.X, e.Y);

            if (hit.Type == DataGridViewHitTestType.RowHeader)
            {
                dgv.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                dgv.EndEdit();
            }
        }

        private void dataGridView1_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            dgv.EditMode = DataGridViewEditMode.EditOnEnter;
        }

        private void btSort_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show("Are you want to update the record", "Configurator URL Tester", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                backgroundWorker2.RunWorkerAsync();
            }
        }

        private void btAdmin_Click(object sender, EventArgs e)
        {
            (new frmpass() {MdiParent = this.ParentForm}).Show();
            this.Close();
        }

        /// <summary>
        /// Writes each row's name and URL back by id, doubling single quotes inside the values.
        /// Rows whose name cell is empty are skipped. An exception is rethrown, ending the loop and
        /// arriving as e.Error in RunWorkerCompleted.
        /// </summary>
        private void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
        {
           
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                int progress = 0;
                if (dataGridView1.Rows.Count > 1)
                    progress = (i * 100) / (dataGridView1.Rows.Count - 1);
                backgroundWorker2.ReportProgress(progress);
                if (backgroundWorker2.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                try
                {
                    if (!string.IsNullOrEmpty(dataGridView1.Rows[i].Cells[1].Value.ToString()))
                    {
                        module.NonQuery("Update urlmast set URLName='" + dataGridView1.Rows[i].Cells[1].Value.ToString().Replace("'", "''") + "',URL='" + dataGridView1.Rows[i].Cells[2].Value.ToString().Replace("'", "''") + "' where id=" + dataGridView1.Rows[i].Cells[0].Value.ToString() + "");
                    }
                }
                catch (Exception)
                {
                    throw;
                }
               
            }
        }

        private void backgroundWorker2_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
        }
        public static string filename = "";
        public static string destpath = "";
        public static string filename2 = "";
        public static string filename3 = "";
        public static string destpath2 = "";
        public static string destpath3 = "";
        public static string folderpath = "";
        /// <summary>
        /// Shared by delete and cell click; it holds the id of the last row they touched.
        /// </summary>
        private static int chid = 0;
        private void backgroundWorker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Configurator URL Tester", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBox.Show("Data updated.", "Configurator URL Tester", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btaddchannel_Click(object sender, EventArgs e)
        {
            (new frmAddChanel() { MdiParent = this.ParentForm }).Show();
            this.Close();
        }

        private void btdelete_Click(object sender, EventArgs e)
        {
            // Commits any open cell edit before the selected rows are read.
            dataGridView1.EndEdit();
            DialogResult dr = MessageBox.Show("Are you want to delete this record", "Configurator URL Tester", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
            // MultiSelect is off, so this visits at most one row. The database delete runs only
            // for a positive id, but the row is removed from the bound table either way. The
            // success message shows even when nothing was selected.
            foreach (DataGridViewRow R in dataGridView1.SelectedRows)
            {
                chid = Convert.ToInt32(dataGridView1.Rows[R.Index].Cells[0].Value.ToString());
                if (chid > 0)
                {
                    module.NonQuery("delete from URLMast where id=" + chid);
                }
                ((DataRowView)R.DataBoundItem).Delete();
            }
            MessageBox.Show("Record Deleted Successfully !!!", "Configurator URL Tester", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index means the column header was clicked.
            if (e.RowIndex < 0)
                return;
            chid = Convert.ToInt32(dataGridView1.Rows[e.RowIndex].Cells[0].Value.ToString());
            string txturl = dataGridView1.Rows[e.RowIndex].Cells[2].Value.ToString();
            string path = GetStandardBrowserPath();
            if (string.IsNullOrEmpty(path))
            {
                MessageBox.Show("No default browser found!", "Configurator for Kodi ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            System.Diagnostics.Process.Start(path, txturl);
        }

        /// <summary>
        /// Reads the default value of the HTTP open command, falling back to the per-user http
        /// association key. It lowercases the value, strips quotes and, if it doesn't end in "exe",
        /// cuts it after the last ".exe". For example, "c:\b\app.exe" -- "%1" becomes c:\b\app.exe.
        /// Any exception, including a key without a default value, yields an empty string.
        /// </summary>
        private static string GetStandardBrowserPath()
        {
            string strRet = string.Empty;
            RegistryKey tmp = null;

            try
            {
                tmp = Registry.ClassesRoot.OpenSubKey("HTTP\\shell\\open\\command");
                if (tmp == null)
                {
                    tmp = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http");
                }

                if (tmp != null)
                {
                    strRet = (tmp.GetValue(null) as string).ToLower().Replace("\"", "");
                    if (!strRet.EndsWith("exe"))
                        strRet = strRet.Substring(0, strRet.LastIndexOf(".exe") + 4);
                }
            }
            catch
            {
                return string.Empty;
            }
            finally
            {
                // Closes whichever key was opened, on both the success and the failure path.
                if (tmp != null)
                    tmp.Close();
            }

            return strRet;
        }

        /// <summary>
        /// Starting backgroundWorker2 while it is still running throws InvalidOperationException,
        /// so a second confirmed click during a save fails.
        /// </summary>
        private void btupdate_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show("Are you want to update the record", "Configurator URL Tester", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                backgroundWorker2.RunWorkerAsync();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The workers need WorkerReportsProgress set to true, because ReportProgress throws
        /// otherwise; the admin-only buttons start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmUpdate));
            this.grItem = new GroupBox();
            this.btupdate = new Button();
            this.btdelete = new Button();
            this.btaddchannel = new Button();
            this.progressBar1 = new ProgressBar();
            this.label1 = new Label();
            this.dataGridView1 = new DataGridView();
            this.btAdmin = new Button();
            this.backgroundWorker2 = new BackgroundWorker();
            this.backgroundWorker1 = new BackgroundWorker();
            this.backgroundWorker3 = new BackgroundWorker();
            this.grItem.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // grItem
            // 
            this.grItem.Controls.Add(this.btupdate);
            this.grItem.Controls.Add(this.btdelete);
            this.grItem.Controls.Add(this.btaddchannel);
            this.grItem.Controls.Add(this.progressBar1);
            this.grItem.Controls.Add(this.label1);
            this.grItem.Controls.Add(this.dataGridView1);
            this.grItem.Controls.Add(this.btAdmin);
            this.grItem.Location = new Point(29, 37);
            this.grItem.Name = "grItem";
            this.grItem.Size = new Size(735, 572);
            this.grItem.TabIndex = 1;
            this.grItem.TabStop = false;
            this.grItem.Text = "o";
            // 
            // btupdate
            // 
            this.btupdate.BackColor = Color.DodgerBlue;
            this.btupdate.Cursor = Cursors.Hand;
            this.btupdate.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btupdate.ForeColor = Color.White;
            this.btupdate.Location = new Point(460, 515);
            this.btupdate.Name = "btupdate";
            this.btupdate.Size = new Size(84, 30);
            this.btupdate.TabIndex = 152;
            this.btupdate.Text = "Update";
            this.btupdate.UseVisualStyleBackColor = false;
            this.btupdate.Visible = false;
            this.btupdate.Click += new EventHandler(this.btupdate_Click);
            // 
            // btdelete
            // 
            this.btdelete.BackColor = Color.DodgerBlue;
            this.btdelete.Cursor = Cursors.Hand;
            this.btdelete.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btdelete.ForeColor = Color.White;
            this.btdelete.Location = new Point(550, 515);
            this.btdelete.Name = "btdelete";
            this.btdelete.Size = new Size(84, 30);
            this.btdelete.TabIndex = 149;
            this.btdelete.Text = "Delete";
            this.btdelete.UseVisualStyleBackColor = false;
            this.btdelete.Visible = false;
            this.btdelete.Click += new EventHandler(this.btdelete_Click);
            // 
            // btaddchannel
            // 
            this.btaddchannel.BackColor = Color.Green;
            this.btaddchannel.Cursor = Cursors.Hand;
            this.btaddchannel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btaddchannel.ForeColor = Color.White;
            this.btaddchannel.Location = new Point(18, 515);
            this.btaddchannel.Name = "btaddchannel";
            this.btaddchannel.Size = new Size(114, 30);
            this.btaddchannel.TabIndex = 148;
            this.btaddchannel.Text = "Add URL";
            this.btaddchannel.UseVisualStyleBackColor = false;
            this.btaddchannel.Visible = false;
            this.btaddchannel.Click += new EventHandler(this.btaddchannel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(18, 551);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(710, 15);
            this.progressBar1.TabIndex = 144;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = Color.MediumVioletRed;
            this.label1.Location = new Point(225, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(256, 19);
            this.label1.TabIndex = 143;
            this.label1.Text = "How to Extract Channels URLs";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.BackgroundColor = SystemColors.ButtonHighlight;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new Point(18, 42);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(695, 460);
            this.dataGridView1.TabIndex = 142;
            this.dataGridView1.CellClick += new DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.dataGridView1.CellEnter += new DataGridViewCellEventHandler(this.dataGridView1_CellEnter);
            this.dataGridView1.MouseClick += new MouseEventHandler(this.dataGridView1_MouseClick);
            // 
            // btAdmin
            // 
            this.btAdmin.BackColor = Color.DodgerBlue;
            this.btAdmin.Cursor = Cursors.Hand;
            this.btAdmin.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btAdmin.ForeColor = Color.White;
            this.btAdmin.Location = new Point(640, 515);
            this.btAdmin.Name = "btAdmin";
            this.btAdmin.Size = new Size(73, 30);
            this.btAdmin.TabIndex = 140;
            this.btAdmin.Text = "Admin";
            this.btAdmin.UseVisualStyleBackColor = false;
            this.btAdmin.Click += new EventHandler(this.btAdmin_Click);
            // 
            // backgroundWorker2
            // 
            this.backgroundWorker2.WorkerReportsProgress = true;
            this.backgroundWorker2.WorkerSupportsCancellation = true;
            this.backgroundWorker2.DoWork += new DoWorkEventHandler(this.backgroundWorker2_DoWork);
            this.backgroundWorker2.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker2_ProgressChanged);
            this.backgroundWorker2.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker2_RunWorkerCompleted);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // backgroundWorker3
            // 
            this.backgroundWorker3.WorkerReportsProgress = true;
            this.backgroundWorker3.WorkerSupportsCancellation = true;
            // 
            // frmUpdate
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ButtonHighlight;
            this.ClientSize = new Size(1140, 601);
            this.ControlBox = false;
            this.Controls.Add(this.grItem);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmUpdate";
            this.Text = "How to Extract Channels URLs";
            this.Load += new EventHandler(this.frmUpdate_Load);
            this.Resize += new EventHandler(this.frmUpdate_Resize);
            this.grItem.ResumeLayout(false);
            this.grItem.PerformLayout();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
