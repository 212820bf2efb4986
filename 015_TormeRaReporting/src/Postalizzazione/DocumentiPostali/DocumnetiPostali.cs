/*
 * Enumerations for the options of a postal mailing job: print mode, who is billed, carrier and
 * envelope format. Each member carries two attributes. Description holds the display text, and
 * XmlDescription holds a short code. So one member has a name, an integer value, a label and a
 * code, and these four can differ from one another.
 */
using System;
using System.ComponentModel;
using TormeRa.Common.Attributes;
using TormeRa.Utils;

namespace TormeRa.Reporting.Postalizzazione.DocumentiPostali
{
    /// <summary>
    /// Schema di stampa - Stampa
    /// </summary>
    public enum DpStampa
    {
        /// <summary>
        /// Fronte is set to 0, and the members after it take 1 to 5 in declaration order, so
        /// reordering them would change their integer values.
        /// </summary>
        [Description( "Fronte" )]
        [XmlDescription( "f" )]
        Fronte = 0,
        [Description( "Fronte/Retro" )]
        [XmlDescription( "fr" )]
        FronteRetro,
        [Description( "Colore Fronte" )]
        [XmlDescription( "cf" )]
        ColoreFronte,
        [Description( "Colore Fronte/Retro" )]
        [XmlDescription( "cfr" )]
        ColoreFronteRetro,
        [Description( "Libro" )]
        [XmlDescription ( "l")]
        Libro,
        [Description( "Copertina" )]
        [XmlDescription( "cl" )]
        ColoreLibro,
    }

    /// <summary>
    /// Schema di stampa - Fatturazione
    /// </summary>
    public enum DpFatturazione
    {
        [Description( "Condominio" )]
        [XmlDescription( "condominio" )]
        Condominio,
        [Description( "Amministratore" )]
        [XmlDescription( "amministratore" )]
        Amministratore,
    }

    /// <summary>
    /// Schema di stampa - Vettore
    /// </summary>
    public enum DpVettore
    {
        /// <summary>
        /// Normale is labelled Poste Italiane and has value 0. In this enum, each member's
        /// XmlDescription code is its integer value written as text.
        /// </summary>
        [Description( "Poste Italiane" )]
        [XmlDescription( "0" )]
        Normale = 0,
        /// <summary>
        /// Marked Obsolete, so references to it are flagged, but it keeps the explicit value 1.
        /// </summary>
        [Description( "Nexive" )]
        [XmlDescription( "1" )]
        [Obsolete]
        Nexive = 1,
        [Description( "Sail Post" )]
        [XmlDescription( "3" )]
        [Obsolete]
        SailPost = 3,
        /// <summary>
        /// Takes 4 implicitly after SailPost = 3, and DocumentiPostali then takes 5. The values 2,
        /// 6 and 7 have no member here.
        /// </summary>
        [Description( "Posta Power" )]
        [XmlDescription( "4" )]
        PostaPower,
        [Description( "Documenti Postali" )]
        [XmlDescription( "5" )]
        DocumentiPostali,
        /// <summary>
        /// Explicitly 8, and its label reads espressa while the member name says Urgente.
        /// </summary>
        [Description( "Consegna unica espressa" )]
        [XmlDescription( "8" )]
        ConsegnaUnicaUrgente = 8,
        [Description( "Consegna UNICA" )]
        [XmlDescription( "9" )]
        ConsegnaManuale = 9
    }

    /// <summary>
    /// Formati di busta
    /// </summary>
    public enum DpBusta
    {
        /// <summary>
        /// DL is 0, C5 is 1 and C4 is 2. Here the XmlDescription code is the member name itself.
        /// </summary>
        [Description( "classica 11x23" )]
        [XmlDescription( "DL" )]
        DL = 0,
        [Description( "1/2 A4" )]
        [XmlDescription( "C5" )]
        C5,
        [Description( "A4 non piegata" )]
        [XmlDescription( "C4" )]
        C4
    }
}
