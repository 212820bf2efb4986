/*
 * Persists sectors of activity with XPO, along with the rows that hang off a sector: its names in
 * external systems and its links to suppliers. Every property writes through SetPropertyValue, so
 * XPO tracks the change. Each collection is paired with a reference property on the other class
 * through an Association name, and both sides must carry that exact string. The sector owns its
 * external names, but it does not own its supplier links, its per-building supplier rows or its
 * interventions.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Model.Scadenzario.Interventi;

namespace TormeRa.Model.Anagrafiche
{
    /// <summary>
    /// A line of business of suppliers (plumber, lift maintenance…), used to classify suppliers,
    /// a building's suppliers by priority and interventions.
    /// </summary>
    public class SettoreAttivita : ConvertedEntity<Guid>
    {
        public SettoreAttivita() : base() { }
        /// <summary>
        /// XPO calls this constructor to create or load the object inside a given session, and new
        /// objects should normally be built through it too.
        /// </summary>
        public SettoreAttivita(Session session) : base(session) { }

        private string _titolo;
        /// <summary>
        /// Maps to a column of 200 characters.
        /// </summary>
        [Size(200)]
        public string Titolo
        {
            get => _titolo;
            set => SetPropertyValue(nameof(Titolo), ref _titolo, value);
        }

        private string _descrizioneEsterna;
        /// <summary>Old single external name; since 2014 the names are rows of CategorieEsterne.</summary>
        [Size(200)]
        public string DescrizioneEsterna
        {
            get => _descrizioneEsterna;
            set => SetPropertyValue(nameof(DescrizioneEsterna), ref _descrizioneEsterna, value);
        }

        /// <summary>
        /// Aggregated, so XPO deletes these name rows along with the sector; a sector can have any
        /// number of them, including none.
        /// </summary>
        [Association("SettoreAttivita-SettoreAttivitaCategoriaEsterna"), Aggregated]
        public XPCollection<SettoreAttivitaCategoriaEsterna> CategorieEsterne => GetCollection<SettoreAttivitaCategoriaEsterna>(nameof(CategorieEsterne));

        /// <summary>
        /// Not aggregated, so deleting a sector does not delete the supplier link rows; the same
        /// sector can appear once per supplier.
        /// </summary>
        [Association("SettoreAttivita-SettoreAttivitaFornitore")]
        public XPCollection<SettoreAttivitaFornitore> Fornitori => GetCollection<SettoreAttivitaFornitore>(nameof(Fornitori));

        [Association("SettoreAttivita-SettoreAttivitaFornitoreCondominio")]
        public XPCollection<SettoreAttivitaFornitoreCondominio> FornitoriCondominio => GetCollection<SettoreAttivitaFornitoreCondominio>(nameof(FornitoriCondominio));

        /// <summary>
        /// The name string runs in the opposite order from the other associations here, and the
        /// Intervento side must use it exactly as written or XPO cannot pair the two ends.
        /// </summary>
        [Association("Intervento-SettoreAttivita")]
        public XPCollection<Intervento> Interventi => GetCollection<Intervento>(nameof(Interventi));
    }

    /// <summary>The name a sector has in an external system (the Sol export columns).</summary>
    public class SettoreAttivitaCategoriaEsterna : ConvertedEntity<Guid>
    {
        public SettoreAttivitaCategoriaEsterna() : base() { }
        public SettoreAttivitaCategoriaEsterna(Session session) : base(session) { }

        private SettoreAttivita _settoreAttivita;
        [Association("SettoreAttivita-SettoreAttivitaCategoriaEsterna")]
        public SettoreAttivita SettoreAttivita
        {
            get => _settoreAttivita;
            set => SetPropertyValue(nameof(SettoreAttivita), ref _settoreAttivita, value);
        }

        private string _categoriaEsterna;
        [Size(200)]
        public string CategoriaEsterna
        {
            get => _categoriaEsterna;
            set => SetPropertyValue(nameof(CategoriaEsterna), ref _categoriaEsterna, value);
        }
    }

    /// <summary>A sector a supplier works in.</summary>
    public class SettoreAttivitaFornitore : ConvertedEntity<Guid>
    {
        public SettoreAttivitaFornitore() : base() { }
        public SettoreAttivitaFornitore(Session session) : base(session) { }

        private Fornitore _fornitore;
        [Association("Fornitore-SettoreAttivitaFornitore")]
        public Fornitore Fornitore
        {
            get => _fornitore;
            set => SetPropertyValue(nameof(Fornitore), ref _fornitore, value);
        }

        private SettoreAttivita _settoreAttivita;
        /// <summary>
        /// Each row is one half of a many-to-many join between suppliers and sectors. The class
        /// itself does not stop two rows from linking the same pair.
        /// </summary>
        [Association("SettoreAttivita-SettoreAttivitaFornitore")]
        public SettoreAttivita SettoreAttivita
        {
            get => _settoreAttivita;
            set => SetPropertyValue(nameof(SettoreAttivita), ref _settoreAttivita, value);
        }
    }
}
