using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>
    /// Base of the objects a DOCX template is filled from; the (int index) constructors of the data sources
    /// build sample data for previews through TestData/GetTestData.
    /// </summary>
    public abstract class BaseModelloDataSource
    {
        /// <summary>Sample text: the label followed by the sample index.</summary>
        protected string TestData(string testo, int index) => $"{testo} {index}";

        protected int TestData(int valore) => valore;

        /// <summary>Sample rows built through T's (int index) constructor.</summary>
        protected static List<T> GetTestData<T>(int count = 3) =>
            Enumerable.Range(0, count).Select(i => (T)Activator.CreateInstance(typeof(T), i)).ToList();

        protected static MergeFieldDefinition CreateDateMergeField(MergeFieldDefinition parent, string nome, string descrizione) =>
            new MergeFieldDefinition(parent, nome, descrizione) { FormatExpression = "dd/MM/yyyy" };
    }

    /// <summary>Marks the data sources a template type is filled from.</summary>
    public interface IModelloDataSource
    {
    }
}
