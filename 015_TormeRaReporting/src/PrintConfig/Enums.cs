/*
 * Print configuration enums for page orientation, owner and tenant role filtering, header style
 * and paper size. Several of them carry Description labels for display.
 */
using System.ComponentModel;

namespace TormeRa.Reporting.PrintConfig
{
    /// <summary>
    /// Orientamento della pagina
    /// </summary>
    public enum OrientamentoPagina
    {
        /// <summary>
        /// Verticale is 0 and Orizzontale is 1 by implicit numbering.
        /// </summary>
        Verticale,
        Orizzontale
    }

    /// <summary>
    /// Enum dell'accorpamento di proprietari e inquilini
    /// </summary>
    #region AccorpamentoPerRuoloPropInq

    public enum AccorpamentoPerRuoloPropInq
    {
        [Description( "Nessun filtro" )]
        NessunFiltro = 0,
        [Description( "Stampa solo proprietari" )]
        SoloProprietari = 1,
        [Description( "Stampa solo inquilini" )]
        SoloInquilini = 2
    }

    #endregion

    /// <summary>
    /// Repeats the three members of AccorpamentoPerRuoloPropInq with the same numbers. It adds
    /// value 3, which prints owners with the tenant share merged into theirs.
    /// </summary>
    public enum AccorpamentoPerRuolo
    {
        [Description( "Nessun filtro" )]
        NessunFiltro = 0,
        [Description( "Stampa solo proprietari" )]
        SoloProprietari = 1,
        [Description( "Stampa solo inquilini" )]
        SoloInquilini = 2,
        [Description( "Stampa proprietari accorpando quota inquilini" )]
        SoloProprietariConQuotaInquilino = 3

    }

    /// <summary>
    /// In both header enums No is 0. Here Logo is 1 and Grafica is 2.
    /// </summary>
    public enum TipoIntestazioneStudio
    {
        No = 0,
        Logo = 1,
        Grafica = 2
    }

    public enum TipoIntestazioneCondominio
    {
        No = 0,
        Normale = 1
    }

    public enum FormatoCarta
    {
        A4,
        A3,
    }
}
