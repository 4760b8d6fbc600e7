/*
 * Asks the user for a server IPv4 address in a modal dialog with four numeric boxes and returns it
 * as a dotted string. InputIpAddress creates and shows the form. The key filter keeps the boxes to
 * digits and moves focus on '.'. The Validate handler then builds the address into ipAddress and
 * closes the form with OK, and InputIpAddress reads it back from there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quatevia.ePMSI.Properties;

namespace Quatevia.ePMSI.UI
{
    public class ServerIPInputForm : Form
    {
        /// <summary>
        /// Holds the last validated address and stays empty until btnValidate_Click succeeds.
        /// </summary>
        private string ipAddress;

        private System.ComponentModel.IContainer components = null;
        private Panel pnlButtons;
        private Button btnValidate;
        private Button btnCancel;
        private Label lblMessage;
        private TextBox txtIPbox1;
        private TextBox txtIPbox2;
        private TextBox txtIPbox3;
        private TextBox txtIPbox4;
        private Label lblIP;
        private Label lblDot1;
        private Label lblDot2;
        private Label lblDot3;

        /// <summary>
        /// Returns the address on OK and an empty string on Cancel, Escape or closing the window;
        /// the form is disposed before returning in every case.
        /// </summary>
        public static string InputIpAddress()
        {
            var form = new ServerIPInputForm();
            var res = form.ShowDialog() == DialogResult.OK ? form.IpAddress : string.Empty;
            form.Dispose();

            return res;
        }

        public ServerIPInputForm()
        {
            ipAddress = string.Empty;
            InitializeComponent();
        }

        private string IpAddress
        {
            get { return ipAddress; }
        }

        /// <summary>
        /// Shared by all four boxes. A '.' moves focus to the next box and is swallowed; in the
        /// fourth box it is only swallowed. Other keys are dropped unless they are digits or
        /// control keys such as Backspace.
        /// </summary>
        private void TxtIP_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if(sender == txtIPbox1)
                {
                    txtIPbox2.Focus();
                }
                else if (sender == txtIPbox2)
                {
                    txtIPbox3.Focus();
                }
                else if(sender == txtIPbox3)
                {
                    txtIPbox4.Focus();
                }
                e.KeyChar = '\0';
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.KeyChar = '\0';
            }
        }

        private void btnValidate_Click(object sender, EventArgs e)
        {
            // All four boxes must parse as a byte (0 to 255), so an empty box or a larger value
            // shows the error and keeps the dialog open.
            if(byte.TryParse(txtIPbox1.Text, out byte ip1) && byte.TryParse(txtIPbox2.Text, out byte ip2) && byte.TryParse(txtIPbox3.Text, out byte ip3) && byte.TryParse(txtIPbox4.Text, out byte ip4))
            {
                // Going through byte drops leading zeros, so "010" becomes "10".
                ipAddress = ip1.ToString() + "." + ip2.ToString() + "." + ip3.ToString() + "." + ip4.ToString();
                // Setting DialogResult on a modal form closes it, so ShowDialog returns OK.
                this.DialogResult = DialogResult.OK;
                return;
            }

            MessageAffiche.MessageError(Text, Resources.ERROR_IP_ADDRESS);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnValidate has DialogResult.None, so the form stays open until its handler sets OK,
        /// while AcceptButton and CancelButton tie Enter and Escape to the two buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerIPInputForm));
            this.pnlButtons = new Panel();
            this.btnValidate = new Button();
            this.btnCancel = new Button();
            this.lblMessage = new Label();
            this.txtIPbox1 = new TextBox();
            this.txtIPbox2 = new TextBox();
            this.txtIPbox3 = new TextBox();
            this.txtIPbox4 = new TextBox();
            this.lblIP = new Label();
            this.lblDot1 = new Label();
            this.lblDot2 = new Label();
            this.lblDot3 = new Label();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = Color.Transparent;
            this.pnlButtons.Controls.Add(this.btnValidate);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Location = new Point(0, 113);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(300, 35);
            this.pnlButtons.TabIndex = 4;
            // 
            // btnValidate
            // 
            this.btnValidate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnValidate.DialogResult = DialogResult.None;
            this.btnValidate.FlatStyle = FlatStyle.Flat;
            this.btnValidate.Location = new Point(136, 2);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.Size = new Size(75, 23);
            this.btnValidate.TabIndex = 0;
            this.btnValidate.Text = "Valider";
            this.btnValidate.UseVisualStyleBackColor = true;
            this.btnValidate.Click += new EventHandler(this.btnValidate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Location = new Point(215, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Annuler";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = SystemColors.Info;
            this.lblMessage.ForeColor = SystemColors.Desktop;
            this.lblMessage.Location = new Point(2, 2);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Padding = new Padding(10);
            this.lblMessage.Size = new Size(296, 64);
            this.lblMessage.TabIndex = 7;
            this.lblMessage.Text = "Veuillez saisir l'adresse IP du serveur.";
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // txtIPbox1
            // 
            this.txtIPbox1.Location = new Point(84, 75);
            this.txtIPbox1.Name = "txtIPbox1";
            this.txtIPbox1.Size = new Size(40, 21);
            this.txtIPbox1.TabIndex = 0;
            this.txtIPbox1.KeyPress += new KeyPressEventHandler(this.TxtIP_KeyPress);
            // 
            // txtIPbox2
            // 
            this.txtIPbox2.Location = new Point(138, 75);
            this.txtIPbox2.Name = "txtIPbox2";
            this.txtIPbox2.Size = new Size(40, 21);
            this.txtIPbox2.TabIndex = 1;
            this.txtIPbox2.KeyPress += new KeyPressEventHandler(this.TxtIP_KeyPress);
            // 
            // txtIPbox3
            // 
            this.txtIPbox3.Location = new Point(192, 75);
            this.txtIPbox3.Name = "txtIPbox3";
            this.txtIPbox3.Size = new Size(40, 21);
            this.txtIPbox3.TabIndex = 2;
            this.txtIPbox3.KeyPress += new KeyPressEventHandler(this.TxtIP_KeyPress);
            // 
            // txtIPbox4
            // 
            this.txtIPbox4.Location = new Point(247, 75);
            this.txtIPbox4.Name = "txtIPbox4";
            this.txtIPbox4.Size = new Size(40, 21);
            this.txtIPbox4.TabIndex = 3;
            this.txtIPbox4.KeyPress += new KeyPressEventHandler(this.TxtIP_KeyPress);
            // 
            // lblIP
            // 
            this.lblIP.AutoSize = true;
            this.lblIP.BackColor = Color.Transparent;
            this.lblIP.Location = new Point(12, 79);
            this.lblIP.Name = "lblIP";
            this.lblIP.Size = new Size(59, 13);
            this.lblIP.TabIndex = 12;
            this.lblIP.Text = "Adresse IP";
            // 
            // lblDot1
            // 
            this.lblDot1.BackColor = Color.Transparent;
            this.lblDot1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.lblDot1.Location = new Point(127, 80);
            this.lblDot1.Name = "lblDot1";
            this.lblDot1.Size = new Size(11, 13);
            this.lblDot1.TabIndex = 13;
            this.lblDot1.Text = ".";
            // 
            // lblDot2
            // 
            this.lblDot2.BackColor = Color.Transparent;
            this.lblDot2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.lblDot2.Location = new Point(181, 80);
            this.lblDot2.Name = "lblDot2";
            this.lblDot2.Size = new Size(10, 13);
            this.lblDot2.TabIndex = 14;
            this.lblDot2.Text = ".";
            // 
            // lblDot3
            // 
            this.lblDot3.BackColor = Color.Transparent;
            this.lblDot3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.lblDot3.Location = new Point(235, 80);
            this.lblDot3.Name = "lblDot3";
            this.lblDot3.Size = new Size(11, 13);
            this.lblDot3.TabIndex = 15;
            this.lblDot3.Text = ".";
            // 
            // ServerIPInputForm
            // 
            this.AcceptButton = this.btnValidate;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = Resources.BackColor;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(300, 148);
            this.Controls.Add(this.lblDot3);
            this.Controls.Add(this.lblDot2);
            this.Controls.Add(this.lblDot1);
            this.Controls.Add(this.lblIP);
            this.Controls.Add(this.txtIPbox4);
            this.Controls.Add(this.txtIPbox3);
            this.Controls.Add(this.txtIPbox2);
            this.Controls.Add(this.txtIPbox1);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pnlButtons);
            this.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServerIPInputForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Adresse IP du serveur";
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
