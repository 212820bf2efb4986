/*
 * Comune lookup entity keyed by its CodiceIstat string, plus static helpers that each open their
 * own UnitOfWork. The helpers look up a Comune by exact Denominazione or by Cap, and they return
 * null for blank input or when nothing matches. The CapComune collection holds the postal-code
 * rows sorted by Cap, and OnDeleting empties it before the Comune itself is removed.
 */
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Lookups
{
    /// <summary>
    /// Anagrafica Comuni Italiani
    /// </summary>
    [Validator(typeof(ComuneValidator))]
    public class Comune : XPBaseObject
    {         
        /// <summary>
        /// Takes the first Comune whose Denominazione equals the argument exactly and returns its
        /// CodiceFiscale. The UnitOfWork is disposed after the read, and only the string leaves the
        /// using block.
        /// </summary>
        public static string GetCodiceFiscale(string denominazioneComune)
        {
            if(string.IsNullOrWhiteSpace(denominazioneComune))
            {
                return null;
            }

            using (var uow = new UnitOfWork())
            {
                var comune = uow.Query<Comune>().Where(c => c.Denominazione == denominazioneComune).FirstOrDefault();

                if(comune != null)
                {
                    return comune.CodiceFiscale; 
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Tries an exact Cap match first. For codes of three or more characters it then accepts
        /// any CapComune sharing the first three characters; for example, "20121" with no exact row
        /// can return the Comune of a "20100" row. A shorter code with no exact match re-runs the
        /// first query and so returns null.
        /// </summary>
        public static Comune GetFromCap(string cap)
        {
            if (string.IsNullOrWhiteSpace(cap))
            {
                return null;
            }

            UnitOfWork uow = new UnitOfWork();

            var query = uow.Query<CapComune>().Where(c => c.Cap == cap).Select(c => c.Comune);

            var result = query.FirstOrDefault();
            if (result != null)
            {
                return result;
            }

            if (cap.Length >= 3)
            {
                // When several rows share the prefix, the query applies no ordering, so which
                // Comune comes back is left to the database.
                query = uow.Query<CapComune>().Where(c => c.Cap.Substring(0,3) == cap.Substring(0, 3)).Select(c => c.Comune);
            }

            result = query.FirstOrDefault();
            if (result != null)
            {
                return result;
            }

            return null;
        }

        public static Comune GetFromDenominazione(string denominazioneComune)
        {
            if (string.IsNullOrWhiteSpace(denominazioneComune))
            {
                return null;
            }

            UnitOfWork uow = new UnitOfWork();

            var comune = uow.Query<Comune>().Where(c => c.Denominazione == denominazioneComune).FirstOrDefault();

            return comune;
        }

        /// <summary>
        /// Returns the Cap of the row whose Localita sorts first. For example, rows (Bbb, cap 1)
        /// and (Aaa, cap 2) give cap 2. Rows that tie on Localita have no defined winner.
        /// </summary>
        public static string GetCap(string denominazioneComune)
        {
            if (string.IsNullOrWhiteSpace(denominazioneComune))
            {
                return null;
            }

            using (var uow = new UnitOfWork())
            {
                var comune = uow.Query<Comune>().Where(c => c.Denominazione == denominazioneComune).FirstOrDefault();

                if (comune != null && comune.CapComune.Any())
                {
                   return comune.CapComune.OrderBy(x => x.Localita).First().Cap;
                }
                else
                {
                    return null;
                }
            }
        }

        public Comune() { }
        public Comune(Session session) : base(session)
        { }

        private string _codiceIstat;
        [Size(6)]
        [DisplayName("CodiceIstat")]
        [Key]
        public string CodiceIstat
        {
            get { return _codiceIstat; }
            set { SetPropertyValue("CodiceIstat", ref _codiceIstat, value); }
        }

        private string _denominazione;
        [Size(200)]
        [DisplayName("Denominazione")]
        public string Denominazione
        {
            get { return _denominazione; }
            set { SetPropertyValue("Denominazione", ref _denominazione, value); }
        }

        private string _codiceFiscale;
        [Size(50)]
        [System.ComponentModel.DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value); }
        }

        private string _siglaProvincia;
        [Size(2)]
        [System.ComponentModel.DisplayName("SiglaProvincia")]
        public string SiglaProvincia
        {
            get { return _siglaProvincia; }
            set { SetPropertyValue(nameof(SiglaProvincia), ref _siglaProvincia, value); }
        }

        private string _nazione;
        [Size(30)]
        [System.ComponentModel.DisplayName("Nazione")]
        public string Nazione
        {
            get { return _nazione; }
            set { SetPropertyValue(nameof(Nazione), ref _nazione, value); }
        }

        /// <summary>
        /// Removing a CapComune from this collection deletes it (DeleteOnRemove), and
        /// SortCollection orders the loaded items by Cap.
        /// </summary>
        [Association("Comune-CapComune")]
        [DeleteOnRemove]
        [SortCollection("Cap")]
        public XPCollection<CapComune> CapComune
        {
            get { return GetCollection<CapComune>("CapComune"); }
        }

        /// <summary>
        /// Runs the base logic first, then removes children one at a time from index 0 until none
        /// remain. With DeleteOnRemove each removal also deletes that CapComune, so the postal rows
        /// go together with their Comune.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();
            while (this.CapComune.Count > 0)
            {
                this.CapComune.Remove(this.CapComune[0]);
            }
        }

        /// <summary>
        /// Denominazione is the text shown wherever the object is turned into a string; it is null
        /// while unset.
        /// </summary>
        public override string ToString()
        {
            return Denominazione;
        }

    }
}
