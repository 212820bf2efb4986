// Stand-in for NGS.Templater's entry points as 015 ModelliUtils uses them: Configuration.Configure(user, key)
// gives the document factory; the user and key are accepted as given and validated against nothing.
using System;
using System.IO;

namespace NGS.Templater
{
    public static class Configuration
    {
        public static IDocumentFactory Configure(string user, string key) => new DocumentFactory();
    }

    public interface IDocumentFactory
    {
        /// <summary>Opens a .docx file to be processed in place; Dispose saves it.</summary>
        ITemplateDocument Open(string path);

        /// <summary>Copies the template from input into output and processes it there; Dispose saves it and leaves output at its end.</summary>
        ITemplateDocument Open(Stream input, Stream output, string extension);
    }

    public interface ITemplateDocument : IDisposable
    {
        /// <summary>Replaces the document's tags with the values found in data.</summary>
        void Process(object data);
    }

    internal sealed class DocumentFactory : IDocumentFactory
    {
        public ITemplateDocument Open(string path) => new DocxTemplate(path);

        public ITemplateDocument Open(Stream input, Stream output, string extension)
        {
            if (!string.Equals((extension ?? "").TrimStart('.'), "docx", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Formato non supportato: " + extension);
            input.CopyTo(output);
            output.Seek(0, SeekOrigin.Begin);
            return new DocxTemplate(output);
        }
    }
}
