/*
 * Builds the data for a list of a condominium's unit owners (intestatari), both as one sorted list
 * and split per building block (Corpo). The main constructor turns each owner into a row with
 * subject and unit data, optionally adds rows for extra recipients, and sorts the flat list. It
 * then regroups the original owners by their unit's Corpo into CorpoDistintaIntestatari, each with
 * its own numbering. FillMergeFields mirrors this shape for templates, and the int constructors
 * produce sample data.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Enums;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Reporting.ModelloDataSources.DistintaAnagrafica
{
  public class DistintaIntestatari : BaseModelloDataSource,IModelloDataSource
  {
    public static void FillMergeFields(MergeFieldDefinition parent)
    {
      StudioAmministratori.FillMergeFields(new MergeFieldDefinition(parent, "Studio", "Studio", MergeFieldType.Complex));
      Condominio.FillMergeFields(new MergeFieldDefinition(parent,"Condominio","Condominio",MergeFieldType.Complex));
      RigaDistintaIntestatari.FillMergeFields(new MergeFieldDefinition(parent, "Elenco", "Elenco", MergeFieldType.Collection));
      CorpoDistintaIntestatari.FillMergeFields(new MergeFieldDefinition(parent,"Corpi","Corpi",MergeFieldType.Collection));

    }
    public DistintaIntestatari(int index)
    {
      Condominio = new Condominio(index);
      Studio = new StudioAmministratori(index);
      Elenco = new List<RigaDistintaIntestatari>();
      Corpi = new List<CorpoDistintaIntestatari>();
      for (int i = 0; i < 10; i++)
      {
        Elenco.Add(new RigaDistintaIntestatari(i));
      }
      for (int i = 0; i < 5; i++)
      {
        Corpi.Add(new CorpoDistintaIntestatari(i));
      }
    }

    public DistintaIntestatari(Model.Condomini.Condominio condominio, List<IntestatarioUnitaImmobiliare> intestatari,bool includiDestinatariAggiuntivi,ModalitaGenerica ordinamento)
    {
      Condominio = new Condominio(condominio);
      Studio = new StudioAmministratori(condominio.Studio);
      var nRiga = 1;
      var elenco = new List<RigaDistintaIntestatari>();
      foreach (var intestatario in intestatari)
      {
        elenco.Add(new RigaDistintaIntestatari(intestatario, nRiga++));
        // With extra recipients on, each one gets its own row right after its owner, sharing the
        // owner's unit but using the Destinazione subject. For example, owner A with one extra
        // recipient and owner B get Nr 1, 2 and 3.
        if (includiDestinatariAggiuntivi)
        {
          foreach (var destinatarioAggiuntivo in intestatario.Soggetto.DestinatariAggiuntivi)
          {
            elenco.Add(new RigaDistintaIntestatari(intestatario, nRiga++,destinatarioAggiuntivo.Destinazione));
          }
        }
      }

      // Nr is assigned before sorting, so it keeps insertion order. ModalitaGenerica.Soggetto
      // sorts by name, and any other value sorts by the unit code set in the row constructor.
      if (ordinamento==ModalitaGenerica.Soggetto)
      {
        Elenco = elenco.OrderBy(x => x.Denominazione).ToList();
      }
      else
      {
        Elenco = elenco.OrderBy(x => x.Unita.Codice).ToList();
      }

      Corpi = new List<CorpoDistintaIntestatari>();
      // Groups are built from the original intestatari, so extra-recipient rows never appear per
      // block. Groups keep the order in which each Corpo is first met.
      var corpi = intestatari.GroupBy(i => i.UnitaImmobiliare.Corpo).Select(iG => new { iG.Key, Intestatari = iG.ToList() }).ToList();
      
      foreach (var corpo in corpi)
      {
        // Units with no Corpo fall into one group whose key is null, and that group gets dash
        // placeholders instead of a code and description.
        var codice = corpo.Key != null ? corpo.Key.Codice : "---";
        var descrizione = corpo.Key != null ? corpo.Key.Descrizione : "--------";
        Corpi.Add(new CorpoDistintaIntestatari(codice,descrizione, corpo.Intestatari));
      }
    }

    public Condominio Condominio { get; set; }
    public StudioAmministratori Studio { get; set; }
    public List<RigaDistintaIntestatari> Elenco { get; set; }
    public List<CorpoDistintaIntestatari> Corpi { get; set; }
  }

  public class CorpoDistintaIntestatari : BaseModelloDataSource
  { 
    public static void FillMergeFields(MergeFieldDefinition parent)
    {
      new MergeFieldDefinition(parent, "Codice");
      new MergeFieldDefinition(parent, "Descrizione");
      RigaDistintaIntestatari.FillMergeFields(new MergeFieldDefinition(parent, "Elenco", "Elenco", MergeFieldType.Collection));
    }
    public  string Codice { get; set; }
    public string Descrizione { get; set; }
    public List<RigaDistintaIntestatari> Elenco { get; set; }

    public CorpoDistintaIntestatari(int index)
    {
      Codice = TestData("CODICE",index);
      Descrizione = TestData("DESCRIZIONE",index);
      Elenco=new List<RigaDistintaIntestatari>();
      for (int j = 0; j < 10; j++)
      {
        Elenco.Add(new RigaDistintaIntestatari(j));
      }
    }

    public CorpoDistintaIntestatari(string codiceCorpo, string descrizioneCorpo,List<IntestatarioUnitaImmobiliare> intestatari)
    {
      // Dash fallback for a Corpo that exists but has a null code or description. Numbering
      // restarts at 1 within each block and follows owner order, unsorted.
      Codice = codiceCorpo ?? "--";
      Descrizione = descrizioneCorpo ?? "----";
      var nRiga = 1;
      Elenco=intestatari.Select(x=>new RigaDistintaIntestatari(x,nRiga++)).ToList();
    }
  }

  public class RigaDistintaIntestatari : DestinatarioComunicazione
  {
    public int Nr { get; set; }
    public UnitaImmobiliare Unita { get; set; }

    /// <summary>
    /// Hides the base static method: adds Nr, then the shared recipient fields, then the unit
    /// fields under Unita.
    /// </summary>
    public static new void FillMergeFields(MergeFieldDefinition parent)
    {
      new MergeFieldDefinition(parent, "Nr");
      DestinatarioComunicazione.FillMergeFields(parent);
      UnitaImmobiliare.FillMergeFields(new MergeFieldDefinition(parent, "Unita", "Unita", MergeFieldType.Complex));
    }
    public RigaDistintaIntestatari(int index):base(index)
    {
      Nr = index;
      Unita = new UnitaImmobiliare(index);
    }

    /// <summary>
    /// When soggetto is given, it replaces the owner's own subject as the recipient. The unit code
    /// is then overwritten with the code the unit has in this management.
    /// </summary>
    public RigaDistintaIntestatari(IntestatarioUnitaImmobiliare item,int numeroRiga, Model.Anagrafiche.Soggetto soggetto=null) : base(soggetto ?? item.Soggetto)
    {
      Nr = numeroRiga;
      Unita = new UnitaImmobiliare(item.UnitaImmobiliare);
      Unita.Codice = item.CodiceUnitaInGestione;
    }
  }
}
