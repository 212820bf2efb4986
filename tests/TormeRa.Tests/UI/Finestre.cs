using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TormeRa.Tests.UI
{
    /// <summary>
    /// Works the modal windows an action opens, on the test thread, through a WinForms timer: the steps
    /// are given in turn the topmost modal window that no earlier step is still busy with (the dialog,
    /// then the message box its button raised, then the dialog again). Every window met is listed as
    /// "Type: text" (a message box by its message). A window left over when the steps run out is
    /// cancelled and listed as "non previsto".
    /// </summary>
    static class Finestre
    {
        public static List<string> Esegui(Action azione, params Action<Form>[] passi)
        {
            var visti = new List<string>();
            var inCorso = new HashSet<Form>();
            int i = 0;
            Exception errore = null;
            var limite = DateTime.Now.AddSeconds(60);
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible && x.DialogResult == DialogResult.None);
                    if (f == null || inCorso.Contains(f)) return;
                    if (i >= passi.Length || DateTime.Now > limite)
                    {
                        visti.Add("non previsto " + Descrivi(f));
                        f.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    visti.Add(Descrivi(f));
                    inCorso.Add(f);
                    var passo = passi[i++];
                    // Posted, not run in the tick: Mono fires no tick while one is running, so a
                    // message box the step opens could not be answered.
                    f.BeginInvoke(new Action(() =>
                    {
                        try { passo(f); }
                        catch (Exception ex) { errore = errore ?? ex; f.DialogResult = DialogResult.Abort; }
                        finally { inCorso.Remove(f); }
                    }));
                };
                timer.Start();
                azione();
            }
            if (errore != null) throw new Exception("passo fallito: " + string.Join(" | ", visti), errore);
            Assert.True(i == passi.Length, "passi non eseguiti: " + string.Join(" | ", visti));
            return visti;
        }

        /// <summary>Shows the dialog modally and works it through the steps; its result and the windows met.</summary>
        public static (DialogResult Esito, List<string> Visti) Apri(Form dialogo, params Action<Form>[] passi)
        {
            var esito = DialogResult.None;
            var visti = Esegui(() => esito = dialogo.ShowDialog(), passi);
            return (esito, visti);
        }

        static string Descrivi(Form f) => f.GetType().Name + ": " + (Messaggio(f) ?? f.Text);

        /// <summary>The text of a message box (Mono's MessageBoxForm), null for other windows.</summary>
        public static string Messaggio(Form f) =>
            f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string;

        /// <summary>Presses the message box's button giving that result.</summary>
        public static Action<Form> Rispondi(DialogResult risposta) => f =>
            ((Button[])f.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f))
                .First(b => b != null && b.Text.Replace("&", "") == risposta.ToString()).PerformClick();

        public static readonly Action<Form> Ok = Rispondi(DialogResult.OK);

        /// <summary>The control of that name anywhere in the window.</summary>
        public static T Controllo<T>(Control radice, string nome) where T : Control =>
            (T)radice.Controls.Find(nome, true).Single();

        /// <summary>Presses the button (or tool bar button) showing that caption.</summary>
        public static void Premi(Control radice, string testo)
        {
            var pulsante = Tutti(radice).OfType<Button>().FirstOrDefault(b => b.Text == testo);
            // A click moves the focus to the button first: the editor left behind validates and
            // writes its value to the bound property.
            if (pulsante != null) { pulsante.Focus(); pulsante.PerformClick(); return; }
            Tutti(radice).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(t => t.Text == testo).PerformClick();
        }

        /// <summary>Types into a text editor as the user would: into the text box inside it.</summary>
        public static void Digita(Control editor, string testo)
        {
            var box = editor as TextBoxBase ?? Tutti(editor).OfType<TextBoxBase>().First();
            box.Focus();
            box.Text = testo;
        }

        /// <summary>Picks the item showing that text in the drop-down list inside an editor.</summary>
        public static void Scegli(Control editor, string testo)
        {
            var combo = Tutti(editor).OfType<ComboBox>().First();
            combo.SelectedIndex = combo.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf(testo);
        }

        /// <summary>Ticks the items showing those texts in the (first) check list of the window.</summary>
        public static void Spunta(Control radice, params string[] testi)
        {
            var lista = Tutti(radice).OfType<CheckedListBox>().First();
            foreach (var testo in testi)
                lista.SetItemChecked(lista.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf(testo), true);
        }

        /// <summary>The texts of the check list's items, in order.</summary>
        public static List<string> Voci(Control radice) =>
            Tutti(radice).OfType<CheckedListBox>().First().Items.Cast<object>().Select(o => o.ToString()).ToList();

        /// <summary>The shown texts of a grid column (by caption), top to bottom.</summary>
        public static List<string> Colonna(Control radice, string intestazione)
        {
            var tabella = Tutti(radice).OfType<DataGridView>().First();
            var col = tabella.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == intestazione);
            return tabella.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[col.Index].FormattedValue)).ToList();
        }

        /// <summary>Clicks the first grid row showing that text in some cell.</summary>
        public static void Clicca(Control radice, string testo)
        {
            var tabella = Tutti(radice).OfType<DataGridView>().First();
            var cella = tabella.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>())
                .First(c => c.Visible && Convert.ToString(c.FormattedValue) == testo);
            tabella.Focus();
            tabella.CurrentCell = cella;
        }

        public static IEnumerable<T> Tutti<T>(Control radice) => Tutti(radice).OfType<T>();

        static IEnumerable<Control> Tutti(Control radice) =>
            radice.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Tutti(c)));
    }
}
