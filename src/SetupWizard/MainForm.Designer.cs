namespace Velneto.LorsaTix.SetupWizard
{
	partial class MainForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._panelMain = new Velneto.LorsaTix.SetupWizard.WizardPanel();
			this._panelSections = new Velneto.LorsaTix.SetupWizard.WizardPanel();
			this._listPanelSections = new Velneto.LorsaTix.SetupWizard.WizardListPanel();
			this._labelHeading = new Velneto.LorsaTix.SetupWizard.WizardLabel();
			this._labelInstructions = new Velneto.LorsaTix.SetupWizard.WizardLabel();
			this._textBoxEula = new System.Windows.Forms.TextBox();
			this._listPanelChoices = new Velneto.LorsaTix.SetupWizard.WizardListPanel();
			this._pictureBoxTestScan = new System.Windows.Forms.PictureBox();
			this._panelDivider = new Velneto.LorsaTix.SetupWizard.WizardPanel();
			this._buttonBack = new Velneto.LorsaTix.SetupWizard.WizardButton();
			this._buttonNext = new Velneto.LorsaTix.SetupWizard.WizardButton();
			this._buttonCancel = new Velneto.LorsaTix.SetupWizard.WizardButton();
			this._backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this._panelMain.SuspendLayout();
			this._panelSections.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxTestScan)).BeginInit();
			this.SuspendLayout();
			// 
			// _panelMain: hidden until the Initial section has read the setup file, so that every
			// control takes the wizard's colours and fonts when it is created
			// 
			this._panelMain.Controls.Add(this._labelHeading);
			this._panelMain.Controls.Add(this._labelInstructions);
			this._panelMain.Controls.Add(this._pictureBoxTestScan);
			this._panelMain.Controls.Add(this._textBoxEula);
			this._panelMain.Controls.Add(this._listPanelChoices);
			this._panelMain.Controls.Add(this._panelDivider);
			this._panelMain.Controls.Add(this._buttonBack);
			this._panelMain.Controls.Add(this._buttonNext);
			this._panelMain.Controls.Add(this._buttonCancel);
			this._panelMain.Controls.Add(this._panelSections);
			this._panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelMain.Name = "_panelMain";
			this._panelMain.Visible = false;
			// 
			// _panelSections
			// 
			this._panelSections.ControlItem = Velneto.LorsaTix.SetupWizard.WizardData.ControlItem.Sections;
			this._panelSections.Controls.Add(this._listPanelSections);
			this._panelSections.Dock = System.Windows.Forms.DockStyle.Left;
			this._panelSections.Name = "_panelSections";
			this._panelSections.Size = new System.Drawing.Size(200, 500);
			// 
			// _listPanelSections
			// 
			this._listPanelSections.AutoScroll = true;
			this._listPanelSections.ColumnCount = 1;
			this._listPanelSections.Location = new System.Drawing.Point(12, 56);
			this._listPanelSections.Name = "_listPanelSections";
			this._listPanelSections.Size = new System.Drawing.Size(168, 420);
			// 
			// _labelHeading
			// 
			this._labelHeading.ControlItem = Velneto.LorsaTix.SetupWizard.WizardData.ControlItem.Prompt;
			this._labelHeading.Location = new System.Drawing.Point(220, 20);
			this._labelHeading.Name = "_labelHeading";
			this._labelHeading.Size = new System.Drawing.Size(520, 28);
			// 
			// _labelInstructions
			// 
			this._labelInstructions.ControlItem = Velneto.LorsaTix.SetupWizard.WizardData.ControlItem.Instructions;
			this._labelInstructions.Location = new System.Drawing.Point(220, 56);
			this._labelInstructions.Name = "_labelInstructions";
			this._labelInstructions.Size = new System.Drawing.Size(520, 56);
			// 
			// _textBoxEula
			// 
			this._textBoxEula.Location = new System.Drawing.Point(220, 120);
			this._textBoxEula.Multiline = true;
			this._textBoxEula.Name = "_textBoxEula";
			this._textBoxEula.ReadOnly = true;
			this._textBoxEula.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._textBoxEula.Size = new System.Drawing.Size(520, 200);
			this._textBoxEula.Visible = false;
			// 
			// _listPanelChoices
			// 
			this._listPanelChoices.AutoScroll = true;
			this._listPanelChoices.ColumnCount = 1;
			this._listPanelChoices.Location = new System.Drawing.Point(220, 120);
			this._listPanelChoices.Name = "_listPanelChoices";
			this._listPanelChoices.Size = new System.Drawing.Size(500, 320);
			// 
			// _pictureBoxTestScan
			// 
			this._pictureBoxTestScan.Location = new System.Drawing.Point(220, 120);
			this._pictureBoxTestScan.Name = "_pictureBoxTestScan";
			this._pictureBoxTestScan.Size = new System.Drawing.Size(520, 320);
			this._pictureBoxTestScan.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this._pictureBoxTestScan.Visible = false;
			// 
			// _panelDivider
			// 
			this._panelDivider.ControlItem = Velneto.LorsaTix.SetupWizard.WizardData.ControlItem.Divider;
			this._panelDivider.Location = new System.Drawing.Point(200, 448);
			this._panelDivider.Name = "_panelDivider";
			this._panelDivider.Size = new System.Drawing.Size(560, 1);
			// 
			// _buttonBack
			// 
			this._buttonBack.Location = new System.Drawing.Point(424, 460);
			this._buttonBack.Name = "_buttonBack";
			this._buttonBack.Click += new System.EventHandler(this._buttonBack_Click);
			// 
			// _buttonNext
			// 
			this._buttonNext.Location = new System.Drawing.Point(532, 460);
			this._buttonNext.Name = "_buttonNext";
			this._buttonNext.Click += new System.EventHandler(this._buttonNext_Click);
			// 
			// _buttonCancel
			// 
			this._buttonCancel.Location = new System.Drawing.Point(640, 460);
			this._buttonCancel.Name = "_buttonCancel";
			this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
			// 
			// _backgroundWorker
			// 
			this._backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this._backgroundWorker_DoWork);
			this._backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._backgroundWorker_RunWorkerCompleted);
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(760, 500);
			this.Controls.Add(this._panelMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this._panelMain.ResumeLayout(false);
			this._panelSections.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxTestScan)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private Velneto.LorsaTix.SetupWizard.WizardPanel _panelMain;
		private Velneto.LorsaTix.SetupWizard.WizardPanel _panelSections;
		private Velneto.LorsaTix.SetupWizard.WizardListPanel _listPanelSections;
		private Velneto.LorsaTix.SetupWizard.WizardLabel _labelHeading;
		private Velneto.LorsaTix.SetupWizard.WizardLabel _labelInstructions;
		private System.Windows.Forms.TextBox _textBoxEula;
		private Velneto.LorsaTix.SetupWizard.WizardListPanel _listPanelChoices;
		private System.Windows.Forms.PictureBox _pictureBoxTestScan;
		private Velneto.LorsaTix.SetupWizard.WizardPanel _panelDivider;
		private Velneto.LorsaTix.SetupWizard.WizardButton _buttonBack;
		private Velneto.LorsaTix.SetupWizard.WizardButton _buttonNext;
		private Velneto.LorsaTix.SetupWizard.WizardButton _buttonCancel;
		private System.ComponentModel.BackgroundWorker _backgroundWorker;
	}
}
