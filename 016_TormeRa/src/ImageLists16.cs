/*
 * Supplies the application's shared icon sets as Windows Forms ImageList objects, each exposed by
 * a static property that has only a getter. Each property builds its list the first time it is
 * read: it sets 32-bit colour and the image size, adds the icons in a fixed order, stores the list
 * in its private static field, and returns that same instance on every later read. Every control
 * bound to one property therefore shares one list. Controls pick an image by its zero-based
 * position, so the order of the Add calls is what links a position to an icon. GetCustomImageList
 * works differently: it builds a new, uncached list from whatever bitmaps the caller passes.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace TormeRa
{
    public static class ImageLists16
    {
        /// <summary>
        /// Caches behind the properties below. Each field starts null, which its getter reads as
        /// "not built yet", and the getter assigns it on the first read. Nothing in this class sets
        /// a field back to null or disposes its list, so a built list stays for the rest of the
        /// process. A caller who disposes or edits a shared list affects every other user of it.
        /// </summary>
        private static ImageList _tipoGestione = null;
        private static ImageList _tipoCondominio = null;
        private static ImageList _statoGestione = null;
        private static ImageList _ruoloIntestatario = null;
        private static ImageList _ruoloIntestatarioRegistroAnagrafe = null;
        private static ImageList _baseTreeView = null;
        private static ImageList _tipoTabellaRiparto = null;
        private static ImageList _livelloSegnalazione = null;
        private static ImageList _tipoIntestatarioSubentro = null;
        private static ImageList _statoGenerico = null;
        private static ImageList _StatoFatturazioneDetrazioniFiscali = null;
        private static ImageList _TecnicoAmministratore = null;
        private static ImageList _tipologiaContatto = null;
        private static ImageList _statoMav = null;
        private static ImageList _stato896 = null;
        private static ImageList _modalitaComunicazioni = null;
        private static ImageList _livelloPriorita = null;
        private static ImageList _statoCertificazione = null;
        private static ImageList _tipoMovimentoCbi = null;
        private static ImageList _direzioneMovimentoCbi = null;
        private static ImageList _statoRinconciliazione = null;
        private static ImageList _statoRinconciliazioneEstesa = null;
        private static ImageList _versamenti = null;
        private static ImageList _categoriaModello = null;
        private static ImageList _statoEmailSoggetto = null;
        private static ImageList _tipoSoggetto = null;
        private static ImageList _statoRegistroAnagrafeUnitaImmobiliare = null;
        private static ImageList _segnalazioneSpesa = null;
        private static ImageList _tipoSollecito = null;
        private static ImageList _statoImpianti = null;
        private static ImageList _inviatosino = null;
        private static ImageList _statoNexi = null;
        private static ImageList _pagabile = null;
        private static ImageList _unitaSovrapposteImageList = null;
        private static ImageList _mobyPayPaymentResult = null;
        private static ImageList _mobypayStatoVersamento = null;
        private static ImageList _iconeScadenzario = null;
        private static ImageList _tipoScadenza = null;
        private static ImageList _prioritaScadenzario = null;
        private static ImageList _visibilitaIntervento = null;
        private static ImageList _visibilitaOggettoIntervento = null;
        private static ImageList _utilizzoUnita = null;
        private static ImageList _taskStatus = null;
        private static ImageList _statoFormula = null;
        private static ImageList _statoAssemblea = null;
        private static ImageList _tipologiaFornitore = null;
        private static ImageList _statoSollecitoRigaRiepilogoRateVersamenti = null;
        private static ImageList _statoSpesaF24 = null;
        private static ImageList _statoLiquidazione = null;
        private static ImageList _statoPratica = null;

        /// <summary>
        /// Three letter icons at positions 0, 1 and 2, in the order added: o, s, r.
        /// </summary>
        public static ImageList TipoGestione {
            get
            {
                // A null field means the list has not been built, so this block runs on the first
                // read; every later read skips straight to the return below.
                if (_tipoGestione == null)
                {
                    // Colour depth and size are set in the initializer, before any image is added,
                    // so every icon below is stored at 16 by 16 with 32-bit colour, which keeps
                    // per-pixel alpha.
                    _tipoGestione = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _tipoGestione.Images.Add(IconsLettere.o);
                    _tipoGestione.Images.Add(IconsLettere.s);
                    _tipoGestione.Images.Add(IconsLettere.r);
                }
                // Later reads return this same instance, so a change a caller makes through its
                // Images collection shows in every control that uses TipoGestione.
                return _tipoGestione;
            }
        }

        /// <summary>
        /// Two positions: CasaSingola at 0 and CaseMultiple at 1. Any index of 2 or more has no
        /// image in this list.
        /// </summary>
        public static ImageList TipoCondominio
        {
            get
            {
                if (_tipoCondominio == null)
                {
                    _tipoCondominio = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _tipoCondominio.Images.Add(Icons16.CasaSingola);
                    _tipoCondominio.Images.Add(Icons16.CaseMultiple);
                }
                return _tipoCondominio;
            }
        }

        /// <summary>
        /// Four positions: Aperto at 0, Chiuso at 1, and secure_alert at both 2 and 3, so an index
        /// of 2 or 3 draws the same icon. StatoPratica holds the same two icons as positions 0 and
        /// 1 here, but in the opposite order.
        /// </summary>
        public static ImageList StatoGestione
        {
            get
            {
                if (_statoGestione == null)
                {
                    _statoGestione = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoGestione.Images.Add(Icons16.Aperto);
                    _statoGestione.Images.Add(Icons16.Chiuso);
                    // The second secure_alert fills position 3 so that index exists. Removing it
                    // would leave index 3 without an image.
                    _statoGestione.Images.Add(Icons16.secure_alert);
                    _statoGestione.Images.Add(Icons16.secure_alert);
                }
                return _statoGestione;
            }
        }

        /// <summary>
        /// Seven letter icons at positions 0 to 6, starting with no_ruolo at 0 and ending with l at
        /// 6. RuoloIntestatarioRegistroAnagrafe repeats this exact sequence, so keep the two
        /// aligned when reordering either.
        /// </summary>
        public static ImageList RuoloIntestatario
        {
            get
            {
                if (_ruoloIntestatario == null)
                {
                    _ruoloIntestatario = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _ruoloIntestatario.Images.Add(IconsLettere.no_ruolo);
                    _ruoloIntestatario.Images.Add(IconsLettere.i);
                    _ruoloIntestatario.Images.Add(IconsLettere.p);
                    _ruoloIntestatario.Images.Add(IconsLettere.p_i);
                    _ruoloIntestatario.Images.Add(IconsLettere.u);
                    _ruoloIntestatario.Images.Add(IconsLettere.np);
                    _ruoloIntestatario.Images.Add(IconsLettere.l);
                }
                return _ruoloIntestatario;
            }
        }

        /// <summary>
        /// Uses the same lazy pattern written as an early return. If the cache is set it is
        /// returned at once; otherwise the list is built below and stored before the return. It is
        /// the only list here whose images are 14 pixels wide instead of 16.
        /// </summary>
        public static ImageList UnitaSovrapposteImageList
        {
            get
            {
                if (_unitaSovrapposteImageList != null)
                    return _unitaSovrapposteImageList;
                // ImageList stores each added image at ImageSize, so any icon below that isn't 14
                // by 16 is kept scaled to that size.
                _unitaSovrapposteImageList = new ImageList
                {
                    ColorDepth = ColorDepth.Depth32Bit,
                    ImageSize = new System.Drawing.Size(14, 16)
                };
                // Empty sits at position 0, followed by the red, green and yellow alerts at 1, 2
                // and 3. The colour order here differs from LivelloPriorita and the other flag
                // lists.
                _unitaSovrapposteImageList.Images.Add(Icons16.Empty);
                _unitaSovrapposteImageList.Images.Add(Icons16.Alert_Rosso);
                _unitaSovrapposteImageList.Images.Add(Icons16.Alert_Verde);
                _unitaSovrapposteImageList.Images.Add(Icons16.Alert_Giallo);
                return _unitaSovrapposteImageList;
            }
        }

        /// <summary>
        /// Positions 0 to 6 repeat RuoloIntestatario icon for icon, so the same index means the
        /// same letter in both lists. IconsLettere.a adds position 7, which only this list has.
        /// This is a separate ImageList instance with its own copies, not a reference to the other
        /// list.
        /// </summary>
        public static ImageList RuoloIntestatarioRegistroAnagrafe
        {
            get
            {
                if (_ruoloIntestatarioRegistroAnagrafe == null)
                {
                    _ruoloIntestatarioRegistroAnagrafe = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _ruoloIntestatarioRegistroAnagrafe.Images.Add(IconsLettere.no_ruolo);
                    _ruoloIntestatarioRegistroAnagrafe.Images.Add(IconsLettere.i);
                    _ruoloIntestatarioRegistroAnagrafe.Images.Add(IconsLettere.p);
                    _ruoloIntestatarioRegistroAnagrafe.Images.Add(IconsLettere.p_i);
                    _ruoloIntestatarioRegistroAnagrafe.Images.Add(IconsLettere.u);
                    _ruoloIntestatarioRegistroAnagrafe.Images.Add(IconsLettere.np);
                    _ruoloIntestatarioRegistroAnagrafe.Images.Add(IconsLettere.l);
                    _ruoloIntestatarioRegistroAnagrafe.Images.Add(IconsLettere.a);
                }
                return _ruoloIntestatarioRegistroAnagrafe;
            }
        }

        /// <summary>
        /// Three tree icons by position: Selected at 0, folder at 1, Document at 2.
        /// </summary>
        public static ImageList BaseTreeView
        {
            get
            {
                if (_baseTreeView == null)
                {
                    _baseTreeView = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _baseTreeView.Images.Add(Icons16.Selected);
                    _baseTreeView.Images.Add(Icons16.folder);
                    _baseTreeView.Images.Add(Icons16.Document);
                }
                return _baseTreeView;
            }

        }

        /// <summary>
        /// Eight positions with repeats: PieChart at 0 and 1, PieChartCalendar at 2, PedoneRosso at
        /// 3 and 4, PedoneVerde at 5 and 7, and Contatore at 6. The repeated adds keep every later
        /// position where it is. Dropping one of them would shift every icon after it down by one.
        /// </summary>
        public static ImageList TipoTabellaRiparto
        {
            get
            {
                if (_tipoTabellaRiparto == null)
                {
                    _tipoTabellaRiparto = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _tipoTabellaRiparto.Images.Add(Icons16.PieChart);
                    _tipoTabellaRiparto.Images.Add(Icons16.PieChart);
                    _tipoTabellaRiparto.Images.Add(Icons16.PieChartCalendar);
                    _tipoTabellaRiparto.Images.Add(Icons16.PedoneRosso);
                    _tipoTabellaRiparto.Images.Add(Icons16.PedoneRosso);
                    _tipoTabellaRiparto.Images.Add(Icons16.PedoneVerde);
                    _tipoTabellaRiparto.Images.Add(Icons16.Contatore);
                    _tipoTabellaRiparto.Images.Add(Icons16.PedoneVerde);
                }
                return _tipoTabellaRiparto;
            }
        }

        /// <summary>
        /// Three positions in rising order of severity by icon name: Informazione at 0, Warning at
        /// 1, Errore at 2.
        /// </summary>
        public static ImageList LivelloSegnalazione
        {
            get
            {
                if (_livelloSegnalazione == null)
                {
                    _livelloSegnalazione = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _livelloSegnalazione.Images.Add(Icons16.Informazione);
                    _livelloSegnalazione.Images.Add(Icons16.Warning);
                    _livelloSegnalazione.Images.Add(Icons16.Errore);
                }
                return _livelloSegnalazione;
            }
        }


        /// <summary>
        /// Uscita at 0, Ingresso at 1, NuovoIngresso at 2.
        /// </summary>
        public static ImageList TipoIntestatarioSubentro
        {
            get
            {
                if (_tipoIntestatarioSubentro == null)
                {
                    _tipoIntestatarioSubentro = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _tipoIntestatarioSubentro.Images.Add(Icons16.Uscita);
                    _tipoIntestatarioSubentro.Images.Add(Icons16.Ingresso);
                    _tipoIntestatarioSubentro.Images.Add(Icons16.NuovoIngresso);
                }
                return _tipoIntestatarioSubentro;
            }
        }

        /// <summary>
        /// Empty at 0, then the green, yellow, red and chequered flags at 1 to 4. StatoSpesaF24
        /// builds the identical sequence as a separate list.
        /// </summary>
        public static ImageList StatoGenerico
        {
            get
            {
                if (_statoGenerico == null)
                {
                    _statoGenerico = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoGenerico.Images.Add(Icons16.Empty);
                    _statoGenerico.Images.Add(Icons16.FlagVerde);
                    _statoGenerico.Images.Add(Icons16.FlagGialla);
                    _statoGenerico.Images.Add(Icons16.FlagRossa);
                    _statoGenerico.Images.Add(Icons16.FlagScacchi);
                }
                return _statoGenerico;
            }
        }

        /// <summary>
        /// Empty at 0, then the yellow flag at 1 and the green flag at 2. This is the reverse of
        /// StatoGenerico, where green is 1 and yellow is 2, so the same index shows a different
        /// colour in each list.
        /// </summary>
        public static ImageList StatoFatturazioneDetrazioniFiscali
        {
            get
            {
                if (_StatoFatturazioneDetrazioniFiscali == null)
                {
                    _StatoFatturazioneDetrazioniFiscali = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _StatoFatturazioneDetrazioniFiscali.Images.Add(Icons16.Empty);
                    _StatoFatturazioneDetrazioniFiscali.Images.Add(Icons16.FlagGialla);
                    _StatoFatturazioneDetrazioniFiscali.Images.Add(Icons16.FlagVerde);
                }
                return _StatoFatturazioneDetrazioniFiscali;
            }
        }

        /// <summary>
        /// Three positions: red flag at 0, green flag at 1, and red again at 2, so indices 0 and 2
        /// look the same.
        /// </summary>
        public static ImageList InviatoSiNo
        {
            get
            {
                if (_inviatosino == null)
                {
                    _inviatosino = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _inviatosino.Images.Add(Icons16.FlagRossa);
                    _inviatosino.Images.Add(Icons16.FlagVerde);
                    _inviatosino.Images.Add(Icons16.FlagRossa);
                }
                return _inviatosino;
            }
        }
        /// <summary>
        /// Empty at 0, intervento at 1, Dipendente at 2.
        /// </summary>
        public static ImageList TecnicoAmministratore
        {
            get
            {
                if (_TecnicoAmministratore == null)
                {
                    _TecnicoAmministratore = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _TecnicoAmministratore.Images.Add(Icons16.Empty);
                    _TecnicoAmministratore.Images.Add(Icons16.intervento);
                    _TecnicoAmministratore.Images.Add(Icons16.Dipendente);
                }
                return _TecnicoAmministratore;
            }
        }

        /// <summary>
        /// Empty at 0, green flag at 1, red flag at 2.
        /// </summary>
        public static ImageList StatoCertificazione
        {
            get
            {
                if (_statoCertificazione == null)
                {
                    _statoCertificazione = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoCertificazione.Images.Add(Icons16.Empty);
                    _statoCertificazione.Images.Add(Icons16.FlagVerde);
                    _statoCertificazione.Images.Add(Icons16.FlagRossa);
                }
                return _statoCertificazione;
            }
        }

        /// <summary>
        /// Eight contact icons at positions 0 to 7: CasaSingola, MobilePhone, Fax, Email, Www,
        /// Skype, ContattoGenerico, EmailEPec. Email sits at 3 here but at 1 in StatoEmailSoggetto
        /// and ModalitaComunicazioni, so an index from this list can't be used with those lists.
        /// </summary>
        public static ImageList TipologiaContatto
        {
            get
            {
                if (_tipologiaContatto == null)
                {
                    _tipologiaContatto = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _tipologiaContatto.Images.Add(Icons16.CasaSingola);
                    _tipologiaContatto.Images.Add(Icons16.MobilePhone);
                    _tipologiaContatto.Images.Add(Icons16.Fax);
                    _tipologiaContatto.Images.Add(Icons16.Email);
                    _tipologiaContatto.Images.Add(Icons16.Www);
                    _tipologiaContatto.Images.Add(Icons16.Skype);
                    _tipologiaContatto.Images.Add(Icons16.ContattoGenerico);
                    _tipologiaContatto.Images.Add(Icons16.EmailEPec);
                }
                return _tipologiaContatto;

            }
        }

        /// <summary>
        /// Seven flag positions: white at 0, blue at 1, red at 2, 3 and 5, green at 4, yellow at 6.
        /// For example, an index of 5 draws the red flag, the same as 2 and 3.
        /// </summary>
        public static ImageList StatoMav
        {
            get
            {
                if(_statoMav == null)
                {
                    _statoMav = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoMav.Images.Add(Icons16.FlagBianca);
                    _statoMav.Images.Add(Icons16.FlagBlue);
                    _statoMav.Images.Add(Icons16.FlagRossa);
                    _statoMav.Images.Add(Icons16.FlagRossa);
                    _statoMav.Images.Add(Icons16.FlagVerde);
                    _statoMav.Images.Add(Icons16.FlagRossa);
                    _statoMav.Images.Add(Icons16.FlagGialla);
                }
                return _statoMav;
            }
        }

        /// <summary>
        /// Same seven icons in the same order as StatoMav, built as a separate list. Changing the
        /// order in one does not change the other.
        /// </summary>
        public static ImageList Stato896
        {
            get
            {
                if(_stato896 == null)
                {
                    _stato896 = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _stato896.Images.Add(Icons16.FlagBianca);
                    _stato896.Images.Add(Icons16.FlagBlue);
                    _stato896.Images.Add(Icons16.FlagRossa);
                    _stato896.Images.Add(Icons16.FlagRossa);
                    _stato896.Images.Add(Icons16.FlagVerde);
                    _stato896.Images.Add(Icons16.FlagRossa);
                    _stato896.Images.Add(Icons16.FlagGialla);
                }
                return _stato896;
            }
        }

        /// <summary>
        /// Four positions: plain mobypay16 at 0, then yellow at 1, green at 2, red at 3.
        /// </summary>
        public static ImageList MobyPayPaymentResult
        {
            get
            {
                if(_mobyPayPaymentResult == null)
                {
                    _mobyPayPaymentResult = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _mobyPayPaymentResult.Images.Add(Icons16.mobypay16);
                    _mobyPayPaymentResult.Images.Add(Icons16.mobypay_yellow16);
                    _mobyPayPaymentResult.Images.Add(Icons16.mobypay_green16);
                    _mobyPayPaymentResult.Images.Add(Icons16.mobypay_red16);

                }
                return _mobyPayPaymentResult;
            }
        }
        /// <summary>
        /// Empty at 0, yellow at 1, red at 2, green at 3. Red and green are swapped compared with
        /// MobyPayPaymentResult, where green is 2 and red is 3.
        /// </summary>
        public static ImageList MobypayStatoVersamento
        {
            get
            {
                if (_mobypayStatoVersamento == null)
                {
                    _mobypayStatoVersamento = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _mobypayStatoVersamento.Images.Add(Icons16.Empty);
                    _mobypayStatoVersamento.Images.Add(Icons16.mobypay_yellow16);
                    _mobypayStatoVersamento.Images.Add(Icons16.mobypay_red16);
                    _mobypayStatoVersamento.Images.Add(Icons16.mobypay_green16);
                }
                return _mobypayStatoVersamento;
            }
        }

        /// <summary>
        /// Five positions: Print at 0, Email at 1, MobilePhone at 2, transport_customer at 3,
        /// cancel at 4.
        /// </summary>
        public static ImageList ModalitaComunicazioni
        {
            get
            {
                if(_modalitaComunicazioni == null)
                {
                    _modalitaComunicazioni = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _modalitaComunicazioni.Images.Add(Icons16.Print);
                    _modalitaComunicazioni.Images.Add(Icons16.Email);
                    _modalitaComunicazioni.Images.Add(Icons16.MobilePhone);
                    _modalitaComunicazioni.Images.Add(Icons16.transport_customer);
                    _modalitaComunicazioni.Images.Add(Icons16.cancel);
                }
                return _modalitaComunicazioni;
            }
        }

        /// <summary>
        /// Two positions: Next at 0, Informazione at 1.
        /// </summary>
        public static ImageList TipoMovimentoCbi
        {
            get
            {
                if (_tipoMovimentoCbi == null)
                {
                    _tipoMovimentoCbi = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _tipoMovimentoCbi.Images.Add(Icons16.Next);
                    _tipoMovimentoCbi.Images.Add(Icons16.Informazione);
                }
                return _tipoMovimentoCbi;
            }
        }

        /// <summary>
        /// Three positions: saldo at 0, entrata at 1, uscita at 2.
        /// </summary>
        public static ImageList DirezioneMovimentoCbi
        {
            get
            {
                if (_direzioneMovimentoCbi == null)
                {
                    _direzioneMovimentoCbi = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _direzioneMovimentoCbi.Images.Add(Icons16.movimento_cbi_saldo);
                    _direzioneMovimentoCbi.Images.Add(Icons16.movimento_cbi_entrata);
                    _direzioneMovimentoCbi.Images.Add(Icons16.movimento_cbi_uscita);
                }
                return _direzioneMovimentoCbi;
            }
        }

        /// <summary>
        /// Builds a new 16 by 16, 32-bit list from the given bitmaps and caches nothing. Each call
        /// returns a separate ImageList that the caller owns and can dispose without touching the
        /// shared lists. Called with no arguments, params passes an empty array and the result is
        /// an empty list.
        /// </summary>
        public static ImageList GetCustomImageList(params System.Drawing.Bitmap[] images)
        {
            var ret = new ImageList
            {
                ColorDepth = ColorDepth.Depth32Bit,
                ImageSize = new System.Drawing.Size(16, 16)
            };
            // AddRange keeps argument order, so GetCustomImageList(a, b, c) puts a at 0, b at 1
            // and c at 2.
            ret.Images.AddRange(images);
            return ret;
        }

        /// <summary>
        /// Empty at 0, then green, yellow and red flags at 1, 2 and 3.
        /// StatoSollecitoRigaRiepilogoRateVersamenti and StatoLiquidazione build the identical
        /// sequence as separate lists.
        /// </summary>
        public static ImageList LivelloPriorita
        {
            get
            {
                if (_livelloPriorita == null)
                {
                    _livelloPriorita = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _livelloPriorita.Images.Add(Icons16.Empty);
                    _livelloPriorita.Images.Add(Icons16.FlagVerde);
                    _livelloPriorita.Images.Add(Icons16.FlagGialla);
                    _livelloPriorita.Images.Add(Icons16.FlagRossa);
                }
                return _livelloPriorita;
            }
        }
        /// <summary>
        /// Four positions: nessuna at 0, ok at 1, warning at 2, errore at 3.
        /// </summary>
        public static ImageList StatoRiconciliazione
        {
            get
            {
                if (_statoRinconciliazione == null)
                {
                    _statoRinconciliazione = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoRinconciliazione.Images.Add(Icons16.riconciliazione_nessuna);
                    _statoRinconciliazione.Images.Add(Icons16.riconciliazione_ok);
                    _statoRinconciliazione.Images.Add(Icons16.riconciliazione_warning);
                    _statoRinconciliazione.Images.Add(Icons16.riconciliazione_errore);
                }
                return _statoRinconciliazione;
            }
        }

        /// <summary>
        /// Positions 0 to 3 match StatoRiconciliazione icon for icon; sospesa adds position 4. An
        /// index of 4 therefore has an image only in this extended list.
        /// </summary>
        public static ImageList StatoRiconciliazioneEstesa
        {
            get
            {
                if(_statoRinconciliazioneEstesa == null)
                {
                    _statoRinconciliazioneEstesa = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoRinconciliazioneEstesa.Images.Add(Icons16.riconciliazione_nessuna);
                    _statoRinconciliazioneEstesa.Images.Add(Icons16.riconciliazione_ok);
                    _statoRinconciliazioneEstesa.Images.Add(Icons16.riconciliazione_warning);
                    _statoRinconciliazioneEstesa.Images.Add(Icons16.riconciliazione_errore);
                    _statoRinconciliazioneEstesa.Images.Add(Icons16.riconciliazione_sospesa);
                }
                return _statoRinconciliazioneEstesa;
            }
        }
        /// <summary>
        /// Two positions: Toolbox at 0, Details at 1.
        /// </summary>
        public static ImageList CategoriaModello
        {
            get
            {
                if(_categoriaModello == null)
                {
                    _categoriaModello = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _categoriaModello.Images.Add(Icons16.Toolbox);
                    _categoriaModello.Images.Add(Icons16.Details);
                }
                return _categoriaModello;
            }
        }

        /// <summary>
        /// Empty at 0, then Email at 1, EmailPec at 2, EmailEPec at 3.
        /// </summary>
        public static ImageList StatoEmailSoggetto
        {
            get
            {
                if(_statoEmailSoggetto == null)
                {
                    _statoEmailSoggetto = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoEmailSoggetto.Images.Add(Icons16.Empty);
                    _statoEmailSoggetto.Images.Add(Icons16.Email);
                    _statoEmailSoggetto.Images.Add(Icons16.EmailPec);
                    _statoEmailSoggetto.Images.Add(Icons16.EmailEPec);
                }
                return _statoEmailSoggetto;
            }
        }

        /// <summary>
        /// Two letter icons: reale at 0, virtuale at 1.
        /// </summary>
        public static ImageList TipoSoggetto
        {
            get
            {
                if(_tipoSoggetto == null)
                {
                    _tipoSoggetto = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _tipoSoggetto.Images.Add(IconsLettere.reale);
                    _tipoSoggetto.Images.Add(IconsLettere.virtuale);
                }
                return _tipoSoggetto;
            }
        }

        /// <summary>
        /// Empty at 0, then yellow at 1, red at 2, green at 3. The colour order differs from both
        /// StatoGenerico and LivelloPriorita.
        /// </summary>
        public static ImageList StatoRegistroAnagrafeUnitaImmobiliare
        {
            get
            {
                if(_statoRegistroAnagrafeUnitaImmobiliare == null)
                {
                    _statoRegistroAnagrafeUnitaImmobiliare = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoRegistroAnagrafeUnitaImmobiliare.Images.Add(Icons16.Empty);
                    _statoRegistroAnagrafeUnitaImmobiliare.Images.Add(Icons16.FlagGialla);
                    _statoRegistroAnagrafeUnitaImmobiliare.Images.Add(Icons16.FlagRossa);
                    _statoRegistroAnagrafeUnitaImmobiliare.Images.Add(Icons16.FlagVerde);
                }
                return _statoRegistroAnagrafeUnitaImmobiliare;
            }
        }

        /// <summary>
        /// Empty at 0, Warning at 1, error2 at 2.
        /// </summary>
        public static ImageList SegnalazioneSpesa
        {
            get
            {
                if(_segnalazioneSpesa == null)
                {
                    _segnalazioneSpesa = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _segnalazioneSpesa.Images.Add(Icons16.Empty);
                    _segnalazioneSpesa.Images.Add(Icons16.Warning);
                    _segnalazioneSpesa.Images.Add(Icons16.error2);
                }
                return _segnalazioneSpesa;
            }
        }

        /// <summary>
        /// Three flags with no Empty entry, so position 0 is already the green flag, followed by
        /// yellow at 1 and red at 2.
        /// </summary>
        public static ImageList TipoSollecito
        {
            get
            {
                if(_tipoSollecito == null)
                {
                    _tipoSollecito = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _tipoSollecito.Images.Add(Icons16.FlagVerde);
                    _tipoSollecito.Images.Add(Icons16.FlagGialla);
                    _tipoSollecito.Images.Add(Icons16.FlagRossa);

                }
                return _tipoSollecito;
            }
        }

        /// <summary>
        /// Three positions: delete at 0, autocertificazione at 1, Ok at 2.
        /// </summary>
        public static ImageList StatoImpianti
        {
            get
            {
                if(_statoImpianti == null)
                {
                    _statoImpianti = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoImpianti.Images.Add(Icons16.delete);
                    _statoImpianti.Images.Add(Icons16.autocertificazione);
                    _statoImpianti.Images.Add(Icons16.Ok);
                }
                return _statoImpianti;
            }
            
        }

        /// <summary>
        /// The only list here filled from a single strip image instead of one Add per icon.
        /// </summary>
        public static ImageList IconeScadenzario
        {
            get
            {
                if(_iconeScadenzario == null)
                {
                    _iconeScadenzario = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    // AddStrip cuts the strip into tiles of ImageSize from left to right, so a
                    // strip 160 pixels wide gives ten icons at positions 0 to 9. The strip must be
                    // 16 pixels high and a multiple of 16 wide, or AddStrip throws
                    // ArgumentException.
                    _iconeScadenzario.Images.AddStrip(ImageStrips.categorieinterventi);
                }
                return _iconeScadenzario;
            }
        }
        /// <summary>
        /// Two positions: scadenza at 0, intervento at 1.
        /// </summary>
        public static ImageList TipoScadenza
        {
            get
            {
                if (_tipoScadenza==null)
                {
                    _tipoScadenza = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _tipoScadenza.Images.Add(Icons16.scadenza);
                    _tipoScadenza.Images.Add(Icons16.intervento);
                }
                return _tipoScadenza;
            }
        }
        /// <summary>
        /// Five positions: Empty at 0, then white, green, yellow and red flags at 1 to 4. The
        /// coloured flags sit one place later than in LivelloPriorita because of the extra white
        /// flag.
        /// </summary>
        public static ImageList PrioritaScadenzario
        {
            get
            {
                if (_prioritaScadenzario==null)
                {
                    _prioritaScadenzario = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _prioritaScadenzario.Images.Add(Icons16.Empty);
                    _prioritaScadenzario.Images.Add(Icons16.FlagBianca);
                    _prioritaScadenzario.Images.Add(Icons16.FlagVerde);
                    _prioritaScadenzario.Images.Add(Icons16.FlagGialla);
                    _prioritaScadenzario.Images.Add(Icons16.FlagRossa);
                }
                return _prioritaScadenzario;
            }
        }
        /// <summary>
        /// Three positions: intervento_pubblico at 0, intervento_personale at 1, intervento_privato
        /// at 2.
        /// </summary>
        public static ImageList VisibilitaIntervento
        {
            get
            {
                if (_visibilitaIntervento==null)
                {

                    _visibilitaIntervento = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _visibilitaIntervento.Images.Add(Icons16.intervento_pubblico);
                    _visibilitaIntervento.Images.Add(Icons16.intervento_personale);
                    _visibilitaIntervento.Images.Add(Icons16.intervento_privato);
                }
                return _visibilitaIntervento;
            }
        }
        /// <summary>
        /// Three letter icons: i at 0, f at 1, p at 2.
        /// </summary>
        public static ImageList VisibilitaOggettoIntervento
        {
            get
            {
                if (_visibilitaOggettoIntervento==null)
                {
                    _visibilitaOggettoIntervento = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _visibilitaOggettoIntervento.Images.Add(IconsLettere.i);
                    _visibilitaOggettoIntervento.Images.Add(IconsLettere.f);
                    _visibilitaOggettoIntervento.Images.Add(IconsLettere.p);
                }
                return _visibilitaOggettoIntervento;
            }
            
        }

        /// <summary>
        /// Two letter icons: abitativo at 0, commerciale at 1.
        /// </summary>
        public static ImageList UtilizzoUnita
        {
            get
            {
                if (_utilizzoUnita == null)
                {
                    _utilizzoUnita = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _utilizzoUnita.Images.Add(IconsLettere.abitativo);
                    _utilizzoUnita.Images.Add(IconsLettere.commerciale);
                }
                return _utilizzoUnita;
            }
        }

        /// <summary>
        /// Five flags with no Empty entry: white at 0, green at 1, yellow at 2, red at 3, blue at
        /// 4.
        /// </summary>
        public static ImageList TaskStatus
        {
            get
            {
                if (_taskStatus == null)
                {
                    _taskStatus = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _taskStatus.Images.Add(Icons16.FlagBianca);
                    _taskStatus.Images.Add(Icons16.FlagVerde);
                    _taskStatus.Images.Add(Icons16.FlagGialla);
                    _taskStatus.Images.Add(Icons16.FlagRossa);
                    _taskStatus.Images.Add(Icons16.FlagBlue);
                    
                }
                return _taskStatus;
            }

        }
        
        /// <summary>
        /// Empty at 0, Formula at 1, error2 at 2. error2 is also at position 2 in
        /// SegnalazioneSpesa.
        /// </summary>
        public static ImageList StatoFormula
        {
            get
            {
                if (_statoFormula == null)
                {
                    _statoFormula = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoFormula.Images.Add(Icons16.Empty);
                    _statoFormula.Images.Add(Icons16.Formula);
                    _statoFormula.Images.Add(Icons16.error2);
                }
                return _statoFormula;
            }

        }

        /// <summary>
        /// Five positions: Empty at 0, white at 1, blue at 2, and the green flag at both 3 and 4,
        /// so those two indices look the same.
        /// </summary>
        public static ImageList StatoAssemblea
        {
            get
            {
                if (_statoAssemblea == null)
                {
                    _statoAssemblea = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoAssemblea.Images.Add(Icons16.Empty);
                    _statoAssemblea.Images.Add(Icons16.FlagBianca);
                    _statoAssemblea.Images.Add(Icons16.FlagBlue);
                    _statoAssemblea.Images.Add(Icons16.FlagVerde);
                    _statoAssemblea.Images.Add(Icons16.FlagVerde);
                }
                return _statoAssemblea;
            }

        }

        /// <summary>
        /// Two letter icons: s at 0, i at 1.
        /// </summary>
        public static ImageList TipologiaFornitore
        {
            get
            {
                if (_tipologiaFornitore == null)
                {
                    _tipologiaFornitore = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _tipologiaFornitore.Images.Add(IconsLettere.s);
                    _tipologiaFornitore.Images.Add(IconsLettere.i);
                }
                return _tipologiaFornitore;
            }
        }

        /// <summary>
        /// Empty at 0, green at 1, yellow at 2, red at 3, the same sequence as LivelloPriorita.
        /// </summary>
        public static ImageList StatoSollecitoRigaRiepilogoRateVersamenti
        {
            get
            {
                if (_statoSollecitoRigaRiepilogoRateVersamenti == null)
                {
                    _statoSollecitoRigaRiepilogoRateVersamenti = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoSollecitoRigaRiepilogoRateVersamenti.Images.Add(Icons16.Empty);
                    _statoSollecitoRigaRiepilogoRateVersamenti.Images.Add(Icons16.FlagVerde);
                    _statoSollecitoRigaRiepilogoRateVersamenti.Images.Add(Icons16.FlagGialla);
                    _statoSollecitoRigaRiepilogoRateVersamenti.Images.Add(Icons16.FlagRossa);
                }
                return _statoSollecitoRigaRiepilogoRateVersamenti;
            }
        }
        /// <summary>
        /// Empty at 0, then green, yellow, red and chequered flags at 1 to 4, matching
        /// StatoGenerico position for position.
        /// </summary>
        public static ImageList StatoSpesaF24
        {
            get
            {
                if (_statoSpesaF24 == null)
                {
                    _statoSpesaF24 = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoSpesaF24.Images.Add(Icons16.Empty);
                    _statoSpesaF24.Images.Add(Icons16.FlagVerde);
                    _statoSpesaF24.Images.Add(Icons16.FlagGialla);
                    _statoSpesaF24.Images.Add(Icons16.FlagRossa);
                    _statoSpesaF24.Images.Add(Icons16.FlagScacchi);
                }
                return _statoSpesaF24;
            }
            
        }
        /// <summary>
        /// Empty at 0, green at 1, yellow at 2, red at 3.
        /// </summary>
        public static ImageList StatoLiquidazione
        {
            get
            {
                if (_statoLiquidazione == null)
                {
                    _statoLiquidazione = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoLiquidazione.Images.Add(Icons16.Empty);
                    _statoLiquidazione.Images.Add(Icons16.FlagVerde);
                    _statoLiquidazione.Images.Add(Icons16.FlagGialla);
                    _statoLiquidazione.Images.Add(Icons16.FlagRossa);
                }
                return _statoLiquidazione;
            }
        }

        /// <summary>
        /// Three positions: red flag at 0, green flag at 1, Banca at 2.
        /// </summary>
        public static ImageList StatoNexi
        {
            get
            {
                if (_statoNexi == null)
                {
                    _statoNexi = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoNexi.Images.Add(Icons16.FlagRossa);
                    _statoNexi.Images.Add(Icons16.FlagVerde);
                    _statoNexi.Images.Add(Icons16.Banca);
                }
                return _statoNexi;
            }
        }
        /// <summary>
        /// Two positions: Empty at 0 and Rata at 1. An index of 1 is the only one that draws an
        /// icon other than Empty.
        /// </summary>
        public static ImageList Pagabile
        {
            get
            {
                if (_pagabile == null)
                {
                    _pagabile = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _pagabile.Images.Add(Icons16.Empty);
                    _pagabile.Images.Add(Icons16.Rata);
                }
                return _pagabile;
            }
            
        }
         /// <summary>
         /// Two positions: Chiuso at 0 and Aperto at 1. This is the reverse of StatoGestione, which
         /// puts Aperto at 0 and Chiuso at 1, so an index taken from one list shows the other icon
         /// in the other list.
         /// </summary>
         public static ImageList StatoPratica
        {
            get
            {
                if (_statoPratica == null)
                {
                    _statoPratica = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = new System.Drawing.Size(16, 16)
                    };
                    _statoPratica.Images.Add(Icons16.Chiuso);
                    _statoPratica.Images.Add(Icons16.Aperto);
                }
                return _statoPratica;
            }
        }
    }
}
