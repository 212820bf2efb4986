/*
 * Defines the data sources behind letterhead and communication templates. Each one pairs a sender,
 * an office or a condominium, with the current date, and personal communications also carry a
 * recipient. Every class has a static FillMergeFields that describes its properties as a tree of
 * MergeFieldDefinition nodes. Every class also has three constructors: an empty one, one taking an
 * index that builds sample data, and one that wraps model objects. Derived classes hide the base
 * FillMergeFields with static new, because static methods are not virtual, and they call the base
 * version before adding the recipient node. Bare names such as StudioAmministratori and Condominio
 * resolve to this namespace's template types, while the model types carry the Model prefix.
 */
using System;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>Letterhead of the office: what its header and footer show.</summary>
    public class CartaIntestataStudioModelloDataSource : BaseModelloDataSource, IModelloDataSource
    {
        /// <summary>
        /// The Studio node is complex, so StudioAmministratori.FillMergeFields adds its children
        /// under it. nameof keeps the node name equal to the Studio property name.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            StudioAmministratori.FillMergeFields(new MergeFieldDefinition(parent, nameof(Studio), "Studio", MergeFieldType.Complex));
            CreateDateMergeField(parent, nameof(Data), "Data");
        }

        /// <summary>
        /// Leaves Studio null and Data at DateTime.MinValue.
        /// </summary>
        public CartaIntestataStudioModelloDataSource() { }

        /// <summary>
        /// Sample data: the same index feeds every field of the sample office.
        /// </summary>
        public CartaIntestataStudioModelloDataSource(int index)
        {
            Studio = new StudioAmministratori(index);
            // Data is always today's date; it never comes from the model.
            Data = DateTime.Today;
        }

        /// <summary>
        /// A null model office still produces a StudioAmministratori, with null fields.
        /// </summary>
        public CartaIntestataStudioModelloDataSource(Model.Studi.StudioAmministratori studio)
        {
            Studio = new StudioAmministratori(studio);
            Data = DateTime.Today;
        }

        public StudioAmministratori Studio { get; set; }
        public DateTime Data { get; set; }
    }

    /// <summary>Letterhead of a condominium: the condominium with its office.</summary>
    public class CartaIntestataCondominioModelloDataSource : BaseModelloDataSource, IModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            // Same layout as the office letterhead, with the condominium node in place of the
            // office node.
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, nameof(Condominio), "Condominio", MergeFieldType.Complex));
            CreateDateMergeField(parent, nameof(Data), "Data");
        }

        public CartaIntestataCondominioModelloDataSource() { }

        public CartaIntestataCondominioModelloDataSource(int index)
        {
            Condominio = new Condominio(index);
            Data = DateTime.Today;
        }

        public CartaIntestataCondominioModelloDataSource(Model.Condomini.Condominio condominio)
        {
            // A null model condominium yields a Condominio with Codice 0 and null fields.
            Condominio = new Condominio(condominio);
            Data = DateTime.Today;
        }

        public Condominio Condominio { get; set; }
        public DateTime Data { get; set; }
    }

    /// <summary>A free communication from a condominium, the same for every recipient.</summary>
    public class ComunicazioneGenericaCondominio : CartaIntestataCondominioModelloDataSource
    {
        /// <summary>
        /// Adds nothing to the base fields, so a generic communication exposes only the condominium
        /// and the date.
        /// </summary>
        public static new void FillMergeFields(MergeFieldDefinition parent) => CartaIntestataCondominioModelloDataSource.FillMergeFields(parent);

        public ComunicazioneGenericaCondominio() { }
        public ComunicazioneGenericaCondominio(int index) : base(index) { }
        public ComunicazioneGenericaCondominio(Model.Condomini.Condominio condominio) : base(condominio) { }
    }

    /// <summary>A communication from a condominium addressed to one recipient.</summary>
    public class ComunicazionePersonaleCondominio : CartaIntestataCondominioModelloDataSource
    {
        public static new void FillMergeFields(MergeFieldDefinition parent)
        {
            CartaIntestataCondominioModelloDataSource.FillMergeFields(parent);
            // Recipient fields sit under the Soggetto property name with the label Destinatario,
            // so renaming Soggetto changes the paths templates use.
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(Soggetto), "Destinatario", MergeFieldType.Complex));
        }

        public ComunicazionePersonaleCondominio() { }

        /// <summary>
        /// The sample recipient is built from the same index as the sample condominium.
        /// </summary>
        public ComunicazionePersonaleCondominio(int index) : base(index)
        {
            Soggetto = new DestinatarioComunicazione(index);
        }

        /// <summary>
        /// The recipient is copied into a DestinatarioComunicazione, and a null recipient gives one
        /// with null fields.
        /// </summary>
        public ComunicazionePersonaleCondominio(Model.Condomini.Condominio condominio, IDestinatarioComunicazione destinatario) : base(condominio)
        {
            Soggetto = new DestinatarioComunicazione(destinatario);
        }

        public DestinatarioComunicazione Soggetto { get; set; }
    }

    /// <summary>A free communication from the office, the same for every recipient.</summary>
    public class ComunicazioneGenericaStudio : CartaIntestataStudioModelloDataSource
    {
        /// <summary>
        /// Adds nothing to the office letterhead fields.
        /// </summary>
        public static new void FillMergeFields(MergeFieldDefinition parent) => CartaIntestataStudioModelloDataSource.FillMergeFields(parent);

        public ComunicazioneGenericaStudio() { }
        public ComunicazioneGenericaStudio(int index) : base(index) { }
        public ComunicazioneGenericaStudio(Model.Studi.StudioAmministratori studio) : base(studio) { }
    }

    /// <summary>A communication from the office addressed to one recipient.</summary>
    public class ComunicazionePersonaleStudio : CartaIntestataStudioModelloDataSource
    {
        public static new void FillMergeFields(MergeFieldDefinition parent)
        {
            CartaIntestataStudioModelloDataSource.FillMergeFields(parent);
            // Same recipient node as the condominium version, placed here after the office
            // letterhead fields.
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(Soggetto), "Destinatario", MergeFieldType.Complex));
        }

        public ComunicazionePersonaleStudio() { }

        public ComunicazionePersonaleStudio(int index) : base(index)
        {
            Soggetto = new DestinatarioComunicazione(index);
        }

        public ComunicazionePersonaleStudio(Model.Studi.StudioAmministratori studio, IDestinatarioComunicazione destinatario) : base(studio)
        {
            Soggetto = new DestinatarioComunicazione(destinatario);
        }

        public DestinatarioComunicazione Soggetto { get; set; }
    }
}
