/*
 * A login dialog that collects a username and password. Both text editors are bound to the
 * Username and Password properties, which store values through the base form's SetProperty.
 * Conferma closes with OK only when both values are non-blank. Annulla, or Escape through
 * CancelButton, closes with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;


namespace TormeRa.Forms.Input
{
	public class AuthDialog : ObservableForm
	{
		private string _username;
		private string _password;

		private IContainer components;
		private LayoutControl layoutControl1;
		private TextEdit txtUsername;
		private TextEdit txtPassword;
		private LayoutControlGroup layoutControlGroup1;
		private LayoutControlItem layoutControlItem1;
		private LayoutControlItem layoutControlItem2;
		private SimpleButton bbAnnulla;
		private SimpleButton bbConferma;
		private LayoutControlItem layoutControlItem3;
		private LayoutControlItem layoutControlItem4;

		public string Username
		{
			get => _username;
			set => SetProperty(ref _username, value, nameof(Username));
		}

		public string Password
		{
			get => _password;
			set => SetProperty(ref _password, value, nameof(Password));
		}

		public AuthDialog()
		{
			InitializeComponent();
			
			// OnPropertyChanged pushes each keystroke into the property, so Conferma sees the
			// current text even before the editor loses focus.
			txtUsername.DataBindings.Add(nameof(txtUsername.EditValue), this, nameof(Username), true, DataSourceUpdateMode.OnPropertyChanged);
			txtPassword.DataBindings.Add(nameof(txtPassword.EditValue), this, nameof(Password), true, DataSourceUpdateMode.OnPropertyChanged);
		}

		private void bbConferma_Click(object sender, EventArgs e)
		{
			// Blank or whitespace-only input keeps the dialog open with no message; a username of
			// "  " returns here.
			if (string.IsNullOrWhiteSpace(Username) || string.IsNullOrWhiteSpace(Password))
			{
				return;
			}
			// When the form is shown modally, setting DialogResult already closes it; Close also
			// ends a non-modal display.
			DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			layoutControl1 = new LayoutControl();
			bbAnnulla = new SimpleButton();
			bbConferma = new SimpleButton();
			txtUsername = new TextEdit();
			txtPassword = new TextEdit();
			layoutControlGroup1 = new LayoutControlGroup();
			layoutControlItem1 = new LayoutControlItem();
			layoutControlItem2 = new LayoutControlItem();
			layoutControlItem3 = new LayoutControlItem();
			layoutControlItem4 = new LayoutControlItem();
			((ISupportInitialize)layoutControl1).BeginInit();
			layoutControl1.SuspendLayout();
			((ISupportInitialize)txtUsername.Properties).BeginInit();
			((ISupportInitialize)txtPassword.Properties).BeginInit();
			((ISupportInitialize)layoutControlGroup1).BeginInit();
			((ISupportInitialize)layoutControlItem1).BeginInit();
			((ISupportInitialize)layoutControlItem2).BeginInit();
			((ISupportInitialize)layoutControlItem3).BeginInit();
			((ISupportInitialize)layoutControlItem4).BeginInit();
			SuspendLayout();
			// 
			// layoutControl1
			// 
			layoutControl1.Controls.Add(bbAnnulla);
			layoutControl1.Controls.Add(bbConferma);
			layoutControl1.Controls.Add(txtUsername);
			layoutControl1.Controls.Add(txtPassword);
			layoutControl1.Dock = DockStyle.Fill;
			layoutControl1.Location = new Point(0, 0);
			layoutControl1.Name = "layoutControl1";
			layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(500, 243, 487, 350);
			layoutControl1.OptionsPrint.AppearanceGroupCaption.BackColor = Color.LightGray;
			layoutControl1.OptionsPrint.AppearanceGroupCaption.Font = new Font("Tahoma", 10.25F);
			layoutControl1.OptionsPrint.AppearanceGroupCaption.Options.UseBackColor = true;
			layoutControl1.OptionsPrint.AppearanceGroupCaption.Options.UseFont = true;
			layoutControl1.OptionsPrint.AppearanceGroupCaption.Options.UseTextOptions = true;
			layoutControl1.OptionsPrint.AppearanceGroupCaption.TextOptions.HAlignment = HorzAlignment.Center;
			layoutControl1.OptionsPrint.AppearanceGroupCaption.TextOptions.VAlignment = VertAlignment.Center;
			layoutControl1.OptionsPrint.AppearanceItemCaption.Options.UseTextOptions = true;
			layoutControl1.OptionsPrint.AppearanceItemCaption.TextOptions.HAlignment = HorzAlignment.Near;
			layoutControl1.OptionsPrint.AppearanceItemCaption.TextOptions.VAlignment = VertAlignment.Center;
			layoutControl1.Root = layoutControlGroup1;
			layoutControl1.Size = new Size(356, 94);
			layoutControl1.TabIndex = 0;
			layoutControl1.Text = "layoutControl1";
			// 
			// bbAnnulla
			// 
			bbAnnulla.DialogResult = DialogResult.Cancel;
			bbAnnulla.Image = Icons16.cancel;
			bbAnnulla.Location = new Point(12, 60);
			bbAnnulla.Name = "bbAnnulla";
			bbAnnulla.Size = new Size(164, 22);
			bbAnnulla.StyleController = layoutControl1;
			bbAnnulla.TabIndex = 7;
			bbAnnulla.Text = "Annulla";
			// 
			// bbConferma
			// 
			bbConferma.Image = Icons16.Ok;
			bbConferma.Location = new Point(180, 60);
			bbConferma.Name = "bbConferma";
			bbConferma.Size = new Size(164, 22);
			bbConferma.StyleController = layoutControl1;
			bbConferma.TabIndex = 6;
			bbConferma.Text = "Conferma";
			bbConferma.Click += new EventHandler(bbConferma_Click);
			// 
			// txtUsername
			// 
			txtUsername.EditValue = "";
			txtUsername.Location = new Point(63, 12);
			txtUsername.Name = "txtUsername";
			txtUsername.Size = new Size(281, 20);
			txtUsername.StyleController = layoutControl1;
			txtUsername.TabIndex = 4;
			// 
			// txtPassword
			// 
			txtPassword.EditValue = "";
			txtPassword.Location = new Point(63, 36);
			txtPassword.Name = "txtPassword";
			txtPassword.Properties.UseSystemPasswordChar = true;
			txtPassword.Size = new Size(281, 20);
			txtPassword.StyleController = layoutControl1;
			txtPassword.TabIndex = 5;
			// 
			// layoutControlGroup1
			// 
			layoutControlGroup1.EnableIndentsWithoutBorders = DefaultBoolean.True;
			layoutControlGroup1.GroupBordersVisible = false;
			layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] {
				layoutControlItem1,
				layoutControlItem2,
				layoutControlItem3,
				layoutControlItem4});
			layoutControlGroup1.Location = new Point(0, 0);
			layoutControlGroup1.Name = "Root";
			layoutControlGroup1.Size = new Size(356, 94);
			layoutControlGroup1.TextVisible = false;
			// 
			// layoutControlItem1
			// 
			layoutControlItem1.Control = txtUsername;
			layoutControlItem1.CustomizationFormText = "layoutControlItem1";
			layoutControlItem1.Location = new Point(0, 0);
			layoutControlItem1.Name = "layoutControlItem1";
			layoutControlItem1.Size = new Size(336, 24);
			layoutControlItem1.Text = "Username";
			layoutControlItem1.TextSize = new Size(48, 13);
			// 
			// layoutControlItem2
			// 
			layoutControlItem2.Control = txtPassword;
			layoutControlItem2.CustomizationFormText = "layoutControlItem2";
			layoutControlItem2.Location = new Point(0, 24);
			layoutControlItem2.Name = "layoutControlItem2";
			layoutControlItem2.Size = new Size(336, 24);
			layoutControlItem2.Text = "Password";
			layoutControlItem2.TextSize = new Size(48, 13);
			// 
			// layoutControlItem3
			// 
			layoutControlItem3.Control = bbConferma;
			layoutControlItem3.Location = new Point(168, 48);
			layoutControlItem3.Name = "layoutControlItem3";
			layoutControlItem3.Size = new Size(168, 26);
			layoutControlItem3.TextSize = new Size(0, 0);
			layoutControlItem3.TextVisible = false;
			// 
			// layoutControlItem4
			// 
			layoutControlItem4.Control = bbAnnulla;
			layoutControlItem4.Location = new Point(0, 48);
			layoutControlItem4.Name = "layoutControlItem4";
			layoutControlItem4.Size = new Size(168, 26);
			layoutControlItem4.TextSize = new Size(0, 0);
			layoutControlItem4.TextVisible = false;
			// 
			// AuthDialog
			// 
			AcceptButton = bbConferma;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = bbAnnulla;
			ClientSize = new Size(356, 94);
			Controls.Add(layoutControl1);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AuthDialog";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Autenticazione Utente";
			((ISupportInitialize)layoutControl1).EndInit();
			layoutControl1.ResumeLayout(false);
			((ISupportInitialize)txtUsername.Properties).EndInit();
			((ISupportInitialize)txtPassword.Properties).EndInit();
			((ISupportInitialize)layoutControlGroup1).EndInit();
			((ISupportInitialize)layoutControlItem1).EndInit();
			((ISupportInitialize)layoutControlItem2).EndInit();
			((ISupportInitialize)layoutControlItem3).EndInit();
			((ISupportInitialize)layoutControlItem4).EndInit();
			ResumeLayout(false);
		}
	}
}
