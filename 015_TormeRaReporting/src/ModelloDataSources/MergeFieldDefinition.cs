using System.Collections.Generic;

namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>
    /// One field a template can use: its name (the tag path segment), the label shown to the user, how it is
    /// filled and its optional format. A field made with a parent is added to the parent's children.
    /// </summary>
    public class MergeFieldDefinition
    {
        /// <summary>The root of a field tree.</summary>
        public MergeFieldDefinition()
        {
            Figli = new List<MergeFieldDefinition>();
        }

        public MergeFieldDefinition(MergeFieldDefinition parent, string nome, string descrizione = null, MergeFieldType tipo = MergeFieldType.Simple) : this()
        {
            Parent = parent;
            Nome = nome;
            Descrizione = descrizione ?? nome;
            Tipo = tipo;
            parent?.Figli.Add(this);
        }

        public MergeFieldDefinition Parent { get; }
        public string Nome { get; }
        public string Descrizione { get; }
        public MergeFieldType Tipo { get; }
        public string FormatExpression { get; set; }
        /// <summary>The named formatter the expression is given to (e.g. "bool": the text before or after the slash).</summary>
        public string FormatFunction { get; set; }
        public List<MergeFieldDefinition> Figli { get; }

        /// <summary>The tag written in the template: the dotted path from the root, with the format when given.</summary>
        public string Tag
        {
            get
            {
                var path = Nome;
                for (var p = Parent; p != null && p.Nome != null; p = p.Parent) path = p.Nome + "." + path;
                return string.IsNullOrEmpty(FormatExpression) ? $"[[{path}]]" : $"[[{path}]:format({FormatExpression})]";
            }
        }
    }
}
