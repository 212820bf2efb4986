/*
 * A read-only view of a certification record: identifier, display name, three amounts, deadlines,
 * tax code, operation kind and reason. CU_2020_Certificazione implements it.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU
{
    using System;
    using System.Collections.Generic;

    public interface ICUFornitore
    {
        Guid IdFornitore { get; }

        string Denominazione { get; }

        decimal AmmontareLordoCorrisposto { get; }

        decimal Imponibile { get; }

        decimal RitenuteAcconto { get; }

        List<CUDatiScadenza> Scadenze { get; }

        string CodiceFiscale { get; }

        TipoOperazione? TipoOperazione { get; }

        string Causale { get; }
    }
}
