/*
 * Stores a reading template as XML text tied to one administrators' office, with a short
 * description for picking it.
 */
using TormeRa.Common;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Gestioni.Letture
{
    /// <summary>
    /// A reading template kept by the office: the document Lettura.SaveToXML writes and
    /// Lettura.LoadFromXML reads back.
    /// </summary>
    public class LetturaModello : TrackedEntity<Guid>
    {
        public LetturaModello() { }
        public LetturaModello(Session session) : base(session) { }

        private StudioAmministratori _studio;
        /// <summary>
        /// XPO pairs this with the office's side through the association name.
        /// </summary>
        [Association("StudioAmministratori-LetturaModello")]
        public StudioAmministratori Studio
        {
            get { return _studio; }
            set { SetPropertyValue(nameof(Studio), ref _studio, value); }
        }

        private string _descrizione;
        /// <summary>
        /// Descriptions over 300 characters do not fit the column.
        /// </summary>
        [Size(300)]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        private string _xml;
        /// <summary>
        /// Unlimited size maps the column to an unbounded text type, so templates of any length
        /// fit.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Xml
        {
            get { return _xml; }
            set { SetPropertyValue(nameof(Xml), ref _xml, value); }
        }
    }
}
