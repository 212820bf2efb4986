/*
 * Lets the user choose, unit by unit, which resolution kinds (ordinary, extraordinary, conduct)
 * one person represents. The constructor builds new working rows from the caller's unit rows,
 * works out from the meeting agenda which kinds occur, ticks every occurring kind when the person
 * is set as deputy, binds the grid to the working rows and then drops the columns of kinds that do
 * not occur. Only the Rappresenta check columns are editable. Conferma swaps the working rows into
 * the caller's list; Annulla closes and leaves that list alone.
 */
using TormeRa.Extensions;
using TormeRa.Forms;
using TormeRa.Model.Assemblee;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TormeRa.AssembleaOffline
{
  public class RappresentaUnitaDialog : ObservableForm
  {
    /// <summary>
    /// Used only for the heading text built in AggiornaMaschera.
    /// </summary>
    private readonly Dto.Assemblee.RigaAppello _rigaAppello;
    private readonly Model.Assemblee.Assemblea _assemblea;
    /// <summary>
    /// The caller's list; after Conferma it holds the working row objects, no longer the ones it
    /// was passed.
    /// </summary>
    private readonly List<Dto.Assemblee.RigaAppelloUnita> _righeAppello;
    private readonly List<Dto.Assemblee.RigaAppelloUnita> _righeAppelloWrk;
    /// <summary>
    /// Set once in the constructor from the agenda, then read by the deputy step and by
    /// AggiornaMaschera to choose which columns to keep.
    /// </summary>
    private bool isOrdinaria;
    private bool isStraordinaria;
    private bool isConduzione;

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraGrid.GridControl grid;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkPresente;
    private DevExpress.XtraEditors.LabelControl lblTabella;
    private DevExpress.XtraGrid.Columns.GridColumn colUnitaUnitaR;
    private DevExpress.XtraGrid.Columns.GridColumn colUnitaMillesimiR;
    private DevExpress.XtraGrid.Columns.GridColumn colUnitaRuoloR;
    private DevExpress.XtraGrid.Columns.GridColumn colUnitaRappresentaOrdinarie;
    private DevExpress.XtraGrid.Columns.GridColumn colUnitaRappresentaStraordinarie;
    private DevExpress.XtraGrid.Columns.GridColumn colUnitaRappresentaConduzione;
    private DevExpress.XtraGrid.Columns.GridColumn colUnitaTipologiaR;
    private DevExpress.XtraGrid.Columns.GridColumn colUnitaRuoloPercentualeR;
    private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbeTipoRuolo;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    private DevExpress.XtraEditors.SimpleButton bbAnnulla;
    private DevExpress.XtraEditors.SimpleButton bbConferma;

    public RappresentaUnitaDialog(bool setAsDeputy, List<Dto.Assemblee.RigaAppelloUnita> righeAppello, Dto.Assemblee.RigaAppello rigaAppello, Model.Assemblee.Assemblea assemblea)
    {
      _rigaAppello = rigaAppello;
      _righeAppello = righeAppello;

      _righeAppelloWrk = new List<Dto.Assemblee.RigaAppelloUnita>();
      // Works on copies, so edits in the grid touch the caller's list only after Conferma; Annulla
      // leaves it as it was.
      _righeAppello.ForEach(r =>
      {
        // Each Rappresenta flag starts from the matching Delibere flag of the source row, not from
        // the source row's own Rappresenta flag. Unita is assigned by reference, so both rows
        // point at the same unit.
        _righeAppelloWrk.Add(new Dto.Assemblee.RigaAppelloUnita(r.RigaAppello)
        {
          Unita = r.Unita,
          DelibereConduzione = r.DelibereConduzione,
          DelibereOrdinarie = r.DelibereOrdinarie,
          DelibereStraordinarie = r.DelibereStraordinarie,
          RappresentaStraordinarie = r.DelibereStraordinarie,
          RappresentaOrdinarie = r.DelibereOrdinarie,
          RappresentaConduzione = r.DelibereConduzione,
          Millesimi = r.Millesimi,
          Ruolo = r.Ruolo,
          TipoRuolo = r.TipoRuolo
        });
      });

      _assemblea = assemblea;

      InitializeComponent();

      // The role column shows Model.Gestioni.RuoloIntestatario values with icons from this image
      // list.
      icbeTipoRuolo.SmallImages = ImageLists16.RuoloIntestatario;

      icbeTipoRuolo.AddEnumExtension(typeof(Model.Gestioni.RuoloIntestatario), true, false);

      // A resolution kind counts only if at least one agenda row has that type; with an empty
      // agenda all three stay false.
      isOrdinaria = _assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Ordinaria);
      isStraordinaria = _assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Straordinaria);
      isConduzione = _assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Conduzione);

      // As deputy the person is ticked for every kind on the agenda, overriding the copied flags;
      // kinds absent from the agenda keep their copied value.
      if (setAsDeputy)
      {
        _righeAppelloWrk.ForEach(r =>
        {
          if (isOrdinaria)
            r.RappresentaOrdinarie = true;

          if (isStraordinaria)
            r.RappresentaStraordinarie = true;

          if (isConduzione)
            r.RappresentaConduzione = true;
        });
      }

      // Binding must follow the flag changes above, since the rows are already edited when the
      // grid first reads them.
      grid.DataSource = _righeAppelloWrk;

      // Must run after InitializeComponent, because it reads the label, the view and the column
      // fields that method creates.
      AggiornaMaschera();
    }

    void AggiornaMaschera()
    {
      // Throws NullReferenceException if the roll-call row has no Soggetto.
      lblTabella.Text = "Imposta " + _rigaAppello.Soggetto.Descrizione + " come rappresentante unità ";

      // Columns for kinds absent from the agenda are removed, so their hidden flags cannot be
      // edited here.
      if (!isOrdinaria)
        gridView1.Columns.Remove(colUnitaRappresentaOrdinarie);

      if (!isStraordinaria)
        gridView1.Columns.Remove(colUnitaRappresentaStraordinarie);

      if (!isConduzione)
        gridView1.Columns.Remove(colUnitaRappresentaConduzione);
    }

    /// <summary>
    /// Wired to the grid's FocusedViewChanged in InitializeComponent; a view with no parent (the
    /// main view) is left as it is.
    /// </summary>
    private void grid_FocusedViewChanged(object sender, DevExpress.XtraGrid.ViewFocusEventArgs e)
    {
      if (e.View != null)
      {
        if (e.View.ParentView != null)
        {
          // When a detail view takes focus, the parent view moves its focus to the row that owns
          // that detail.
          if (e.View.ParentView is DevExpress.XtraGrid.Views.Base.ColumnView gridView2)
          {
            gridView2.FocusedRowHandle = e.View.SourceRowHandle;
          }
        }
      }
    }

    private void bbConferma_Click(object sender, EventArgs e)
    {
      // Setting DialogResult before Close is what lets a caller that used ShowDialog see OK.
      DialogResult = DialogResult.OK;
      // Clearing and refilling keeps the caller's list instance, so anyone holding it sees the
      // working rows after OK.
      _righeAppello.Clear();

      _righeAppelloWrk.ForEach(r =>
      {
        // The caller's list gets the working objects themselves, not copies, so every flag edited
        // in the grid arrives with them.
        _righeAppello.Add(r);
      });

      Close();
    }

    private void bbAnnulla_Click(object sender, EventArgs e)
    {
      // bbAnnulla also has DialogResult Cancel set in the designer; the handler sets it again and
      // closes explicitly.
      DialogResult = DialogResult.Cancel;
      Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Grid columns bind by FieldName, including the nested paths Unita.CodiceEsteso and
    /// Unita.Descrizione. All columns have AllowEdit false except the three Rappresenta ones, which
    /// use the chkPresente check editor. VisibleIndex sets the order on screen: code, description,
    /// % R, role, millesimi, then ORD, STR and CON.
    /// </summary>
    private void InitializeComponent()
    {
      icbeTipoRuolo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
      chkPresente = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      grid = new DevExpress.XtraGrid.GridControl();
      gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
      colUnitaUnitaR = new DevExpress.XtraGrid.Columns.GridColumn();
      colUnitaMillesimiR = new DevExpress.XtraGrid.Columns.GridColumn();
      colUnitaRuoloR = new DevExpress.XtraGrid.Columns.GridColumn();
      colUnitaRappresentaOrdinarie = new DevExpress.XtraGrid.Columns.GridColumn();
      colUnitaRappresentaStraordinarie = new DevExpress.XtraGrid.Columns.GridColumn();
      colUnitaRappresentaConduzione = new DevExpress.XtraGrid.Columns.GridColumn();
      colUnitaTipologiaR = new DevExpress.XtraGrid.Columns.GridColumn();
      colUnitaRuoloPercentualeR = new DevExpress.XtraGrid.Columns.GridColumn();
      lblTabella = new DevExpress.XtraEditors.LabelControl();
      bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
      bbConferma = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)icbeTipoRuolo).BeginInit();
      ((System.ComponentModel.ISupportInitialize)chkPresente).BeginInit();
      ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
      ((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
      SuspendLayout();
      // 
      // icbeTipoRuolo
      // 
      icbeTipoRuolo.AutoHeight = false;
      icbeTipoRuolo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      icbeTipoRuolo.Name = "icbeTipoRuolo";
      // 
      // chkPresente
      // 
      chkPresente.AutoHeight = false;
      chkPresente.Caption = "Check";
      chkPresente.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
      chkPresente.ImageOptions.ImageChecked = Icons16.Ok;
      chkPresente.ImageOptions.ImageUnchecked = Icons16.Empty;
      chkPresente.Name = "chkPresente";
      // 
      // grid
      // 
      grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      grid.Location = new System.Drawing.Point(12, 61);
      grid.MainView = gridView1;
      grid.Name = "grid";
      grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
        chkPresente,
        icbeTipoRuolo});
      grid.Size = new System.Drawing.Size(678, 129);
      grid.TabIndex = 0;
      grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        gridView1});
      grid.FocusedViewChanged += new DevExpress.XtraGrid.ViewFocusEventHandler(grid_FocusedViewChanged);
      // 
      // gridView1
      // 
      gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
        colUnitaUnitaR,
        colUnitaMillesimiR,
        colUnitaRuoloR,
        colUnitaRappresentaOrdinarie,
        colUnitaRappresentaStraordinarie,
        colUnitaRappresentaConduzione,
        colUnitaTipologiaR,
        colUnitaRuoloPercentualeR});
      gridView1.GridControl = grid;
      gridView1.Name = "gridView1";
      gridView1.ViewCaption = "Rappresentante unità";
      // 
      // colUnitaUnitaR
      // 
      colUnitaUnitaR.AppearanceCell.Options.UseTextOptions = true;
      colUnitaUnitaR.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      colUnitaUnitaR.AppearanceHeader.Options.UseTextOptions = true;
      colUnitaUnitaR.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      colUnitaUnitaR.Caption = "Codice";
      colUnitaUnitaR.FieldName = "Unita.CodiceEsteso";
      colUnitaUnitaR.Name = "colUnitaUnitaR";
      colUnitaUnitaR.OptionsColumn.AllowEdit = false;
      colUnitaUnitaR.OptionsColumn.FixedWidth = true;
      colUnitaUnitaR.OptionsColumn.ReadOnly = true;
      colUnitaUnitaR.Visible = true;
      colUnitaUnitaR.VisibleIndex = 0;
      colUnitaUnitaR.Width = 60;
      // 
      // colUnitaMillesimiR
      // 
      colUnitaMillesimiR.AppearanceHeader.Options.UseTextOptions = true;
      colUnitaMillesimiR.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      colUnitaMillesimiR.Caption = "Mill. Tot. Unità";
      colUnitaMillesimiR.DisplayFormat.FormatString = "{0:#,##0.0000;;-}";
      colUnitaMillesimiR.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      colUnitaMillesimiR.FieldName = "Millesimi";
      colUnitaMillesimiR.Name = "colUnitaMillesimiR";
      colUnitaMillesimiR.OptionsColumn.AllowEdit = false;
      colUnitaMillesimiR.OptionsColumn.FixedWidth = true;
      colUnitaMillesimiR.OptionsColumn.ReadOnly = true;
      colUnitaMillesimiR.Visible = true;
      colUnitaMillesimiR.VisibleIndex = 4;
      colUnitaMillesimiR.Width = 90;
      // 
      // colUnitaRuoloR
      // 
      colUnitaRuoloR.Caption = "Ruolo";
      colUnitaRuoloR.ColumnEdit = icbeTipoRuolo;
      colUnitaRuoloR.FieldName = "TipoRuolo";
      colUnitaRuoloR.Name = "colUnitaRuoloR";
      colUnitaRuoloR.OptionsColumn.AllowEdit = false;
      colUnitaRuoloR.OptionsColumn.FixedWidth = true;
      colUnitaRuoloR.OptionsColumn.ReadOnly = true;
      colUnitaRuoloR.ToolTip = "Ruolo";
      colUnitaRuoloR.Visible = true;
      colUnitaRuoloR.VisibleIndex = 3;
      colUnitaRuoloR.Width = 120;
      // 
      // colUnitaRappresentaOrdinarie
      // 
      colUnitaRappresentaOrdinarie.AppearanceHeader.Options.UseTextOptions = true;
      colUnitaRappresentaOrdinarie.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      colUnitaRappresentaOrdinarie.Caption = "ORD";
      colUnitaRappresentaOrdinarie.ColumnEdit = chkPresente;
      colUnitaRappresentaOrdinarie.FieldName = "RappresentaOrdinarie";
      colUnitaRappresentaOrdinarie.Name = "colUnitaRappresentaOrdinarie";
      colUnitaRappresentaOrdinarie.OptionsColumn.FixedWidth = true;
      colUnitaRappresentaOrdinarie.Visible = true;
      colUnitaRappresentaOrdinarie.VisibleIndex = 5;
      colUnitaRappresentaOrdinarie.Width = 50;
      // 
      // colUnitaRappresentaStraordinarie
      // 
      colUnitaRappresentaStraordinarie.AppearanceHeader.Options.UseTextOptions = true;
      colUnitaRappresentaStraordinarie.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      colUnitaRappresentaStraordinarie.Caption = "STR";
      colUnitaRappresentaStraordinarie.ColumnEdit = chkPresente;
      colUnitaRappresentaStraordinarie.FieldName = "RappresentaStraordinarie";
      colUnitaRappresentaStraordinarie.Name = "colUnitaRappresentaStraordinarie";
      colUnitaRappresentaStraordinarie.OptionsColumn.FixedWidth = true;
      colUnitaRappresentaStraordinarie.Visible = true;
      colUnitaRappresentaStraordinarie.VisibleIndex = 6;
      colUnitaRappresentaStraordinarie.Width = 50;
      // 
      // colUnitaRappresentaConduzione
      // 
      colUnitaRappresentaConduzione.AppearanceHeader.Options.UseTextOptions = true;
      colUnitaRappresentaConduzione.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      colUnitaRappresentaConduzione.Caption = "CON";
      colUnitaRappresentaConduzione.ColumnEdit = chkPresente;
      colUnitaRappresentaConduzione.FieldName = "RappresentaConduzione";
      colUnitaRappresentaConduzione.Name = "colUnitaRappresentaConduzione";
      colUnitaRappresentaConduzione.OptionsColumn.FixedWidth = true;
      colUnitaRappresentaConduzione.Visible = true;
      colUnitaRappresentaConduzione.VisibleIndex = 7;
      colUnitaRappresentaConduzione.Width = 50;
      // 
      // colUnitaTipologiaR
      // 
      colUnitaTipologiaR.Caption = "Descrizione";
      colUnitaTipologiaR.FieldName = "Unita.Descrizione";
      colUnitaTipologiaR.Name = "colUnitaTipologiaR";
      colUnitaTipologiaR.OptionsColumn.AllowEdit = false;
      colUnitaTipologiaR.OptionsColumn.ReadOnly = true;
      colUnitaTipologiaR.Visible = true;
      colUnitaTipologiaR.VisibleIndex = 1;
      colUnitaTipologiaR.Width = 357;
      // 
      // colUnitaRuoloPercentualeR
      // 
      colUnitaRuoloPercentualeR.AppearanceCell.Options.UseTextOptions = true;
      colUnitaRuoloPercentualeR.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      colUnitaRuoloPercentualeR.AppearanceHeader.Options.UseTextOptions = true;
      colUnitaRuoloPercentualeR.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      colUnitaRuoloPercentualeR.Caption = "% R";
      colUnitaRuoloPercentualeR.DisplayFormat.FormatString = "{0:0.00;;-}";
      colUnitaRuoloPercentualeR.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      colUnitaRuoloPercentualeR.FieldName = "Ruolo";
      colUnitaRuoloPercentualeR.Name = "colUnitaRuoloPercentualeR";
      colUnitaRuoloPercentualeR.OptionsColumn.AllowEdit = false;
      colUnitaRuoloPercentualeR.OptionsColumn.FixedWidth = true;
      colUnitaRuoloPercentualeR.OptionsColumn.ReadOnly = true;
      colUnitaRuoloPercentualeR.ToolTip = "% Ruolo";
      colUnitaRuoloPercentualeR.Visible = true;
      colUnitaRuoloPercentualeR.VisibleIndex = 2;
      colUnitaRuoloPercentualeR.Width = 50;
      // 
      // lblTabella
      // 
      lblTabella.Appearance.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
      lblTabella.Appearance.Options.UseFont = true;
      lblTabella.Location = new System.Drawing.Point(12, 12);
      lblTabella.Name = "lblTabella";
      lblTabella.Size = new System.Drawing.Size(135, 24);
      lblTabella.TabIndex = 8;
      lblTabella.Text = "labelControl3";
      // 
      // bbAnnulla
      // 
      bbAnnulla.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      bbAnnulla.DialogResult = DialogResult.Cancel;
      bbAnnulla.ImageOptions.Image = Icons16.cancel;
      bbAnnulla.Location = new System.Drawing.Point(534, 196);
      bbAnnulla.Name = "bbAnnulla";
      bbAnnulla.Size = new System.Drawing.Size(75, 23);
      bbAnnulla.TabIndex = 23;
      bbAnnulla.Text = "Annulla";
      bbAnnulla.Click += new EventHandler(bbAnnulla_Click);
      // 
      // bbConferma
      // 
      bbConferma.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      bbConferma.ImageOptions.Image = Icons16.Ok;
      bbConferma.Location = new System.Drawing.Point(615, 196);
      bbConferma.Name = "bbConferma";
      bbConferma.Size = new System.Drawing.Size(75, 23);
      bbConferma.TabIndex = 22;
      bbConferma.Text = "Conferma";
      bbConferma.Click += new EventHandler(bbConferma_Click);
      // 
      // RappresentaUnitaDialog
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(702, 231);
      Controls.Add(bbAnnulla);
      Controls.Add(bbConferma);
      Controls.Add(lblTabella);
      Controls.Add(grid);
      Name = "RappresentaUnitaDialog";
      Text = "Rappresenta unità";
      ((System.ComponentModel.ISupportInitialize)icbeTipoRuolo).EndInit();
      ((System.ComponentModel.ISupportInitialize)chkPresente).EndInit();
      ((System.ComponentModel.ISupportInitialize)grid).EndInit();
      ((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
