/*
 * Persistent record of a CU for one Condominio and reference year. It stores the generated
 * document as XML text alongside counters, sent and locked flags and invoicing data, and exposes
 * the export folder and PDF name through IDocumentoEsportabile. SetXmlData reads XmlData back: it
 * picks the CU_ class of the year after AnnoRiferimento, deserializes it with YAXLib via
 * LoadFromXml, and fills the non-persistent TipoComunicazione and Certificazioni. AnnoRiferimento
 * and XmlData must therefore be set before SetXmlData is called, and the non-persistent properties
 * hold data only after that call.
 */
using TormeRa.BusinessObjects.AgenziaEntrate.CU;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2015;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2016;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2017;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2018;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2019;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2020;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2021;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2022;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2023;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2024;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2025;
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Enums.CertificazioneUnica;
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using DevExpress.Xpo;
using System;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.CU
{

  public class CertificazioneUnica : TrackedEntity<Guid>, IDocumentoEsportabile
  {
    public CertificazioneUnica()
    {
    }

    public CertificazioneUnica(Session session) : base(session)
    {
    }

    /// <summary>
    /// Backing field for the owning condominium; NomeFileConEstensione reads its Denominazione.
    /// </summary>
    private Condominio _condominio;

    /// <summary>
    /// Named association that XPO matches with the same name on the Condominio side.
    /// </summary>
    [DevExpress.Xpo.DisplayName("Condominio")]
    [Association("Condominio-CertificazioneUnica")]
    public Condominio Condominio
    {
      get
      {
        return _condominio;
      }
      set
      {
        SetPropertyValue("Condominio", ref _condominio, value);
      }
    }

    private int _annoRiferimento;

    [DisplayName("AnnoRiferimento")]
    public int AnnoRiferimento
    {
      get
      {
        return _annoRiferimento;
      }
      set
      {
        SetPropertyValue("AnnoRiferimento", ref _annoRiferimento, value);
      }
    }

    private DateTime _dataGenerazione;

    [DisplayName("DataGenerazione")]
    public DateTime DataGenerazione
    {
      get
      {
        return _dataGenerazione;
      }
      set
      {
        SetPropertyValue("DataGenerazione", ref _dataGenerazione, value);
      }
    }

    private int _numeroCertificazioni;

    [DisplayName("NumeroCertificazioni")]
    public int NumeroCertificazioni
    {
      get
      {
        return _numeroCertificazioni;
      }
      set
      {
        SetPropertyValue("NumeroCertificazioni", ref _numeroCertificazioni, value);
      }
    }

    private int _numeroAnnullamenti;
    public int NumeroAnnullamenti
    {
      get
      {
        return _numeroAnnullamenti;
      }
      set
      {
        SetPropertyValue("NumeroAnnullamenti", ref _numeroAnnullamenti, value);
      }
    }

    private int _numeroSostituzioni;
    public int NumeroSostituzioni
    {
      get
      {
        return _numeroSostituzioni;
      }
      set
      {
        SetPropertyValue("NumeroSostituzioni", ref _numeroSostituzioni, value);
      }
    }

    private bool _inviato;

    [DisplayName("Inviato")]
    public bool Inviato
    {
      get
      {
        return _inviato;
      }
      set
      {
        SetPropertyValue("Inviato", ref _inviato, value);
      }
    }

    private bool _bloccato;

    [DisplayName("Bloccato")]
    public bool Bloccato
    {
      get
      {
        return _bloccato;
      }
      set
      {
        SetPropertyValue("Bloccato", ref _bloccato, value);
      }
    }

    /// <summary>
    /// Size(Unlimited) lets XPO map this to a column with no length limit, since it holds the whole
    /// serialized CU document that LoadFromXml reads back.
    /// </summary>
    private string _xmlData;

    [DisplayName("XmlData")]
    [Size(SizeAttribute.Unlimited)]
    public string XmlData
    {
      get
      {
        return _xmlData;
      }
      set
      {
        SetPropertyValue("XmlData", ref _xmlData, value);
      }
    }

    private TipoFatturazione _statoFatturazione;

    [DisplayName("StatoFatturazione")]
    public TipoFatturazione StatoFatturazione
    {
      get
      {
        return _statoFatturazione;
      }
      set
      {
        SetPropertyValue("StatoFatturazione", ref _statoFatturazione, value);
      }
    }

    private string _numeroFattura;

    [DisplayName("NumeroFattura")]
    public string NumeroFattura
    {
      get
      {
        return _numeroFattura;
      }
      set
      {
        SetPropertyValue("NumeroFattura", ref _numeroFattura, value);
      }
    }

    /// <summary>
    /// Semicolon-separated text; ConfigTipologiaFornitoreSelezionataStampa turns it into one entry
    /// per line.
    /// </summary>
    private string _ConfigTipologiaFornitoreSelezionata;

    [DisplayName("ConfigTipologiaFornitoreSelezionata")]
    public string ConfigTipologiaFornitoreSelezionata
    {
      get
      {
        return _ConfigTipologiaFornitoreSelezionata;
      }
      set
      {
        SetPropertyValue("ConfigTipologiaFornitoreSelezionata", ref _ConfigTipologiaFornitoreSelezionata, value);

      }
    }

    #region IDocumentoEsportabile base implementation

    /// <summary>
    /// Fixed folder name used for exported CU documents.
    /// </summary>
    public string GetCartellaEsportazione()
    {
      return "CU";
    }

    /// <summary>
    /// Dereferences Condominio, so a condominium must be assigned. For example, Denominazione
    /// "Condominio A" and year 2023 give "Condominio A - CU2023.pdf" before invalid characters are
    /// stripped.
    /// </summary>
    public string NomeFileConEstensione => string.Format("{0} - CU{1}.pdf", Condominio.Denominazione, AnnoRiferimento).SafeRemoveFileNameInvalidChars();

    #endregion

    /// <summary>
    /// T must be the CU_ class matching the schema of XmlData. Any exception during deserialization
    /// is replaced by a generic one with a fixed message and no inner exception, so the original
    /// cause is not carried along.
    /// </summary>
    public T LoadFromXml<T>() where T : class
    {
      try
      {
        // The DoNotThrow policy asks YAXLib to suppress its own deserialization exceptions; the
        // result is then cast to T.
        return (T)new YAXLib.YAXSerializer(typeof(T), YAXLib.YAXExceptionHandlingPolicies.DoNotThrow).Deserialize(XmlData);
      }
      catch (Exception)
      {
        throw new Exception("Errore durante la lettura del xml.");
      }
    }

    /// <summary>
    /// Reads XmlData rather than writing it. The class used is one year ahead of AnnoRiferimento:
    /// 2020 selects CU_2021 and 2024 selects CU_2025. A year outside 2014–2024 matches no case, so
    /// TipoComunicazione and Certificazioni are left untouched.
    /// </summary>
    public void SetXmlData()
    {
      switch (AnnoRiferimento)
      {
        case 2014:
          {
            // Each branch follows the same steps; only the deserialized type differs.
            var cert = LoadFromXml<CU_2015>();
            TipoComunicazione = GetTipoComunicazione(cert.Sostituzione, cert.Annullamento);
            // Cast is deferred, so an element that does not implement ICUFornitore raises
            // InvalidCastException during ToList. This happens outside LoadFromXml's try block, so
            // it is not rewrapped.
            Certificazioni = cert.Certificazioni.Cast<ICUFornitore>().ToList();
            break;
          }
        case 2015:
          {
            var cert = LoadFromXml<CU_2016>();
            TipoComunicazione = GetTipoComunicazione(cert.Sostituzione, cert.Annullamento);
            Certificazioni = cert.Certificazioni.Cast<ICUFornitore>().ToList();
            break;
          }
        case 2016:
          {
            var cert = LoadFromXml<CU_2017>();
            TipoComunicazione = GetTipoComunicazione(cert.Sostituzione, cert.Annullamento);
            Certificazioni = cert.Certificazioni.Cast<ICUFornitore>().ToList();
            break;
          }
        case 2017:
          {
            var cert = LoadFromXml<CU_2018>();
            TipoComunicazione = GetTipoComunicazione(cert.Sostituzione, cert.Annullamento);
            Certificazioni = cert.Certificazioni.Cast<ICUFornitore>().ToList();
            break;
          }
        case 2018:
          {
            var cert = LoadFromXml<CU_2019>();
            TipoComunicazione = GetTipoComunicazione(cert.Sostituzione, cert.Annullamento);
            Certificazioni = cert.Certificazioni.Cast<ICUFornitore>().ToList();
            break;
          }
        case 2019:
          {
            var cert = LoadFromXml<CU_2020>();
            TipoComunicazione = GetTipoComunicazione(cert.Sostituzione, cert.Annullamento);
            Certificazioni = cert.Certificazioni.Cast<ICUFornitore>().ToList();
            break;
          }
        case 2020:
          {
            var cert = LoadFromXml<CU_2021>();
            TipoComunicazione = GetTipoComunicazione(cert.Sostituzione, cert.Annullamento);
            Certificazioni = cert.Certificazioni.Cast<ICUFornitore>().ToList();
            break;
          }
        case 2021:
          {
            var cert = LoadFromXml<CU_2022>();
            TipoComunicazione = GetTipoComunicazione(cert.Sostituzione, cert.Annullamento);
            Certificazioni = cert.Certificazioni.Cast<ICUFornitore>().ToList();
            break;
          }
        case 2022:
          {
            var cert = LoadFromXml<CU_2023>();
            TipoComunicazione = GetTipoComunicazione(cert.Sostituzione, cert.Annullamento);
            Certificazioni = cert.Certificazioni.Cast<ICUFornitore>().ToList();
            break;
          }
        case 2023:
          {
            var cert = LoadFromXml<CU_2024>();
            TipoComunicazione = GetTipoComunicazione(cert.Sostituzione, cert.Annullamento);
            Certificazioni = cert.Certificazioni.Cast<ICUFornitore>().ToList();
            break;
          }
        case 2024:
          {
            var cert = LoadFromXml<CU_2025>();
            TipoComunicazione = GetTipoComunicazione(cert.Sostituzione, cert.Annullamento);
            Certificazioni = cert.Certificazioni.Cast<ICUFornitore>().ToList();
            break;
          }

      }
    }

    /// <summary>
    /// Annullativa wins over Sostitutiva: (sostitutiva true, annullativa true) gives Annullativa,
    /// (true, false) gives Sostitutiva, and (false, false) gives Ordinaria.
    /// </summary>
    public TipoComunicazione GetTipoComunicazione(bool sostitutiva, bool annullativa)
    {
      if (annullativa)
      {
        return TipoComunicazione.Annullativa;
      }
      else if (sostitutiva)
      {
        return TipoComunicazione.Sostitutiva;
      }
      else
      {
        return TipoComunicazione.Ordinaria;
      }
    }

    /// <summary>
    /// Print form of the selection: "A;B;C" becomes "A", "B" and "C" joined by CRLF. Empty segments
    /// survive, so "A;;B" yields a blank line, and null or whitespace-only input gives an empty
    /// string.
    /// </summary>
    public string ConfigTipologiaFornitoreSelezionataStampa
    {
      get
      {
        if (string.IsNullOrWhiteSpace(ConfigTipologiaFornitoreSelezionata))
          return "";

        return string.Join("\r\n", ConfigTipologiaFornitoreSelezionata.Split(';'));
      }
    }

    /// <summary>
    /// Not stored by XPO; it keeps its default until SetXmlData assigns it.
    /// </summary>
    [NonPersistent]
    public TipoComunicazione TipoComunicazione { get; set; }

    /// <summary>
    /// Not stored by XPO; it is null until SetXmlData runs for a supported year, which assigns a
    /// fresh list cast from the deserialized certifications.
    /// </summary>
    [NonPersistent]
    public System.Collections.Generic.List<ICUFornitore> Certificazioni { get; set; }
  }
}
