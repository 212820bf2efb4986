using System;
using TormeRa.Core.Logging;

namespace TormeRa.Forms
{
  partial class BaseListForm
  {
    private System.ComponentModel.IContainer components;

    protected DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
    protected DevExpress.XtraBars.BarButtonItem bbLoadElenco;
    protected DevExpress.XtraBars.BarButtonItem bbExit;
    protected DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgForm;
    protected DevExpress.XtraBars.Ribbon.RibbonPage rpToolbar;

    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
      }
      catch (Exception ex)
      {
        Log.ErrorException(nameof(Dispose), ex);
      }
    }

    private void InitializeComponent()
    {
      this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
      this.bbLoadElenco = new DevExpress.XtraBars.BarButtonItem();
      this.bbExit = new DevExpress.XtraBars.BarButtonItem();
      this.rpToolbar = new DevExpress.XtraBars.Ribbon.RibbonPage();
      this.rpgForm = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
      this.SuspendLayout();
      // ribbon
      this.ribbon.ApplicationButtonText = null;
      this.ribbon.ExpandCollapseItem.Id = 0;
      this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
      this.ribbon.ExpandCollapseItem,
      this.bbLoadElenco,
      this.bbExit});
      this.ribbon.Location = new System.Drawing.Point(0, 0);
      this.ribbon.MaxItemId = 20;
      this.ribbon.Name = "ribbon";
      this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
      this.rpToolbar});
      this.ribbon.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.ShowOnMultiplePages;
      this.ribbon.Size = new System.Drawing.Size(772, 96);
      this.ribbon.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
      // bbLoadElenco
      this.bbLoadElenco.Caption = "Ricarica";
      this.bbLoadElenco.Glyph = global::TormeRa.Icons48.reload_rotate;
      this.bbLoadElenco.Id = 0;
      this.bbLoadElenco.Name = "bbLoadElenco";
      this.bbLoadElenco.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
      // bbExit
      this.bbExit.Caption = "Chiudi";
      this.bbExit.Glyph = global::TormeRa.Icons48.close;
      this.bbExit.Id = 1;
      this.bbExit.Name = "bbExit";
      this.bbExit.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
      // rpToolbar
      this.rpToolbar.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
      this.rpgForm});
      this.rpToolbar.Name = "rpToolbar";
      this.rpToolbar.Text = "Toolbar";
      // rpgForm
      this.rpgForm.ItemLinks.Add(this.bbExit);
      this.rpgForm.ItemLinks.Add(this.bbLoadElenco);
      this.rpgForm.Name = "rpgForm";
      this.rpgForm.Text = "Elenco";
      // BaseListForm
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(772, 693);
      this.Controls.Add(this.ribbon);
      this.Name = "BaseListForm";
      this.Text = "BaseListForm";
      ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
