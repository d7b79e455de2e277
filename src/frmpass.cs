/*
 * Checks the typed password against the AdminPassword app setting, opening frmUpdate in admin mode
 * on a match and staying open with an error otherwise. Back opens frmUpdate without admin. In both
 * cases the new form takes this form's MDI parent before this one closes.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace StreamTest
{
    public class frmpass : Form
    {
        private Label label1;
        private TextBox txtpass;
        private Button btlogin;
        private Button btback;

        public frmpass()
        {
            InitializeComponent();
        }

        private void btlogin_Click(object sender, EventArgs e)
        {
            // An absent setting gives null, which no TextBox text equals, so every attempt is
            // refused.
            if (txtpass.Text != ConfigurationManager.AppSettings["AdminPassword"])
            {
                MessageBox.Show("Wrong password!", "Configurator URL Tester", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            (new frmUpdate() { MdiParent = this.ParentForm, admin = true }).Show();
            this.Close();
        }

        private void btback_Click(object sender, EventArgs e)
        {
            (new frmUpdate() { MdiParent = this.ParentForm }).Show();
            this.Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtpass = new TextBox();
            this.btlogin = new Button();
            this.btback = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = Color.MediumVioletRed;
            this.label1.Location = new Point(20, 20);
            this.label1.Name = "label1";
            this.label1.Text = "Admin Password";
            // 
            // txtpass
            // 
            this.txtpass.Location = new Point(24, 55);
            this.txtpass.Name = "txtpass";
            this.txtpass.PasswordChar = '*';
            this.txtpass.Size = new Size(250, 20);
            this.txtpass.TabIndex = 0;
            // 
            // btlogin
            // 
            this.btlogin.BackColor = Color.DodgerBlue;
            this.btlogin.Cursor = Cursors.Hand;
            this.btlogin.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btlogin.ForeColor = Color.White;
            this.btlogin.Location = new Point(110, 90);
            this.btlogin.Name = "btlogin";
            this.btlogin.Size = new Size(80, 30);
            this.btlogin.TabIndex = 1;
            this.btlogin.Text = "Login";
            this.btlogin.UseVisualStyleBackColor = false;
            this.btlogin.Click += new EventHandler(this.btlogin_Click);
            // 
            // btback
            // 
            this.btback.BackColor = Color.DodgerBlue;
            this.btback.Cursor = Cursors.Hand;
            this.btback.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btback.ForeColor = Color.White;
            this.btback.Location = new Point(196, 90);
            this.btback.Name = "btback";
            this.btback.Size = new Size(80, 30);
            this.btback.TabIndex = 2;
            this.btback.Text = "Back";
            this.btback.UseVisualStyleBackColor = false;
            this.btback.Click += new EventHandler(this.btback_Click);
            // 
            // frmpass
            // 
            this.AcceptButton = this.btlogin;
            this.BackColor = SystemColors.ButtonHighlight;
            this.ClientSize = new Size(300, 140);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtpass);
            this.Controls.Add(this.btlogin);
            this.Controls.Add(this.btback);
            this.Name = "frmpass";
            this.Text = "Admin";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
