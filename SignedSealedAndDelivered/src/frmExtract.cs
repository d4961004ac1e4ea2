/*
 * Shows a modal dialog that gathers extraction settings: the destination folder, which files to
 * extract, and how to treat files that already exist. The destination is kept only as the link
 * label's text. Load sets it to the Personal folder, and the folder browser or the four shortcut
 * buttons can replace it. The Extract and Cancel buttons carry DialogResult values, so ShowDialog
 * closes the form and returns that result without any Click handler. The two filter radio buttons
 * pick the first entry of their combo when it is blank, so a checked filter comes with a value.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Drawing;
using System.Management;

using DevExpress.XtraEditors;

using SignedSealedAndDelivered.Properties;

namespace SignedSealedAndDelivered
{
	/// <summary>
	/// Extract has DialogResult OK, so the caller reads the internal controls after ShowDialog
	/// returns.
	/// </summary>
	public class frmExtract : System.Windows.Forms.Form
	{
		#region Form Variables
		/// <summary>
		/// Owns the tooltip and image list, because both are built with this container, so Dispose
		/// frees them together.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogExtract;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// Internal so the caller can fill the lists and read the choices after ShowDialog.
		/// InitializeComponent adds no items to cmbFolder or cmbFileTypes.
		/// </summary>
		internal System.Windows.Forms.ComboBox cmbFolder;
		internal System.Windows.Forms.RadioButton rbFolderOnly;
		internal System.Windows.Forms.RadioButton rbTypeOnly;
		internal System.Windows.Forms.RadioButton rbSelectedOnly;
		internal System.Windows.Forms.RadioButton rbAllFiles;
		internal System.Windows.Forms.CheckBox cbOpenFolder;
		internal System.Windows.Forms.CheckBox cbSubfolders;
		internal System.Windows.Forms.CheckBox cbCreateFolder;
		/// <summary>
		/// Items are in the order Don't Overwrite, Always Overwrite, Ask Before Overwrite, so
		/// SelectedIndex 0, 1 or 2 maps to that order. No default index is set, so the index stays
		/// -1 until the user picks one.
		/// </summary>
		internal System.Windows.Forms.ComboBox cmbExistingFiles;
		/// <summary>
		/// Its Text is the only place the chosen destination path is stored, so the caller reads
		/// the path from here.
		/// </summary>
		internal System.Windows.Forms.LinkLabel linkLabelDestination;
		internal System.Windows.Forms.ComboBox cmbFileTypes;
		private DevExpress.XtraEditors.SimpleButton btnExtract;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnHelp;
		internal System.Windows.Forms.ToolTip toolTipHelp;
		private DevExpress.XtraEditors.SimpleButton btnDesktop;
		private DevExpress.XtraEditors.SimpleButton btnMyDocuments;
		private DevExpress.XtraEditors.SimpleButton btnMyPictures;
		private DevExpress.XtraEditors.SimpleButton btnMyMusic;
		#endregion

		#region Form Initilization & Closure

		public frmExtract()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		#endregion

		#region Form Events

		/// <summary>
		/// Runs once before the form first shows, so every new dialog starts at the Personal folder
		/// rather than the last choice.
		/// </summary>
		private void frmExtract_Load(object sender, System.EventArgs e)
		{
			// The label text is the destination path and starts at the Personal folder.
			linkLabelDestination.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		}

		private void linkLabelDestination_Click(object sender, System.EventArgs e)
		{
			// Only OK replaces the path; Cancel keeps the previous destination.
			if (folderBrowserDialogExtract.ShowDialog(this) == DialogResult.OK)
			{
				linkLabelDestination.Text = folderBrowserDialogExtract.SelectedPath;
			}
		}

		private void btnDesktop_Click(object sender, System.EventArgs e)
		{
			linkLabelDestination.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			// Syncing SelectedPath makes the folder browser open at this shortcut next time.
			folderBrowserDialogExtract.SelectedPath = linkLabelDestination.Text;
		}

		/// <summary>
		/// Same pattern as the Desktop shortcut, here for the Personal folder that Load also uses.
		/// </summary>
		private void btnMyDocuments_Click(object sender, System.EventArgs e)
		{
			linkLabelDestination.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			folderBrowserDialogExtract.SelectedPath = linkLabelDestination.Text;
		}

		private void btnMyPictures_Click(object sender, System.EventArgs e)
		{
			linkLabelDestination.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			folderBrowserDialogExtract.SelectedPath = linkLabelDestination.Text;
		}

		private void btnMyMusic_Click(object sender, System.EventArgs e)
		{
			linkLabelDestination.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
			folderBrowserDialogExtract.SelectedPath = linkLabelDestination.Text;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void rbTypeOnly_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires on uncheck as well, so test Checked. The combo list must hold
			// at least one item by now, or setting SelectedIndex to 0 throws; this keeps the type
			// filter from being empty.
			if ((rbTypeOnly.Checked) && (cmbFileTypes.Text == ""))
			{
				cmbFileTypes.SelectedIndex = 0;
			}
		}

		private void rbFolderOnly_CheckedChanged(object sender, System.EventArgs e)
		{
			// Same rule as the type filter: the folder list needs at least one item before this
			// option is picked.
			if ((rbFolderOnly.Checked) && (cmbFolder.Text == ""))
			{
				cmbFolder.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Tooltips start inactive, so the first click turns help on.
		/// </summary>
		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			// Active switches every tooltip on the form at once. The balloon help texts are
			// attached to the controls in InitializeComponent.
			toolTipHelp.Active = !toolTipHelp.Active;
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When disposing is false, managed components are left alone.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base call runs in both cases, so the form's own handle and resources are
			// released whether or not disposing is true.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExtract));
			this.linkLabelDestination = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.toolTipHelp = new System.Windows.Forms.ToolTip(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.rbFolderOnly = new System.Windows.Forms.RadioButton();
			this.rbTypeOnly = new System.Windows.Forms.RadioButton();
			this.rbSelectedOnly = new System.Windows.Forms.RadioButton();
			this.rbAllFiles = new System.Windows.Forms.RadioButton();
			this.cbOpenFolder = new System.Windows.Forms.CheckBox();
			this.cbSubfolders = new System.Windows.Forms.CheckBox();
			this.cbCreateFolder = new System.Windows.Forms.CheckBox();
			this.cmbExistingFiles = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cmbFileTypes = new System.Windows.Forms.ComboBox();
			this.cmbFolder = new System.Windows.Forms.ComboBox();
			this.folderBrowserDialogExtract = new System.Windows.Forms.FolderBrowserDialog();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.btnExtract = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnHelp = new DevExpress.XtraEditors.SimpleButton();
			this.btnDesktop = new DevExpress.XtraEditors.SimpleButton();
			this.btnMyDocuments = new DevExpress.XtraEditors.SimpleButton();
			this.btnMyPictures = new DevExpress.XtraEditors.SimpleButton();
			this.btnMyMusic = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// linkLabelDestination
			// 
			this.linkLabelDestination.AutoSize = true;
			this.linkLabelDestination.Location = new System.Drawing.Point(37, 31);
			this.linkLabelDestination.Name = "linkLabelDestination";
			this.linkLabelDestination.Size = new System.Drawing.Size(55, 13);
			this.linkLabelDestination.TabIndex = 3;
			this.linkLabelDestination.TabStop = true;
			this.linkLabelDestination.Text = "linkLabel1";
			this.toolTipHelp.SetToolTip(this.linkLabelDestination, "Click to select the folder to extract to");
			this.linkLabelDestination.Click += new System.EventHandler(this.linkLabelDestination_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(34, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(63, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Destination:";
			// 
			// toolTipHelp
			// 
			this.toolTipHelp.Active = false;
			this.toolTipHelp.IsBalloon = true;
			this.toolTipHelp.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTipHelp.ToolTipTitle = "Signed, Sealed & Delivered";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "help.ico");
			this.imageList1.Images.SetKeyName(1, "stop.ico");
			this.imageList1.Images.SetKeyName(2, "go.ico");
			this.imageList1.Images.SetKeyName(3, "mydocuments.ico");
			this.imageList1.Images.SetKeyName(4, "mypictures.ico");
			this.imageList1.Images.SetKeyName(5, "mymusic.ico");
			this.imageList1.Images.SetKeyName(6, "desktop.ico");
			// 
			// rbFolderOnly
			// 
			this.rbFolderOnly.AutoSize = true;
			this.rbFolderOnly.Location = new System.Drawing.Point(15, 122);
			this.rbFolderOnly.Name = "rbFolderOnly";
			this.rbFolderOnly.Size = new System.Drawing.Size(66, 17);
			this.rbFolderOnly.TabIndex = 4;
			this.rbFolderOnly.Text = "By folder";
			this.toolTipHelp.SetToolTip(this.rbFolderOnly, "Select this to only extract files which reside in the specified folder");
			this.rbFolderOnly.UseVisualStyleBackColor = true;
			this.rbFolderOnly.CheckedChanged += new System.EventHandler(this.rbFolderOnly_CheckedChanged);
			// 
			// rbTypeOnly
			// 
			this.rbTypeOnly.AutoSize = true;
			this.rbTypeOnly.Location = new System.Drawing.Point(15, 71);
			this.rbTypeOnly.Name = "rbTypeOnly";
			this.rbTypeOnly.Size = new System.Drawing.Size(105, 17);
			this.rbTypeOnly.TabIndex = 2;
			this.rbTypeOnly.Text = "Only files of type:";
			this.toolTipHelp.SetToolTip(this.rbTypeOnly, "Select this to only extract those files which match the specified file type");
			this.rbTypeOnly.UseVisualStyleBackColor = true;
			this.rbTypeOnly.CheckedChanged += new System.EventHandler(this.rbTypeOnly_CheckedChanged);
			// 
			// rbSelectedOnly
			// 
			this.rbSelectedOnly.AutoSize = true;
			this.rbSelectedOnly.Location = new System.Drawing.Point(15, 48);
			this.rbSelectedOnly.Name = "rbSelectedOnly";
			this.rbSelectedOnly.Size = new System.Drawing.Size(110, 17);
			this.rbSelectedOnly.TabIndex = 1;
			this.rbSelectedOnly.Text = "Only selected files";
			this.toolTipHelp.SetToolTip(this.rbSelectedOnly, "Select this to only extract the files selected in the file view");
			this.rbSelectedOnly.UseVisualStyleBackColor = true;
			// 
			// rbAllFiles
			// 
			this.rbAllFiles.AutoSize = true;
			this.rbAllFiles.Checked = true;
			this.rbAllFiles.Location = new System.Drawing.Point(15, 24);
			this.rbAllFiles.Name = "rbAllFiles";
			this.rbAllFiles.Size = new System.Drawing.Size(57, 17);
			this.rbAllFiles.TabIndex = 0;
			this.rbAllFiles.TabStop = true;
			this.rbAllFiles.Text = "All files";
			this.toolTipHelp.SetToolTip(this.rbAllFiles, "Select this to extract all files in the vault");
			this.rbAllFiles.UseVisualStyleBackColor = true;
			// 
			// cbOpenFolder
			// 
			this.cbOpenFolder.AutoSize = true;
			this.cbOpenFolder.Location = new System.Drawing.Point(15, 123);
			this.cbOpenFolder.Name = "cbOpenFolder";
			this.cbOpenFolder.Size = new System.Drawing.Size(135, 17);
			this.cbOpenFolder.TabIndex = 3;
			this.cbOpenFolder.Text = "Open destination folder";
			this.toolTipHelp.SetToolTip(this.cbOpenFolder, "Tick this box to open the destination folder on completion");
			this.cbOpenFolder.UseVisualStyleBackColor = true;
			// 
			// cbSubfolders
			// 
			this.cbSubfolders.AutoSize = true;
			this.cbSubfolders.Checked = true;
			this.cbSubfolders.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbSubfolders.Location = new System.Drawing.Point(15, 100);
			this.cbSubfolders.Name = "cbSubfolders";
			this.cbSubfolders.Size = new System.Drawing.Size(98, 17);
			this.cbSubfolders.TabIndex = 2;
			this.cbSubfolders.Text = "Use Subfolders";
			this.toolTipHelp.SetToolTip(this.cbSubfolders, "Tick this box if you wish to extract files into their original folder structure");
			this.cbSubfolders.UseVisualStyleBackColor = true;
			// 
			// cbCreateFolder
			// 
			this.cbCreateFolder.AutoSize = true;
			this.cbCreateFolder.Location = new System.Drawing.Point(15, 77);
			this.cbCreateFolder.Name = "cbCreateFolder";
			this.cbCreateFolder.Size = new System.Drawing.Size(164, 17);
			this.cbCreateFolder.TabIndex = 1;
			this.cbCreateFolder.Text = "Create folder from vault name";
			this.toolTipHelp.SetToolTip(this.cbCreateFolder, "Tick this box if you wish the vault to be extracted into a subfolder of the vault" +
					" filename");
			this.cbCreateFolder.UseVisualStyleBackColor = true;
			// 
			// cmbExistingFiles
			// 
			this.cmbExistingFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbExistingFiles.FormattingEnabled = true;
			this.cmbExistingFiles.Items.AddRange(new object[] {
            "Don\'t Overwrite",
            "Always Overwrite",
            "Ask Before Overwrite"});
			this.cmbExistingFiles.Location = new System.Drawing.Point(14, 41);
			this.cmbExistingFiles.Name = "cmbExistingFiles";
			this.cmbExistingFiles.Size = new System.Drawing.Size(180, 21);
			this.cmbExistingFiles.TabIndex = 0;
			this.toolTipHelp.SetToolTip(this.cmbExistingFiles, "Specify the action to perform when an existing file is found");
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cmbFileTypes);
			this.groupBox2.Controls.Add(this.cmbFolder);
			this.groupBox2.Controls.Add(this.rbFolderOnly);
			this.groupBox2.Controls.Add(this.rbTypeOnly);
			this.groupBox2.Controls.Add(this.rbSelectedOnly);
			this.groupBox2.Controls.Add(this.rbAllFiles);
			this.groupBox2.Location = new System.Drawing.Point(40, 53);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(200, 177);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Files to extract";
			// 
			// cmbFileTypes
			// 
			this.cmbFileTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFileTypes.FormattingEnabled = true;
			this.cmbFileTypes.Location = new System.Drawing.Point(36, 96);
			this.cmbFileTypes.Name = "cmbFileTypes";
			this.cmbFileTypes.Size = new System.Drawing.Size(158, 21);
			this.cmbFileTypes.TabIndex = 3;
			// 
			// cmbFolder
			// 
			this.cmbFolder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFolder.FormattingEnabled = true;
			this.cmbFolder.Location = new System.Drawing.Point(36, 145);
			this.cmbFolder.Name = "cmbFolder";
			this.cmbFolder.Size = new System.Drawing.Size(158, 21);
			this.cmbFolder.TabIndex = 5;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.cbOpenFolder);
			this.groupBox3.Controls.Add(this.cbSubfolders);
			this.groupBox3.Controls.Add(this.cbCreateFolder);
			this.groupBox3.Controls.Add(this.cmbExistingFiles);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Location = new System.Drawing.Point(246, 53);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(200, 152);
			this.groupBox3.TabIndex = 10;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Options";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(11, 25);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(67, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Existing Files";
			// 
			// btnExtract
			// 
			this.btnExtract.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnExtract.Image = global::SignedSealedAndDelivered.Properties.Resources.light_green;
			this.btnExtract.Location = new System.Drawing.Point(361, 250);
			this.btnExtract.Name = "btnExtract";
			this.btnExtract.Size = new System.Drawing.Size(85, 28);
			this.btnExtract.TabIndex = 12;
			this.btnExtract.Text = "Extract";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = global::SignedSealedAndDelivered.Properties.Resources.light_red;
			this.btnCancel.Location = new System.Drawing.Point(40, 250);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 28);
			this.btnCancel.TabIndex = 13;
			this.btnCancel.Text = "Cancel";
			// 
			// btnHelp
			// 
			this.btnHelp.ImageIndex = 0;
			this.btnHelp.ImageList = this.imageList1;
			this.btnHelp.Location = new System.Drawing.Point(131, 250);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(62, 28);
			this.btnHelp.TabIndex = 14;
			this.btnHelp.Text = "Help";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnDesktop
			// 
			this.btnDesktop.ImageIndex = 6;
			this.btnDesktop.ImageList = this.imageList1;
			this.btnDesktop.Location = new System.Drawing.Point(5, 59);
			this.btnDesktop.Name = "btnDesktop";
			this.btnDesktop.Size = new System.Drawing.Size(26, 26);
			this.btnDesktop.TabIndex = 15;
			this.btnDesktop.Click += new System.EventHandler(this.btnDesktop_Click);
			// 
			// btnMyDocuments
			// 
			this.btnMyDocuments.ImageIndex = 3;
			this.btnMyDocuments.ImageList = this.imageList1;
			this.btnMyDocuments.Location = new System.Drawing.Point(5, 87);
			this.btnMyDocuments.Name = "btnMyDocuments";
			this.btnMyDocuments.Size = new System.Drawing.Size(26, 26);
			this.btnMyDocuments.TabIndex = 16;
			this.btnMyDocuments.Click += new System.EventHandler(this.btnMyDocuments_Click);
			// 
			// btnMyPictures
			// 
			this.btnMyPictures.ImageIndex = 4;
			this.btnMyPictures.ImageList = this.imageList1;
			this.btnMyPictures.Location = new System.Drawing.Point(5, 115);
			this.btnMyPictures.Name = "btnMyPictures";
			this.btnMyPictures.Size = new System.Drawing.Size(26, 26);
			this.btnMyPictures.TabIndex = 17;
			this.btnMyPictures.Click += new System.EventHandler(this.btnMyPictures_Click);
			// 
			// btnMyMusic
			// 
			this.btnMyMusic.ImageIndex = 5;
			this.btnMyMusic.ImageList = this.imageList1;
			this.btnMyMusic.Location = new System.Drawing.Point(5, 143);
			this.btnMyMusic.Name = "btnMyMusic";
			this.btnMyMusic.Size = new System.Drawing.Size(26, 26);
			this.btnMyMusic.TabIndex = 18;
			this.btnMyMusic.Click += new System.EventHandler(this.btnMyMusic_Click);
			// 
			// frmExtract
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(458, 292);
			this.ControlBox = false;
			this.Controls.Add(this.btnMyMusic);
			this.Controls.Add(this.btnMyPictures);
			this.Controls.Add(this.btnMyDocuments);
			this.Controls.Add(this.btnDesktop);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnExtract);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.linkLabelDestination);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmExtract";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Signed, Sealed & Delivered";
			this.Load += new System.EventHandler(this.frmExtract_Load);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
