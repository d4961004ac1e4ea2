/*
 * Modal dialog that collects a phrase. The caller sets the label, pictures, MinLength and
 * PictureBased, shows the dialog, and reads txtMessage and cbOrigPC once it returns OK. OK closes
 * the dialog only when the text meets MinLength, and Cancel closes it through its DialogResult. In
 * picture mode the text box is read-only and is filled from a hash of the chosen picture file.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace SignedSealedAndDelivered
{
	/// <summary>
	/// Asks for a phrase or a message. OK has DialogResult OK, so the caller reads the internal
	/// controls after ShowDialog returns.
	/// </summary>
	public class frmMessage : System.Windows.Forms.Form
	{
		#region Form Variables
		private System.ComponentModel.IContainer components = null;
		internal System.Windows.Forms.Label lblMessage;
		internal System.Windows.Forms.PictureBox pbEncrypt;
		internal System.Windows.Forms.PictureBox pbMessage;
		internal System.Windows.Forms.CheckBox cbOrigPC;
		internal System.Windows.Forms.TextBox txtMessage;
		private System.Windows.Forms.OpenFileDialog openFileDialogPicture;
		private DevExpress.XtraEditors.SimpleButton btnPicture;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private int _minlength = 0;
		private bool _picturebased = false;
		#endregion

		#region Form Initilization & Closure

		public frmMessage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		#endregion

		#region Form Events

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A phrase that is too short keeps the dialog open.
			if (txtMessage.Text.Length < _minlength)
			{
				MessageBox.Show("The phrase must be at least " + _minlength + " characters long.", "Signed, Sealed & Delivered", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				// Setting DialogResult on a modal form closes it and returns OK from ShowDialog.
				this.DialogResult = DialogResult.OK;
			}
		}

		private void btnPicture_Click(object sender, System.EventArgs e)
		{
			// The phrase is the hash of the picture's bytes, so the same picture always gives the same phrase.
			if (openFileDialogPicture.ShowDialog(this) == DialogResult.OK)
			{
				using (SHA256 sha = SHA256.Create())
				{
					// BitConverter writes the 32 hash bytes as 95 characters with dashes, and
					// removing the dashes leaves 64 uppercase hex characters.
					txtMessage.Text = BitConverter.ToString(sha.ComputeHash(File.ReadAllBytes(openFileDialogPicture.FileName))).Replace("-", "");
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// The shortest phrase that OK accepts; 0 accepts any
		/// </summary>
		internal int MinLength
		{
			get { return this._minlength; }
			// The value is not checked; a negative value accepts any text, as 0 does.
			set { this._minlength = value; }
		}

		/// <summary>
		/// True when the phrase is taken from a picture the user picks
		/// </summary>
		internal bool PictureBased
		{
			get { return this._picturebased; }
			set
			{
				// The setter touches the controls, so it works only after InitializeComponent,
				// which the constructor runs.
				this._picturebased = value;
				btnPicture.Visible = value;
				// Read-only text means the phrase can only come from a picture, not from typing.
				txtMessage.ReadOnly = value;
			}
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.pbEncrypt = new System.Windows.Forms.PictureBox();
			this.pbMessage = new System.Windows.Forms.PictureBox();
			this.cbOrigPC = new System.Windows.Forms.CheckBox();
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.openFileDialogPicture = new System.Windows.Forms.OpenFileDialog();
			this.btnPicture = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.pbEncrypt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbMessage)).BeginInit();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(56, 12);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(290, 32);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Message";
			// 
			// pbEncrypt
			// 
			this.pbEncrypt.Image = global::SignedSealedAndDelivered.Properties.Resources.encrypt;
			this.pbEncrypt.Location = new System.Drawing.Point(12, 12);
			this.pbEncrypt.Name = "pbEncrypt";
			this.pbEncrypt.Size = new System.Drawing.Size(32, 32);
			this.pbEncrypt.TabIndex = 1;
			this.pbEncrypt.TabStop = false;
			// 
			// pbMessage
			// 
			this.pbMessage.Image = global::SignedSealedAndDelivered.Properties.Resources.message;
			this.pbMessage.Location = new System.Drawing.Point(12, 12);
			this.pbMessage.Name = "pbMessage";
			this.pbMessage.Size = new System.Drawing.Size(32, 32);
			this.pbMessage.TabIndex = 2;
			this.pbMessage.TabStop = false;
			// 
			// txtMessage
			// 
			this.txtMessage.Location = new System.Drawing.Point(56, 50);
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.Size = new System.Drawing.Size(290, 20);
			this.txtMessage.TabIndex = 3;
			this.txtMessage.UseSystemPasswordChar = true;
			// 
			// cbOrigPC
			// 
			this.cbOrigPC.AutoSize = true;
			this.cbOrigPC.Location = new System.Drawing.Point(56, 78);
			this.cbOrigPC.Name = "cbOrigPC";
			this.cbOrigPC.Size = new System.Drawing.Size(123, 17);
			this.cbOrigPC.TabIndex = 4;
			this.cbOrigPC.Text = "Restrict to this PC";
			this.cbOrigPC.UseVisualStyleBackColor = true;
			// 
			// openFileDialogPicture
			// 
			this.openFileDialogPicture.Filter = "Pictures|*.bmp;*.gif;*.jpg;*.jpeg;*.png|All files|*.*";
			this.openFileDialogPicture.Title = "Select the picture";
			// 
			// btnPicture
			// 
			this.btnPicture.Location = new System.Drawing.Point(261, 76);
			this.btnPicture.Name = "btnPicture";
			this.btnPicture.Size = new System.Drawing.Size(85, 23);
			this.btnPicture.TabIndex = 5;
			this.btnPicture.Text = "Picture...";
			this.btnPicture.Visible = false;
			this.btnPicture.Click += new System.EventHandler(this.btnPicture_Click);
			// 
			// btnOK
			// 
			this.btnOK.Image = global::SignedSealedAndDelivered.Properties.Resources.light_green;
			this.btnOK.Location = new System.Drawing.Point(261, 110);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(85, 28);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = global::SignedSealedAndDelivered.Properties.Resources.light_red;
			this.btnCancel.Location = new System.Drawing.Point(12, 110);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 28);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			// 
			// frmMessage
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(358, 150);
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnPicture);
			this.Controls.Add(this.cbOrigPC);
			this.Controls.Add(this.txtMessage);
			this.Controls.Add(this.pbMessage);
			this.Controls.Add(this.pbEncrypt);
			this.Controls.Add(this.lblMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmMessage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Signed, Sealed & Delivered";
			((System.ComponentModel.ISupportInitialize)(this.pbEncrypt)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbMessage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
