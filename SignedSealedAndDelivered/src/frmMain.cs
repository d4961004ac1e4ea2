/*
 * Main window that holds one vault at a time in _vault and drives it from buttons. CreateVault
 * builds each vault with the shared settings and the progress handler. ShowVault copies the
 * vault's files, message, expiry and option into the controls. Add, Remove, Save and Extract start
 * disabled and are only enabled by ShowVault, so they cannot touch _vault before New or Open has
 * set it. A writable vault enables editing and saving, and any other vault enables only
 * extraction. SaveVault and ExtractFiles gather their choices from modal dialogs before calling
 * the vault.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace SignedSealedAndDelivered
{
	/// <summary>
	/// The main window: makes, opens, saves and extracts vaults through Vault and its dialogs.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		#region Form Variables
		private System.ComponentModel.IContainer components;
		private garrino.GlassLabel glassLabelBanner;
		private garrino.GradientLabel gradientLabelMessage;
		internal System.Windows.Forms.ListView lvFiles;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.ColumnHeader chType;
		private System.Windows.Forms.ColumnHeader chPath;
		private System.Windows.Forms.ColumnHeader chSize;
		private System.Windows.Forms.ImageList imageListFiles;
		internal System.Windows.Forms.RichTextBox rtbMessage;
		private System.Windows.Forms.Label lblExpires;
		internal System.Windows.Forms.DateTimePicker dtpExpires;
		internal System.Windows.Forms.CheckBox cbPictureBased;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.SaveFileDialog saveFileDialogVault;
		private System.Windows.Forms.OpenFileDialog openFileDialogVault;
		private System.Windows.Forms.OpenFileDialog openFileDialogFiles;
		private DevExpress.XtraEditors.SimpleButton btnNew;
		private DevExpress.XtraEditors.SimpleButton btnOpen;
		private DevExpress.XtraEditors.SimpleButton btnAdd;
		private DevExpress.XtraEditors.SimpleButton btnRemove;
		private DevExpress.XtraEditors.SimpleButton btnSave;
		private DevExpress.XtraEditors.SimpleButton btnExtract;
		/// <summary>
		/// One Settings instance is handed to every vault this window creates.
		/// </summary>
		private Settings _settings = new Settings();
		/// <summary>
		/// Null until NewVault runs or OpenVault succeeds.
		/// </summary>
		private Vault _vault;
		#endregion

		#region Form Initilization & Closure

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		#endregion

		#region Form Events

		private void btnNew_Click(object sender, System.EventArgs e)
		{
			if (saveFileDialogVault.ShowDialog(this) == DialogResult.OK)
			{
				NewVault(saveFileDialogVault.FileName);
			}
		}

		private void btnOpen_Click(object sender, System.EventArgs e)
		{
			if (openFileDialogVault.ShowDialog(this) == DialogResult.OK)
			{
				OpenVault(openFileDialogVault.FileName);
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (openFileDialogFiles.ShowDialog(this) == DialogResult.OK)
			{
				AddFiles(openFileDialogFiles.FileNames);
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem item in lvFiles.SelectedItems)
			{
				_vault.RemoveFile(item);
			}
			// The list is rebuilt once after all removals instead of once per item.
			ShowFiles();
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			SaveVault();
		}

		private void btnExtract_Click(object sender, System.EventArgs e)
		{
			ExtractFiles();
		}

		private void Vault_FileProgress_Update(string Message, int IncrementVal, bool ResetVal)
		{
			if (ResetVal)
			{
				progressBar1.Value = 0;
			}
			// Math.Min keeps Value within Maximum, since ProgressBar rejects larger values; Value
			// 95, Maximum 100 and increment 10 give 100.
			progressBar1.Value = Math.Min(progressBar1.Maximum, progressBar1.Value + IncrementVal);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Starts a new, empty vault that will be saved to the named file
		/// </summary>
		internal void NewVault(string fileName)
		{
			_vault = CreateVault(fileName);
			ShowVault();
		}

		/// <summary>
		/// Opens a vault file; the window keeps the vault it had when the file cannot be opened
		/// </summary>
		internal bool OpenVault(string fileName)
		{
			// The vault is built in a local and assigned to _vault only after OpenVaultFile
			// returns true.
			Vault opened = CreateVault(fileName);
			if (!opened.OpenVaultFile())
			{
				return false;
			}
			_vault = opened;
			ShowVault();
			return true;
		}

		/// <summary>
		/// Adds the files to the vault, stopping when the vault asks to skip the rest
		/// </summary>
		internal void AddFiles(string[] fileNames)
		{
			foreach (string fileName in fileNames)
			{
				_vault.AddFile(fileName);
				if (_vault.SkipCreate) { break; }
			}
			// SkipCreate is cleared so the next call to AddFiles starts with all files allowed
			// again.
			_vault.SkipCreate = false;
			ShowFiles();
		}

		/// <summary>
		/// Asks the encryption phrase, then writes the vault with the window's message, expiry date and options
		/// </summary>
		internal void SaveVault()
		{
			frmMessage pwd = new frmMessage();
			pwd.Text = "Encryption Phrase";
			pwd.lblMessage.Text = "Please enter the phrase to encrypt the vault with.";
			pwd.pbEncrypt.Visible = true;
			pwd.pbMessage.Visible = false;
			// btnOK refuses shorter text; a picture-based phrase is 64 hex characters, so it
			// always passes.
			pwd.MinLength = 6;
			pwd.PictureBased = cbPictureBased.Checked;
			if (pwd.ShowDialog(this) == DialogResult.OK)
			{
				_vault.EncryptionPhrase = pwd.txtMessage.Text;
				// The PC identity is CPUInfo followed by DiskSerial, or an empty string when the
				// vault is not restricted.
				_vault.ComputerID = pwd.cbOrigPC.Checked ? SysParams.CPUInfo() + SysParams.DiskSerial() : "";
				_vault.PictureBased = cbPictureBased.Checked;
				// An empty box is stored as "" rather than the RTF of an empty box, which lets
				// ShowVault skip assigning Rtf.
				_vault.Message = rtbMessage.Text == "" ? "" : rtbMessage.Rtf;
				// An unchecked picker is stored as GlobalFuncs.NullDate, which ShowVault maps back
				// to unchecked.
				_vault.Expires = dtpExpires.Checked ? dtpExpires.Value.Date : GlobalFuncs.NullDate;
				_vault.SaveVaultFile();
			}
			// The dialog's controls are read above, before Dispose.
			pwd.Dispose();
		}

		/// <summary>
		/// Asks which files to extract and where through frmExtract, then extracts them from the vault
		/// </summary>
		internal void ExtractFiles()
		{
			frmExtract extract = new frmExtract();
			foreach (VaultFile single in _vault.Files)
			{
				// Each file type and folder appears once in the dialog's choices.
				if (!extract.cmbFileTypes.Items.Contains(single.FileType)) { extract.cmbFileTypes.Items.Add(single.FileType); }
				if (!extract.cmbFolder.Items.Contains(single.FilePath)) { extract.cmbFolder.Items.Add(single.FilePath); }
			}
			if (extract.ShowDialog(this) == DialogResult.OK)
			{
				string destination = extract.linkLabelDestination.Text;
				if (extract.cbCreateFolder.Checked)
				{
					// The folder is named after the vault file: C:\Out and Report.ssd give
					// C:\Out\Report.
					destination = Path.Combine(destination, Path.GetFileNameWithoutExtension(_vault.FileName));
				}

				List<VaultFile> chosen = new List<VaultFile>();
				if (extract.rbSelectedOnly.Checked)
				{
					foreach (ListViewItem item in lvFiles.SelectedItems)
					{
						chosen.Add(_vault.FindFile(item));
					}
				}
				else
				{
					// Exactly one condition applies, set by the checked radio button: all files,
					// files of the chosen type, or files in the chosen folder.
					chosen = _vault.Files.FindAll(single => extract.rbAllFiles.Checked
						|| (extract.rbTypeOnly.Checked && single.FileType == extract.cmbFileTypes.Text)
						|| (extract.rbFolderOnly.Checked && single.FilePath == extract.cmbFolder.Text));
				}

				Dictionary<VaultFile, string> targets = new Dictionary<VaultFile, string>();
				// Path.Combine discards every part before a rooted one, so leading slashes are
				// trimmed: C:\Out, \Docs and a.txt give C:\Out\Docs\a.txt.
				foreach (VaultFile single in chosen)
				{
					// With subfolders each file goes under its stored path, made relative, inside the destination
					string target = extract.cbSubfolders.Checked ? Path.Combine(destination, single.FilePath.TrimStart('\\', '/'), single.FileName) : Path.Combine(destination, single.FileName);
					// An existing file is replaced only under "Always Overwrite", or under "Ask
					// Before Overwrite" when the user answers Yes; any other setting keeps it.
					if (File.Exists(target) && extract.cmbExistingFiles.Text != "Always Overwrite"
						&& (extract.cmbExistingFiles.Text != "Ask Before Overwrite" || MessageBox.Show("The file " + target + " already exists. Do you want to overwrite it?", "Signed, Sealed & Delivered", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes))
					{
						continue;       // Keep the existing file
					}
					targets.Add(single, target);
				}
				// Only files that passed the overwrite check are passed to the vault.
				_vault.ExtractFiles(targets);

				if (extract.cbOpenFolder.Checked)
				{
					Process.Start("explorer.exe", destination);
				}
			}
			extract.Dispose();
		}

		/// <summary>
		/// Every vault gets the program's settings and the progress handler
		/// </summary>
		private Vault CreateVault(string fileName)
		{
			Vault vault = new Vault(fileName);
			vault.VaultSettings = _settings;
			vault.FileProgress_Update += new Vault.FileProgressDelegate(this.Vault_FileProgress_Update);
			return vault;
		}

		private void ShowVault()
		{
			ShowFiles();
			this.Text = "Signed, Sealed & Delivered - " + Path.GetFileName(_vault.FileName);
			rtbMessage.Clear();
			if (_vault.Message != "") { rtbMessage.Rtf = _vault.Message; }
			dtpExpires.Checked = _vault.Expires != GlobalFuncs.NullDate;
			if (dtpExpires.Checked) { dtpExpires.Value = _vault.Expires; }
			cbPictureBased.Checked = _vault.PictureBased;
			// A writable vault can be edited and saved; any other vault can only be extracted.
			btnAdd.Enabled = btnRemove.Enabled = btnSave.Enabled = _vault.CanWrite;
			btnExtract.Enabled = !_vault.CanWrite;
		}

		private void ShowFiles()
		{
			// Items and icons are cleared together, so each new item's image index, Images.Count -
			// 1, points at the icon just added.
			lvFiles.Items.Clear();
			imageListFiles.Images.Clear();
			foreach (VaultFile single in _vault.Files)
			{
				imageListFiles.Images.Add(FileProperties.GetIcon(single.FileName, true));
				lvFiles.Items.Add(new ListViewItem(new string[] { single.FileName, single.FileType, single.FilePath, single.FileSize.ToString() }, imageListFiles.Images.Count - 1));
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
			this.components = new System.ComponentModel.Container();
			this.glassLabelBanner = new garrino.GlassLabel();
			this.gradientLabelMessage = new garrino.GradientLabel();
			this.lvFiles = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chType = new System.Windows.Forms.ColumnHeader();
			this.chPath = new System.Windows.Forms.ColumnHeader();
			this.chSize = new System.Windows.Forms.ColumnHeader();
			this.imageListFiles = new System.Windows.Forms.ImageList(this.components);
			this.rtbMessage = new System.Windows.Forms.RichTextBox();
			this.lblExpires = new System.Windows.Forms.Label();
			this.dtpExpires = new System.Windows.Forms.DateTimePicker();
			this.cbPictureBased = new System.Windows.Forms.CheckBox();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.saveFileDialogVault = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialogVault = new System.Windows.Forms.OpenFileDialog();
			this.openFileDialogFiles = new System.Windows.Forms.OpenFileDialog();
			this.btnNew = new DevExpress.XtraEditors.SimpleButton();
			this.btnOpen = new DevExpress.XtraEditors.SimpleButton();
			this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
			this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
			this.btnSave = new DevExpress.XtraEditors.SimpleButton();
			this.btnExtract = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// glassLabelBanner
			// 
			this.glassLabelBanner.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.glassLabelBanner.ForeColor = System.Drawing.Color.White;
			this.glassLabelBanner.GradientColorFrom = System.Drawing.Color.LightSteelBlue;
			this.glassLabelBanner.GradientColorMid = System.Drawing.Color.SteelBlue;
			this.glassLabelBanner.GradientColorTo = System.Drawing.Color.MidnightBlue;
			this.glassLabelBanner.GradientGloss = garrino.GlassLabel.GradientEffect.Gloss;
			this.glassLabelBanner.GradientHover = true;
			this.glassLabelBanner.GradientHoverColorFrom = System.Drawing.Color.LightSkyBlue;
			this.glassLabelBanner.GradientHoverColorMid = System.Drawing.Color.DodgerBlue;
			this.glassLabelBanner.GradientHoverColorTo = System.Drawing.Color.Navy;
			this.glassLabelBanner.Location = new System.Drawing.Point(0, 0);
			this.glassLabelBanner.Name = "glassLabelBanner";
			this.glassLabelBanner.Size = new System.Drawing.Size(560, 44);
			this.glassLabelBanner.TabIndex = 0;
			this.glassLabelBanner.Text = "Signed, Sealed & Delivered";
			this.glassLabelBanner.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.glassLabelBanner.UseMnemonic = false;
			// 
			// btnNew
			// 
			this.btnNew.Location = new System.Drawing.Point(12, 52);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(80, 28);
			this.btnNew.TabIndex = 1;
			this.btnNew.Text = "New";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnOpen
			// 
			this.btnOpen.Location = new System.Drawing.Point(103, 52);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(80, 28);
			this.btnOpen.TabIndex = 2;
			this.btnOpen.Text = "Open";
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Enabled = false;
			this.btnAdd.Location = new System.Drawing.Point(194, 52);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(80, 28);
			this.btnAdd.TabIndex = 3;
			this.btnAdd.Text = "Add files";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Enabled = false;
			this.btnRemove.Location = new System.Drawing.Point(285, 52);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(80, 28);
			this.btnRemove.TabIndex = 4;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.Image = global::SignedSealedAndDelivered.Properties.Resources.light_green;
			this.btnSave.Location = new System.Drawing.Point(376, 52);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(80, 28);
			this.btnSave.TabIndex = 5;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnExtract
			// 
			this.btnExtract.Enabled = false;
			this.btnExtract.Location = new System.Drawing.Point(467, 52);
			this.btnExtract.Name = "btnExtract";
			this.btnExtract.Size = new System.Drawing.Size(80, 28);
			this.btnExtract.TabIndex = 6;
			this.btnExtract.Text = "Extract";
			this.btnExtract.Click += new System.EventHandler(this.btnExtract_Click);
			// 
			// lvFiles
			// 
			this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chType,
            this.chPath,
            this.chSize});
			this.lvFiles.FullRowSelect = true;
			this.lvFiles.Location = new System.Drawing.Point(12, 88);
			this.lvFiles.Name = "lvFiles";
			this.lvFiles.Size = new System.Drawing.Size(536, 160);
			this.lvFiles.SmallImageList = this.imageListFiles;
			this.lvFiles.TabIndex = 7;
			this.lvFiles.UseCompatibleStateImageBehavior = false;
			this.lvFiles.View = System.Windows.Forms.View.Details;
			// 
			// chName
			// 
			this.chName.Text = "Name";
			this.chName.Width = 150;
			// 
			// chType
			// 
			this.chType.Text = "Type";
			this.chType.Width = 100;
			// 
			// chPath
			// 
			this.chPath.Text = "Path";
			this.chPath.Width = 200;
			// 
			// chSize
			// 
			this.chSize.Text = "Size";
			this.chSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.chSize.Width = 80;
			// 
			// imageListFiles
			// 
			this.imageListFiles.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListFiles.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListFiles.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// gradientLabelMessage
			// 
			this.gradientLabelMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.gradientLabelMessage.GradientColorFrom = System.Drawing.Color.AliceBlue;
			this.gradientLabelMessage.GradientColorTo = System.Drawing.Color.LightSteelBlue;
			this.gradientLabelMessage.GradientHeight = 18;
			this.gradientLabelMessage.Location = new System.Drawing.Point(12, 256);
			this.gradientLabelMessage.Name = "gradientLabelMessage";
			this.gradientLabelMessage.Size = new System.Drawing.Size(536, 20);
			this.gradientLabelMessage.TabIndex = 8;
			this.gradientLabelMessage.Text = "Message";
			this.gradientLabelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// rtbMessage
			// 
			this.rtbMessage.Location = new System.Drawing.Point(12, 280);
			this.rtbMessage.Name = "rtbMessage";
			this.rtbMessage.Size = new System.Drawing.Size(536, 90);
			this.rtbMessage.TabIndex = 9;
			this.rtbMessage.Text = "";
			// 
			// lblExpires
			// 
			this.lblExpires.AutoSize = true;
			this.lblExpires.Location = new System.Drawing.Point(12, 382);
			this.lblExpires.Name = "lblExpires";
			this.lblExpires.Size = new System.Drawing.Size(44, 13);
			this.lblExpires.TabIndex = 10;
			this.lblExpires.Text = "Expires:";
			// 
			// dtpExpires
			// 
			this.dtpExpires.Checked = false;
			this.dtpExpires.Location = new System.Drawing.Point(62, 378);
			this.dtpExpires.Name = "dtpExpires";
			this.dtpExpires.ShowCheckBox = true;
			this.dtpExpires.Size = new System.Drawing.Size(200, 20);
			this.dtpExpires.TabIndex = 11;
			// 
			// cbPictureBased
			// 
			this.cbPictureBased.AutoSize = true;
			this.cbPictureBased.Location = new System.Drawing.Point(280, 380);
			this.cbPictureBased.Name = "cbPictureBased";
			this.cbPictureBased.Size = new System.Drawing.Size(93, 17);
			this.cbPictureBased.TabIndex = 12;
			this.cbPictureBased.Text = "Picture based";
			this.cbPictureBased.UseVisualStyleBackColor = true;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(12, 408);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(536, 20);
			this.progressBar1.TabIndex = 13;
			// 
			// saveFileDialogVault
			// 
			this.saveFileDialogVault.DefaultExt = "ssd";
			this.saveFileDialogVault.Filter = "Vaults|*.ssd|All files|*.*";
			this.saveFileDialogVault.Title = "New vault";
			// 
			// openFileDialogVault
			// 
			this.openFileDialogVault.Filter = "Vaults|*.ssd|All files|*.*";
			this.openFileDialogVault.Title = "Open a vault";
			// 
			// openFileDialogFiles
			// 
			this.openFileDialogFiles.Filter = "All files|*.*";
			this.openFileDialogFiles.Multiselect = true;
			this.openFileDialogFiles.Title = "Add files to the vault";
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(560, 440);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.cbPictureBased);
			this.Controls.Add(this.dtpExpires);
			this.Controls.Add(this.lblExpires);
			this.Controls.Add(this.rtbMessage);
			this.Controls.Add(this.gradientLabelMessage);
			this.Controls.Add(this.lvFiles);
			this.Controls.Add(this.btnExtract);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnOpen);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.glassLabelBanner);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Signed, Sealed & Delivered";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
