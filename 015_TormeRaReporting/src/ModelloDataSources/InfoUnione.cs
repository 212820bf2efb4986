using System;

namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>How a data-source member is merged: a single value, a nested object or a list of rows.</summary>
    public enum InfoUnioneType
    {
        SimpleProperty,
        ComplexProperty,
        CollectionProperty,
    }

    /// <summary>Describes a data-source member for the template author.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class InfoUnioneAttribute : Attribute
    {
        public InfoUnioneAttribute(InfoUnioneType tipo, string descrizione)
        {
            Tipo = tipo;
            Descrizione = descrizione;
        }

        public InfoUnioneType Tipo { get; }
        public string Descrizione { get; }
    }

    /// <summary>Describes a data-source member merged under its own field name and label.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FieldInfoUnioneAttribute : InfoUnioneAttribute
    {
        public FieldInfoUnioneAttribute(string nome, string descrizione, InfoUnioneType tipo) : base(tipo, descrizione)
        {
            Nome = nome;
        }

        public string Nome { get; }
    }
}
