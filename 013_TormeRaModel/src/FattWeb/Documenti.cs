/*
 * Persists, in table CHA_Documenti, a named file with its extension and raw bytes in one row. The
 * validator has no rules, so the column types are the only limits on the data.
 */
#region
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
#endregion


namespace TormeRa.Model.FattWeb
{
    public class DocumentiValidator : AbstractValidator<Documento>
    {
        public DocumentiValidator()
        {

        }
    }

    [Validator(typeof(DocumentiValidator))]
    [Persistent("CHA_Documenti")]
    public class Documento : TrackedEntity<Guid>
    {
        public string GuidKey => Id.ToString();

        /// <summary>
        /// Nome is limited to 200 characters and Estensione to 10 characters by their nvarchar
        /// column types.
        /// </summary>
        private string _nome;
        [DbType("nvarchar(200)"), DisplayName("Nome")]
        public string Nome { get => _nome; set => SetPropertyValue("Nome", ref _nome, value); }

        private string _estensione;
        [DbType("nvarchar(10)"), DisplayName("Estensione")]
        public string Estensione { get => _estensione; set => SetPropertyValue("Estensione", ref _estensione, value); }

        /// <summary>
        /// varbinary(8000) holds at most 8000 bytes, so larger file contents do not fit this
        /// column.
        /// </summary>
        private byte[] _streamData;
        [DbType("varbinary(8000)"), DisplayName("StreamData")]
        public byte[] StreamData { get => _streamData; set => SetPropertyValue("StreamData", ref _streamData, value); }

        public Documento()
        { }
        public Documento(Session session)
            : base(session)
        { }
    }

}
