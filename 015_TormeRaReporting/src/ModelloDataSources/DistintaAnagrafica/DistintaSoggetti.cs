/*
 * Builds the data source for a numbered list of a condominium's subjects (soggetti), with the
 * studio and condominium as header data. FillMergeFields declares the merge fields templates can
 * use, the int constructor makes sample data, and the other constructor copies real model objects.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;

namespace TormeRa.Reporting.ModelloDataSources.DistintaAnagrafica
{
  public class DistintaSoggetti : BaseModelloDataSource,IModelloDataSource
  {
    public static void FillMergeFields(MergeFieldDefinition parent)
    {
      StudioAmministratori.FillMergeFields(new MergeFieldDefinition(parent, "Studio", "Studio", MergeFieldType.Complex));
      Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
      RigaDistintaSoggetti.FillMergeFields(new MergeFieldDefinition(parent, "Elenco", "Elenco", MergeFieldType.Collection));

    }
    /// <summary>
    /// Sample rows get Nr 0 to 9, while real rows start at 1.
    /// </summary>
    public DistintaSoggetti(int index)
    {
      Condominio = new Condominio(index);
      Studio = new StudioAmministratori(index);
      Elenco = new List<RigaDistintaSoggetti>();
      for (int i = 0; i < 10; i++)
      {
        Elenco.Add(new RigaDistintaSoggetti(i));
      }
    }
    public DistintaSoggetti(Model.Condomini.Condominio condominio, List<Model.Anagrafiche.Soggetto> soggetti)
    {
      Condominio = new Condominio(condominio);
      Studio = new StudioAmministratori(condominio.Studio);
      // The counter rises once per subject as ToList runs the Select, giving 1, 2, 3 in list
      // order.
      var nRiga = 1;
      Elenco = soggetti.Select(x => new RigaDistintaSoggetti(x,nRiga++)).ToList();
    }
    public Condominio Condominio { get; set; }
    public StudioAmministratori Studio { get; set; }
    public List<RigaDistintaSoggetti> Elenco { get; set; }
  }

  public class RigaDistintaSoggetti:DestinatarioComunicazione
  {
    public int Nr { get; set; }
    /// <summary>
    /// Hides the base static method, so the row's fields are Nr followed by the shared recipient
    /// fields.
    /// </summary>
    public static new void FillMergeFields(MergeFieldDefinition parent)
    {
      new MergeFieldDefinition(parent, "Nr");
      DestinatarioComunicazione.FillMergeFields(parent);
    }
    public RigaDistintaSoggetti(int index):base(index)
    {
      Nr = index;
    }

    public RigaDistintaSoggetti(Model.Anagrafiche.Soggetto item,int numeroRiga):base(item)
    {
      Nr = numeroRiga;
    }
  }
}
