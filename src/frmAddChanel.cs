/*
 * Collects a name and a URL, inserts them as one URLMast row through module.NonQuery, confirms,
 * and then hands control back to a new admin-mode frmUpdate in the same MDI parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace StreamTest
{
    public class frmAddChanel : Form
    {
        private Label label1;
        private Label label2;
        private TextBox txtname;
        private TextBox txturl;
        private Button btsave;
        private Button btback;

        public frmAddChanel()
        {
            InitializeComponent();
        }

        private void btsave_Click(object sender, EventArgs e)
        {
            // Only exactly empty fields are refused, so a name made only of spaces is still saved.
            if (txtname.Text == "" || txturl.Text == "")
            {
                MessageBox.Show("Please enter the name and the URL.", "Configurator URL Tester", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The values are bound as positional parameters, so apostrophes or quotes in either
            // field are stored as typed.
            module.NonQuery("insert into URLMast (URLName, URL) values (?, ?)", txtname.Text, txturl.Text);
            MessageBox.Show("Record Saved Successfully !!!", "Configurator URL Tester", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Reuses the Back handler, so after a save the list reopens with admin set and this
            // form closes.
            btback_Click(sender, e);
        }

        private void btback_Click(object sender, EventArgs e)
        {
            (new frmUpdate() { MdiParent = this.ParentForm, admin = true }).Show();
            this.Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtname = new TextBox();
            this.txturl = new TextBox();
            this.btsave = new Button();
            this.btback = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(20, 23);
            this.label1.Name = "label1";
            this.label1.Text = "URL Name";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(20, 58);
            this.label2.Name = "label2";
            this.label2.Text = "URL";
            // 
            // txtname
            // 
            this.txtname.Location = new Point(100, 20);
            this.txtname.Name = "txtname";
            this.txtname.Size = new Size(300, 20);
            this.txtname.TabIndex = 0;
            // 
            // txturl
            // 
            this.txturl.Location = new Point(100, 55);
            this.txturl.Name = "txturl";
            this.txturl.Size = new Size(300, 20);
            this.txturl.TabIndex = 1;
            // 
            // btsave
            // 
            this.btsave.BackColor = Color.DodgerBlue;
            this.btsave.Cursor = Cursors.Hand;
            this.btsave.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btsave.ForeColor = Color.White;
            this.btsave.Location = new Point(230, 90);
            this.btsave.Name = "btsave";
            this.btsave.Size = new Size(84, 30);
            this.btsave.TabIndex = 2;
            this.btsave.Text = "Save";
            this.btsave.UseVisualStyleBackColor = false;
            this.btsave.Click += new EventHandler(this.btsave_Click);
            // 
            // btback
            // 
            this.btback.BackColor = Color.DodgerBlue;
            this.btback.Cursor = Cursors.Hand;
            this.btback.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btback.ForeColor = Color.White;
            this.btback.Location = new Point(320, 90);
            this.btback.Name = "btback";
            this.btback.Size = new Size(84, 30);
            this.btback.TabIndex = 3;
            this.btback.Text = "Back";
            this.btback.UseVisualStyleBackColor = false;
            this.btback.Click += new EventHandler(this.btback_Click);
            // 
            // frmAddChanel
            // 
            this.BackColor = SystemColors.ButtonHighlight;
            this.ClientSize = new Size(430, 140);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtname);
            this.Controls.Add(this.txturl);
            this.Controls.Add(this.btsave);
            this.Controls.Add(this.btback);
            this.Name = "frmAddChanel";
            this.Text = "Add URL";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
