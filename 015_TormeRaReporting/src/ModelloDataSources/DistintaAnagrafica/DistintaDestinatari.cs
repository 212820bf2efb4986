/*
 * Builds the data source for a recipient list report. It holds a studio, an optional condominium
 * and a numbered row per recipient, plus the merge field tree that templates bind to.
 * FillMergeFields describes that shape, the int constructor fills sample data, and the other two
 * constructors copy real model objects into report types.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Studi;

namespace TormeRa.Reporting.ModelloDataSources.DistintaAnagrafica
{
  public class DistintaDestinatari : BaseModelloDataSource,IModelloDataSource
  {
    public static void FillMergeFields(MergeFieldDefinition parent)
    {
      StudioAmministratori.FillMergeFields(new MergeFieldDefinition(parent, "Studio", "Studio", MergeFieldType.Complex));
      Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
      RigaDistintaSoggetti.FillMergeFields(new MergeFieldDefinition(parent, "Elenco", "Elenco", MergeFieldType.Collection));

    }

    /// <summary>
    /// Sample data: index is passed to Studio and Condominio, and ten rows are built with Nr 0 to
    /// 9.
    /// </summary>
    public DistintaDestinatari(int index)
    {
      Studio = new StudioAmministratori(index);
      Condominio = new Condominio(index);
      Elenco=new List<RigaDistintaDestinatari>();
      for (int i = 0; i < 10; i++)
      {
        Elenco.Add(new RigaDistintaDestinatari(i));
      }
    }
    public DistintaDestinatari(Model.Condomini.Condominio condominio,List<IDestinatarioComunicazione> destinatari)
    {
      Condominio = new Condominio(condominio); 
      Studio = new StudioAmministratori(condominio.Studio);
      // Row numbers start at 1. ToList runs the Select once, so each recipient gets the next
      // number in list order, and reading Elenco again does not renumber it.
      var nRiga = 1;
      Elenco = destinatari.Select(x => new RigaDistintaDestinatari(x,nRiga++)).ToList();
    }
    public DistintaDestinatari(Model.Studi.StudioAmministratori studio,List<IDestinatarioComunicazione> destinatari)
    {
      // A studio-level list with no condominium, so templates see Condominio as null.
      Condominio = null;
      Studio = new StudioAmministratori(studio);
      var nRiga = 1;
      Elenco = destinatari.Select(x => new RigaDistintaDestinatari(x, nRiga++)).ToList();
    }
    public StudioAmministratori Studio { get; set; }
    public Condominio Condominio { get; set; }
    public List<RigaDistintaDestinatari> Elenco { get; set; }
  }

  public class RigaDistintaDestinatari:DestinatarioComunicazione
  {
    public int Nr { get; set; }
    public static new void FillMergeFields(MergeFieldDefinition parent)
    {
      new MergeFieldDefinition(parent, "Nr");
      DestinatarioComunicazione.FillMergeFields(parent);
     
    }
    public RigaDistintaDestinatari(int index) :base(index)
    {
      Nr = index;
    }

    public RigaDistintaDestinatari(IDestinatarioComunicazione item,int numeroRiga) : base(item)
    {
      Nr = numeroRiga;
    }
  }
}
