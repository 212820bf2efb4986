/*
 * Wraps the outbound HTTP calls made for one installation: a push gateway, a unified-login
 * endpoint, an invoice-deadline service and several H2 API routes for interventions,
 * communications and email, PEC or Aruba sending, plus a local CSV append of users to import. Each
 * H2 call follows the same order: SetToken, build the URL from the H2ApiEndpoint setting and the
 * installation id, send the database name in the Inner-InstallazioneContext header with the first
 * pair from GetToken, then post through HttpUtilities.Post. The installation identity lives in
 * _installazioneInfo, and overloads without an explicit database and id read it. Failure handling
 * differs by method: some return false or an error result, others log, rethrow or throw.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;
using System.Text;
using System.Threading.Tasks;
using CallApi.Dto;
using CallApi.Dto.Interfaces;
using CallApi.Utils;
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Segnalazioni;
using TormeRa.Core.Logging;
using TormeRa.Model.Scadenzario;
using TormeRa.Model.Scadenzario.Interventi;
using CsvHelper;
using Newtonsoft.Json;

namespace CallApi
{
    /// <summary>
    /// Inherits SetToken and GetToken from BaseApi; every H2 method here calls SetToken before
    /// reading GetToken.
    /// </summary>
    public class ClassCallAPI : BaseApi
    {
        private static readonly ILog _logger = LogProvider.GetCurrentClassLogger();


        /// <summary>
        /// Holds the database name and installation id for the parameterless overloads. It stays
        /// null after the default constructor until SetInstallazioneInfo runs. The four email and
        /// PEC senders dereference it without a check, so calling them while it is null throws
        /// NullReferenceException.
        /// </summary>
        private InstallazioneInfoDto _installazioneInfo { get; set; }
        public ClassCallAPI()
        {
        }

        /// <summary>
        /// Equivalent to the default constructor followed by SetInstallazioneInfo.
        /// </summary>
        public ClassCallAPI(string nomeDatabase, Guid idInstallazione)
        {
            SetInstallazioneInfo(nomeDatabase, idInstallazione);
        }

        public ClassCallAPI(InstallazioneInfoDto installazioneInfo)
        {
            _installazioneInfo = installazioneInfo;
        }

        //set installazione info
        public void SetInstallazioneInfo(string nomeDatabase, Guid idInstallazione)
        {
            // Replaces any previous value, so later calls on this instance target the new
            // installation.
            _installazioneInfo = new InstallazioneInfoDto(nomeDatabase, idInstallazione);
        }


        /// <summary>
        /// Returns true only when the gateway answers and its JSON reports Success. Any exception
        /// inside the try, including a non-2xx status (GetResponse throws WebException) or a null
        /// result from an empty body, yields false.
        /// </summary>
        public bool inviaPush(string Message, string[] TagsId, Guid[] EntityIds, string Tipo = "1", string DbName = "")
        {
            HttpWebRequest httpWebRequest;
            

            // Distinct runs before the null filter, so ["a", null, "a"] becomes ["a"]. This line
            // is outside the try, so a null TagsId throws ArgumentNullException to the caller
            // instead of returning false.
            var tags = TagsId.Distinct().Where(x => x != null).ToArray();
            string json =  JsonConvert.SerializeObject(new sendtotags
           {
               Message = Message,
               TagsIds = tags,
               ElratiaIds = EntityIds,
               Tipo = Tipo,
               DbName = DbName
           });
            
            try
            {
                // The AppSettings value wins; the literal URL is used only when the setting is
                // absent.
                httpWebRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["PushGatewayEndpoint"] ?? "https://push-gateway.example/API/v1/onesignal/sendtotags");
                httpWebRequest.Method = "POST";

                httpWebRequest.ContentType = "application/json";

                var data = Encoding.UTF8.GetBytes(json);
                // ContentLength must match the UTF-8 byte count, not the string length, because
                // multibyte characters take more than one byte.
                httpWebRequest.ContentLength = data.Length;
                using (var dataStream = httpWebRequest.GetRequestStream())
                {
                    dataStream.Write(data, 0, data.Length);
                }
                using (var res = httpWebRequest.GetResponse())
                {
                    using (var stream = res.GetResponseStream())
                    {
                        var result = JsonConvert.DeserializeObject<Example>(new StreamReader(stream, Encoding.UTF8).ReadToEnd());
                        return result.Success;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Contains no await: it blocks on Task.Wait, so it completes before returning and hands
        /// back an already finished task. Every exception, including the one raised for a negative
        /// server code, ends in the catch and becomes Error(-1, message).
        /// </summary>
        public async Task<LoginUnificataCommonResultDTO> LoginUnificataAbilitaAggiornaUtente(LinkedAccountUpdateInfoCompleteDto model)
        {
            try
            {
                // An ActionsModel with an empty Actions list is sent as null. If Actions itself is
                // null, Any throws and the catch returns an error result.
                if (model.ActionsModel != null && !model.ActionsModel.Actions.Any())
                    model.ActionsModel = null;

                SetToken();

                var handler = new HttpClientHandler();
                // Restricts this client to TLS 1.2.
                handler.SslProtocols = SslProtocols.Tls12;
                using (HttpClient client = new HttpClient(handler))
                {
                    var token = GetToken().FirstOrDefault();
                    // Uses only the first pair from GetToken as the authentication header.
                    client.DefaultRequestHeaders.Add(token.Key, token.Value);

                    var content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

                    var task = Task.Run(() => client.PostAsync(ConfigurationManager.AppSettings.Get("CommonAuthEndpoint") + "/user/linked-accounts/info-complete", content));
                    // Task.Wait wraps failures in AggregateException, so the message logged below
                    // is the aggregate's message, not the inner one.
                    task.Wait();
                    var result = task.Result;

                    if (result.IsSuccessStatusCode)
                    {
                        var task2 = Task.Run(() => result.Content.ReadAsStringAsync());
                        task2.Wait();

                        var res = JsonConvert.DeserializeObject<LoginUnificataCommonResultDTO>(task2.Result);
                        // A 2xx reply whose body carries a negative Code is treated as a failure.
                        // The throw lands in the local catch, so the caller receives Error(-1,
                        // res.Message) and the message is logged.
                        if (res.Code < 0)
                        {
                            throw new Exception(res.Message);
                        }

                        return res;
                    }

                    // Non-success HTTP statuses return the reason phrase without logging.
                    return LoginUnificataCommonResultDTO.Error(-1, result.ReasonPhrase);
                }
            }
            catch (Exception exception)
            {
                _logger.ErrorFormatWithStackTrace(exception.Message, 2);
                return LoginUnificataCommonResultDTO.Error(-1, exception.Message);
            }
        }

        /// <summary>
        /// Appends the users to a fixed CSV path and always returns true. IO errors, such as a
        /// missing C:\Temp folder, propagate to the caller.
        /// </summary>
        public bool InsertUser(List<UserSyncDTO> model)
        {
            var fileExists = File.Exists(@"C:\Temp\UtentiDaImportare.csv");


            // The header row is written only when the file does not exist yet, so repeated calls
            // add data rows under a single header.
            if (!fileExists)
            {
                using (FileStream fs = File.OpenWrite(@"C:\Temp\UtentiDaImportare.csv"))
                using (StreamWriter sw = new StreamWriter(fs))
                using (var writer = new CsvWriter(sw, CultureInfo.InvariantCulture, false))
                {
                    writer.WriteHeader<UserSyncDTO>();
                    writer.NextRecord();
                }

            }
                


            // Append mode places the new records after whatever the file already holds; an empty
            // list adds no data rows.
            using (FileStream fs = new FileStream(@"C:\Temp\UtentiDaImportare.csv", FileMode.Append))
            using (StreamWriter sw = new StreamWriter(fs))
            using (var writer = new CsvWriter(sw, CultureInfo.InvariantCulture, false))
            {
                writer.WriteRecords(model);

            }


            return true;


        }




        /// <summary>
        /// Performs a GET on the given URL and deserializes the body into StatoPagamentiDto. A
        /// non-2xx status surfaces as a WebException from GetResponse, and the catch passes every
        /// exception on to the caller.
        /// </summary>
        public StatoPagamentiDto getScadenzeFatture(string url)
        {
            try
            {
                HttpWebRequest httpWebRequest;

                httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                string key = ConfigurationManager.AppSettings["ScadenzeFattureKey"] ?? "ABC";
                httpWebRequest.Method = "GET";
                httpWebRequest.PreAuthenticate = true;
                // The key (setting ScadenzeFattureKey, "ABC" when it is missing) is sent as a Bearer
                // token on every request. PreAuthenticate has no effect on this manually added header.
                httpWebRequest.Headers.Add("Authorization", "Bearer " + key);
                httpWebRequest.ContentType = "application/json";

                using (var res = httpWebRequest.GetResponse())
                {
                    using (var stream = res.GetResponseStream())
                    {
                        // An empty body deserializes to null, and that null is returned as is.
                        var result = JsonConvert.DeserializeObject<StatoPagamentiDto>(new StreamReader(stream, Encoding.UTF8).ReadToEnd());
                        return result;
                    }
                }


            }
            catch (Exception e)
            {

                throw e;
            }
        }



        //blocco interventi
        public Result<bool> InserisciInterventoRegistroAttivita(string riferimento, string messaggio, TipoOrigineInterventoAttivita origine, Guid interventoId)
        {
            // Without installation info this returns false through Result's implicit conversion
            // from bool, and no request is made.
            if (_installazioneInfo == null)
                return false;

            return InserisciInterventoRegistroAttivita(riferimento, messaggio, origine, interventoId, _installazioneInfo.NomeDatabase, _installazioneInfo.Id);
        }

        public Result<bool> InserisciInterventoRegistroAttivita(string riferimento, string messaggio, TipoOrigineInterventoAttivita origine, Guid interventoId, string nomeDatabase, Guid idInstallazione)
        {
            SetToken();
            // The setting is concatenated directly with the route, so it is expected to end with a
            // slash; this applies to every H2 URL in this class.
            string url = $"{ConfigurationManager.AppSettings.Get("H2ApiEndpoint")}Intervento/installazioni/{idInstallazione}/interventi/inserisci-registro-attivita";

            // The database name travels in this header, while the installation id goes in the URL
            // path.
            var headers = new Dictionary<string, string>
            {
                { "Inner-InstallazioneContext", nomeDatabase },
            };

            var token = GetToken().FirstOrDefault();
            headers.Add(token.Key, token.Value);           

            var model = new InterventoRegistroAttivitaDto()
            {
                Intervento = interventoId,
                Descrizione = messaggio,
                Origine = origine,
                Riferimento = riferimento
            };

            return HttpUtilities.Post<bool>(url, model, headers);
        }

        public Result<List<Segnalazione>> InviaComunicazioniIntervento<T, U> (List<T> comunicazioni) where T : IComunicazioneInterventoDTO<U> where U : IAllegatoInterventoDTO
        {
            // Same guard as above: false is converted to the Result type and nothing is sent.
            if (_installazioneInfo == null)
                return false;

            return InviaComunicazioniIntervento<T, U>(comunicazioni, _installazioneInfo.NomeDatabase, _installazioneInfo.Id);
        }

        /// <summary>
        /// Maps each caller DTO into the API shape, with Destinatario, Condominio and Intervento
        /// taken from the caller's Id fields. Attachments are posted without their Contenuto. A
        /// null comunicazioni list throws from Select.
        /// </summary>
        public Result<List<Segnalazione>> InviaComunicazioniIntervento<T,U>(List<T> comunicazioni, string NomeDatabase, Guid IdInstallazione) where T:IComunicazioneInterventoDTO<U> where U : IAllegatoInterventoDTO
        {


            SetToken();

            var url = $"{ConfigurationManager.AppSettings.Get("H2ApiEndpoint")}Comunicazione/installazioni/{IdInstallazione}/intervento/invia-comunicazioni-intervento";

            var headers = new Dictionary<string, string>
            {
                { "Inner-InstallazioneContext", NomeDatabase },
            };

            var token = GetToken().FirstOrDefault();
            headers.Add(token.Key, token.Value);



            var model = comunicazioni.Select(x => new ComunicazioneInterventoApiDTO<U>
            {
                Id = Guid.Empty.ToString(),
                Data = DateTime.Now,
                InviaNotPush = x.InviaNotPush, 
                InviaComPec = x.InviaComPec,
                InviaComunicazione = x.InviaComunicazione,
                Inviata = x.Inviata,
                TipoDestinatario = x.TipoDestinatario,
                IdEntity = x.IdEntity,
                Destinatario = x.IdDestinatario,
                DestinatarioDescrizione = x.Destinatario,
                Condominio = x.IdCondominio,
                CondominioDescrizione = x.CondominioDescrizione,
                Email = x.Email,
                Pec = x.Pec,
                Oggetto = x.Oggetto,
                TestoComunicazione = x.TestoComunicazione,
                Intervento = x.IdIntervento,
                InterventoDescrizione = x.DescrizioneIntervento,
                Allegati = x.Allegati

            }).ToList();

           foreach(var dto in model)
            {
                // Clears Contenuto on each attachment of the mapped DTOs before posting; a null
                // Allegati list is skipped by the null-conditional.
                dto.Allegati?.ForEach(x=>x.Contenuto = null);
            }

            return HttpUtilities.Post<List<Segnalazione>>(url,model,headers);

        }


        /// <summary>
        /// Flattens the intervention and the action data into GenerazioneComunicazioneDto and posts
        /// it. An error Result is turned into an exception; warnings are returned unchanged.
        /// </summary>
        public Result<List<T>> GeneraComunicazioneIntervento<T>(DatiInterventoComunicazioni datiInterventoComunicazioni, string nomeDatabase, Guid idInstallazione, TipoOrigineInterventoAttivita origine = TipoOrigineInterventoAttivita.ELRATIA)
        {
            SetToken();
    
                // Intervento, Categoria, Condominio, Condominio.Studio and the three link
                // collections are dereferenced without null checks, so any of them being null
                // throws before a request is sent. Only the optional references below use ?.
                var intervento = datiInterventoComunicazioni.Intervento;

            var generazioneComunicazioneDto = new GenerazioneComunicazioneDto
            {
                Categoria = intervento.Categoria.Id,
                CommentoAzione = datiInterventoComunicazioni.Commento,
                Condominio = intervento.Condominio.Id,
                DataAvviso = intervento.DataAvviso,
                DataInserimento = intervento.DataInserimento,
                DescrizioneRichiesta = intervento.DescirizioneRichiesta,
                EmailAggiuntiva = intervento.EmailAggiuntive,
                Fornitore = intervento.Fornitore?.Id,
                HasCommento = !string.IsNullOrEmpty(datiInterventoComunicazioni.Commento),
                Gestore = intervento.Gestore?.Id,
                Intervento = intervento.Id,
                NumeroIntervento = intervento.NumeroIntervento,
                PrecedenteFornitore = datiInterventoComunicazioni.PrecedenteFornitore,
                PrecedenteGestore = datiInterventoComunicazioni.PrecedenteGestore,
                PrecedenteReferente = datiInterventoComunicazioni.PrecedenteReferente,
                Priorita = intervento.Priorita,
                Referente = intervento.Referente?.Id,
                RiferimentoParteComune = intervento.RiferimentoParteComune?.Id,
                RiferimentoUnita = intervento.RiferimentoUnita?.Id,
                SegnalanteFornitore = intervento.SegnalanteFornitore?.Id,
                SegnalanteOperatore = intervento.SegnalanteOperatore?.Id,
                SegnalanteSoggetto = intervento.SegnalanteSoggetto?.Id,
                SerieIntervento = intervento.SerieIntervento,
                SospendiNotifiche = intervento.SospendiNotifiche,
                Sottocategoria = intervento.Sottocategoria,
                Studio = intervento.Condominio.Studio.Id,
                UserActionName = datiInterventoComunicazioni.EsecutoreAzione,
                UserActionId = datiInterventoComunicazioni.EsecutoreAzioneId,
                VisbilitaCommentoAzione = datiInterventoComunicazioni.VisibilitaCommento,
                VisibilitaOggettoIntervento = intervento.Visibilita,
                InviaNotificaATuttiSoggettiCondominio = intervento.InviaNotificaATuttiSoggettiCondominio,
                Consiglieri = intervento.InterventoConsiglieri.Select(x => x.ConsigliereCondominio.Id).ToList(),
                Corpi = intervento.InterventoCorpi.Select(x => x.Corpo.Id).ToList(),
                Raggruppamenti = intervento.InterventoRaggruppamenti.Select(x => x.Raggruppamento.Id).ToList()
            };


            // The DTO is serialized to a JSON string and carried in JsonModel, so the request body
            // holds JSON nested inside a string property.
            var comunicazioniInterventoModel = new GenerazioneComunicazioneInterventoDto
            {
                JsonModel = JsonConvert.SerializeObject(generazioneComunicazioneDto)
            };

            // The URL already ends with '?', so qs is appended directly. For example, origine 2
            // and azione 5 produce
            // "...genera-comunicazioni-intervento?origineInterventoAttivita=2&azioneIntervento=5".
            var url = $"{ConfigurationManager.AppSettings.Get("H2ApiEndpoint")}Comunicazione/installazioni/{idInstallazione}/intervento/{intervento.Id}/genera-comunicazioni-intervento?";

            var qs = $"origineInterventoAttivita={(int)origine}";
            qs += $"&azioneIntervento={(int)datiInterventoComunicazioni.AzioneIntervento}";

            var headers = new Dictionary<string, string>
            {
                { "Inner-InstallazioneContext", nomeDatabase },
            };

            var token = GetToken().FirstOrDefault();
            headers.Add(token.Key, token.Value);


            var result = HttpUtilities.Post<List<T>>(url + qs, comunicazioniInterventoModel, headers);

            // Only errors throw here; a warning Result reaches the caller.
            if (result.IsError()) throw new Exception(result.Message);

            return result;
        }



        /// <summary>
        /// Sends an intervention email through the H2 email route. skipAruba and idUtente are
        /// forwarded to the server unchanged. Requires _installazioneInfo to be set.
        /// </summary>
        public Result<List<Segnalazione>> InviaEmailInterventi(Guid idStudio, string oggetto, List<string> indirizzi, ISuiteEmailMessageDTO message, string fromOperatoreElratia = null, Guid? idUtente = null, bool skipAruba = false)
        {
            SetToken();

            var url = $"{ConfigurationManager.AppSettings.Get("H2ApiEndpoint")}email/installazione/{_installazioneInfo.Id}/interventi/invia";

            var headers = new Dictionary<string, string>
            {
                { "Inner-InstallazioneContext", _installazioneInfo.NomeDatabase },
            };

            var token = GetToken().FirstOrDefault();
            headers.Add(token.Key, token.Value);

            var msg = new SuiteEmailMessageDTO(message);

            var model = new EmailInterventiDTO()
            {
                IdStudio = idStudio,
                Oggetto = oggetto,
                Message = msg,
                Indirizzi = indirizzi,
                IndirizzoOperatore = fromOperatoreElratia,
                IdUtente = idUtente,
                SkipAruba = skipAruba
            };

            var res = HttpUtilities.Post<List<Segnalazione>>(url, model, headers);

            // When the result is a warning or an error, each returned Segnalazione is logged. If
            // there are none, the generic message is logged only for errors, so a warning without
            // items is not logged.
            if (res.IsWarning() || res.IsError())
            {
                if (res.Item != null && res.Item.Any())
                {
                    foreach (var segnalazione in res.Item)
                    {
                        _logger?.ErrorFormatWithStackTrace($"{segnalazione.Categoria} {segnalazione.Messaggio}");
                    }
                }
                else if (res.IsError())
                {
                    _logger?.ErrorFormatWithStackTrace($"Errore {res.Message}");
                }
            }

            return res;
        }







        /// <summary>
        /// Same flow as InviaEmailInterventi, but posted to the Aruba route with EmailArubaDTO,
        /// which has no user id or skip flag.
        /// </summary>
        public Result<List<Segnalazione>> InviaAruba(Guid idStudio, string oggetto, List<string> indirizzi, ISuiteEmailMessageDTO message, string fromOperatoreElratia = null)
        {
            SetToken();

            var url = $"{ConfigurationManager.AppSettings.Get("H2ApiEndpoint")}comunicazione/installazione/{_installazioneInfo.Id}/aruba/invia";

            var headers = new Dictionary<string, string>
            {
                { "Inner-InstallazioneContext", _installazioneInfo.NomeDatabase },
            };

            var token = GetToken().FirstOrDefault();
            headers.Add(token.Key, token.Value);

            var msg = new SuiteEmailMessageDTO(message);

            var model = new EmailArubaDTO()
            {
                IdStudio = idStudio,
                Oggetto = oggetto,
                Message = msg,
                Indirizzi = indirizzi,
                IndirizzoOperatore = fromOperatoreElratia
            };

            var res = HttpUtilities.Post<List<Segnalazione>>(url, model, headers);

            // Logging rule as in InviaEmailInterventi: individual Segnalazioni first; otherwise
            // the message, and only on error.
            if (res.IsWarning() || res.IsError())
            {
                if (res.Item != null && res.Item.Any())
                {
                    foreach (var segnalazione in res.Item)
                    {
                        _logger?.ErrorFormatWithStackTrace($"{segnalazione.Categoria} {segnalazione.Messaggio}");
                    }
                }
                else if (res.IsError())
                {
                    _logger?.ErrorFormatWithStackTrace($"Errore {res.Message}");
                }
            }

            return res;
        }


        /// <summary>
        /// Sends a PEC through the comunicazione route with InviaPecDTO, which carries no operator
        /// address.
        /// </summary>
        public Result<List<Segnalazione>> InviaPec(Guid studio, string oggetto, List<string> indirizzi, ISuiteEmailMessageDTO message)
        {
            SetToken();

            var url = $"{ConfigurationManager.AppSettings.Get("H2ApiEndpoint")}comunicazione/installazione/{_installazioneInfo.Id}/pec/invia";

            var headers = new Dictionary<string, string>
            {
                { "Inner-InstallazioneContext", _installazioneInfo.NomeDatabase },
            };

            var token = GetToken().FirstOrDefault();
            headers.Add(token.Key, token.Value);

            var msg = new SuiteEmailMessageDTO(message);

            var model = new InviaPecDTO()
            {
                IdStudio = studio,
                Oggetto = oggetto,
                Message = msg,
                Indirizzi = indirizzi,
            };

            var res = HttpUtilities.Post<List<Segnalazione>>(url, model, headers);

            // Unlike the other senders, this one logs any non-blank message together with its code
            // even when Segnalazioni were also logged, for both warnings and errors.
            if (res.IsWarning() || res.IsError())
            {
                if (res.Item != null && res.Item.Any())
                {
                    foreach (var segnalazione in res.Item)
                    {
                        _logger?.ErrorFormatWithStackTrace($"{segnalazione.Categoria} {segnalazione.Messaggio}");
                    }
                }
                if (!string.IsNullOrWhiteSpace(res.Message))
                    _logger?.ErrorFormatWithStackTrace($"{res.Code} {res.Message}");
            }

            return res;
        }

        /// <summary>
        /// Same flow and logging rule as InviaEmailInterventi, posted to the traditional-email
        /// route without the Aruba skip flag.
        /// </summary>
        public Result<List<Segnalazione>> InviaEmailTradizionale(Guid idStudio, string oggetto, List<string> indirizzi, ISuiteEmailMessageDTO message, string fromOperatoreElratia = null, Guid? idUtente = null)
        {
            SetToken();

            var url = $"{ConfigurationManager.AppSettings.Get("H2ApiEndpoint")}email/installazione/{_installazioneInfo.Id}/tradizionale/invia";

            var headers = new Dictionary<string, string>
            {
                { "Inner-InstallazioneContext", _installazioneInfo.NomeDatabase },
            };

            var token = GetToken().FirstOrDefault();
            headers.Add(token.Key, token.Value);

            var msg = new SuiteEmailMessageDTO(message);

            var model = new EmailTradizionaleDTO()
            {
                IdStudio = idStudio,
                Oggetto = oggetto,
                Message = msg,
                Indirizzi = indirizzi,
                IndirizzoOperatore = fromOperatoreElratia,
                IdUtente = idUtente
            };

            // The Result is returned whatever its state; failures are only logged, never thrown.
            var res = HttpUtilities.Post<List<Segnalazione>>(url, model, headers);

            if (res.IsWarning() || res.IsError())
            {
                if (res.Item != null && res.Item.Any())
                {
                    foreach (var segnalazione in res.Item)
                    {
                        _logger?.ErrorFormatWithStackTrace($"{segnalazione.Categoria} {segnalazione.Messaggio}");
                    }
                }
                else if (res.IsError())
                {
                    _logger?.ErrorFormatWithStackTrace($"Errore {res.Message}");
                }
            }

            return res;
        }


    }
}
