/*
 * Holds, for a printout, one payment share made after a management period ended. It records who
 * paid, the share's amount and the description of the period it was booked to, wrapped in the
 * nested GestioneDto.
 */
using FileHelpers;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.Versamenti;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi.Dto
{
    public class VersamentoOltreGestioneDto
    {
	    public VersamentoOltreGestioneDto() { }

	    /// <summary>
	    /// Reads the payer through info.Versamento, so both info and its Versamento must be set.
	    /// </summary>
	    public VersamentoOltreGestioneDto(RipartizioneVersamento info, Gestione gestione)
	    {            
            this.EffettuatoDa = info.Versamento.EffettuatoDa;
            this.Importo      = info.Importo;            
            this.Gestione     = new GestioneDto(gestione.Descrizione);
	    }

        public string EffettuatoDa { get; set; }
        public decimal Importo { get; set; }
        
        public GestioneDto Gestione { get; set; }

        public class GestioneDto
        {
            public GestioneDto(string descrizione)
            {
                this.Descrizione = descrizione;
            }
            public string Descrizione { get; set; }
        }
    }
}
