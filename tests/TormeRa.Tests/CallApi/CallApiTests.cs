/*
 * Integration tests for ClassCallAPI, H2ProxyService and MobypayApi. The tests call them against
 * HTTP servers on the loopback address and check two things: the value each client returns, and
 * the requests those servers kept, read back through Outbox.Durante. Each server request is a JSON
 * object with Kind, InstallazioneContext and Body, so a test can check what was sent, in what
 * order and for which context. One test starts its own HttpListener instead, to read the
 * Authorization header the client sends.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CallApi;
using CallApi.Dto;
using CallApi.Dto.Interfaces;
using CallApi.Mobypay;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TormeRa.Common.Enums;
using TormeRa.Dto.H2Api;
using TormeRa.Dto.MobyPay;
using TormeRa.Mail;
using TormeRa.Model.Scadenzario.Interventi;

namespace TormeRa.Tests.CallApi
{
    /// <summary>001 clients against the company API, proxy and Mobypay stand-ins (tests/servers.sh, App.config).</summary>
    public class CallApiTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these ids are fresh per test; _studio is
        /// what the clients send as IdStudio.
        /// </summary>
        readonly Guid _studio = Guid.NewGuid(), _installazione = Guid.NewGuid();

        /// <summary>
        /// Minimal IAllegatoInterventoDTO that lets the generic InviaComunicazioniIntervento be
        /// called; CA1 sets only NomeFile, Estensione and Contenuto.
        /// </summary>
        class Allegato : IAllegatoInterventoDTO
        {
            public string NomeFile { get; set; }
            public string Estensione { get; set; }
            public long Dimensione { get; set; }
            public VisibilitaOggettoIntervento Visibilita { get; set; }
            public byte[] Contenuto { get; set; }
            public string DimensioneF => Dimensione + " B";
            public Guid? IdDoc { get; set; }
        }

        /// <summary>
        /// Concrete IComunicazioneInterventoDTO&lt;Allegato&gt;; CA1 sets only Destinatario,
        /// InviaComunicazione, Email, Oggetto and Allegati.
        /// </summary>
        class Comunicazione : IComunicazioneInterventoDTO<Allegato>
        {
            public bool Inviata { get; set; }
            public bool InviaComunicazione { get; set; }
            public bool InviaComPec { get; set; }
            public TipoFiguraIntervento TipoDestinatario { get; set; }
            public string Destinatario { get; set; }
            public string IdDestinatario { get; set; }
            public Guid? IdEntity { get; set; }
            public string IdCondominio { get; set; }
            public string CondominioDescrizione { get; set; }
            public bool InviaNotPush { get; set; }
            public string Email { get; set; }
            public string Pec { get; set; }
            public string Oggetto { get; set; }
            public string TestoComunicazione { get; set; }
            public string IdIntervento { get; set; }
            public string DescrizioneIntervento { get; set; }
            public List<Allegato> Allegati { get; set; }
        }

        [Fact]
        public void CA1_EmailInterventiEPushVersoApi()
        {
            // The first argument is the context name that requests carry as InstallazioneContext,
            // checked below on the first six requests.
            var api = new ClassCallAPI("studio_ca1", _installazione);
            var msg = new SuiteEmailMessage("Avviso rata", "Gentile condomino, la rata scade il 30/06.", "rossi@studio.example");
            var a = new List<string> { "rossi@studio.example" };
            // Bianchi has an address and one attachment; Verdi has an empty Email, and the call
            // reports a warning whose single message names Verdi Luca.
            var comunicazioni = new List<Comunicazione>
            {
                new Comunicazione { Destinatario = "Bianchi Anna", InviaComunicazione = true, Email = "bianchi@studio.example", Oggetto = "Intervento 12",
                    Allegati = new List<Allegato> { new Allegato { NomeFile = "foto", Estensione = ".jpg", Contenuto = new byte[] { 1, 2 } } } },
                new Comunicazione { Destinatario = "Verdi Luca", InviaComunicazione = true, Email = "", Oggetto = "Intervento 12" },
            };
            Result<List<TormeRa.Common.Segnalazioni.Segnalazione>> esitoComunicazioni = null;

            // The calls run inside Durante so the requests kept meanwhile come back in arrival
            // order; the Kind list below expects exactly one request per call, in call order.
            var ricevute = Outbox.Durante(() =>
            {
                Assert.True(api.InviaEmailTradizionale(_studio, msg.Oggetto, a, msg, "studio@studio.example").IsOk());
                Assert.True(api.InviaAruba(_studio, msg.Oggetto, a, msg).IsOk());
                Assert.True(api.InviaPec(_studio, msg.Oggetto, new List<string> { "rossi@pec.studio.example" }, msg).IsOk());
                // With skipAruba: true the call is recorded once, as kind interventi, carrying the
                // operator address as IndirizzoOperatore.
                Assert.True(api.InviaEmailInterventi(_studio, "Intervento 12", a, msg, "interventi@studio.example", skipAruba: true).IsOk());
                Assert.True(api.InserisciInterventoRegistroAttivita("INT-12", "Sopralluogo eseguito", TipoOrigineInterventoAttivita.ELRATIA, Guid.NewGuid()).Item);
                esitoComunicazioni = api.InviaComunicazioniIntervento<Comunicazione, Allegato>(comunicazioni);
                // The tags contain a null and a duplicate; the request is expected to carry
                // condominio-7 once and no null.
                Assert.True(api.inviaPush("Nuovo avviso", new[] { "condominio-7", null, "condominio-7" }, new[] { Guid.NewGuid() }));
            });

            Assert.Equal(new[] { "tradizionale", "aruba", "pec", "interventi", "registro-attivita", "comunicazioni-intervento", "push" },
                ricevute.Select(r => (string)r["Kind"]));
            // Take(6) leaves out the push request, whose InstallazioneContext is not checked.
            Assert.All(ricevute.Take(6), r => Assert.Equal("studio_ca1", (string)r["InstallazioneContext"]));
            Assert.Equal(_studio.ToString(), (string)ricevute[0]["Body"]["IdStudio"]);
            Assert.Equal(msg.BodyText, (string)ricevute[0]["Body"]["Message"]["BodyText"]);
            Assert.Equal("interventi@studio.example", (string)ricevute[3]["Body"]["IndirizzoOperatore"]);
            // attachment contents are not sent, only their metadata
            Assert.Equal(JTokenType.Null, ricevute[5]["Body"][0]["Allegati"][0]["Contenuto"].Type);
            Assert.True(esitoComunicazioni.IsWarning());
            Assert.Contains("Verdi Luca", esitoComunicazioni.Item.Single().Messaggio);
            Assert.Equal(new[] { "condominio-7" }, ricevute[6]["Body"]["TagsIds"].Values<string>());
        }

        [Fact]
        public void CA2_ProxyFatturePassiveEMav()
        {
            // The random suffix keeps the name unique, so a file left by an earlier run cannot
            // satisfy the Contains check.
            var nome = "IT01234567890_" + Guid.NewGuid().ToString("N").Substring(0, 5) + ".xml";
            // Files placed under Outbox.Servers/invoices are what the proxy lists as passive
            // invoices and serves for download.
            File.WriteAllText(Path.Combine(Outbox.Servers, "invoices", nome), "<FatturaElettronica versione=\"FPR12\"/>");
            var proxy = new H2ProxyService();

            Assert.False(string.IsNullOrEmpty(proxy.GetAccessToken().token));
            Assert.Contains(proxy.GetPassiveInvoice<JArray>("{}"), f => (string)f["nomeFile"] == nome);
            // The download names the file by nomeFile; the response body must be the exact text
            // written above, and using disposes the response.
            using (var risposta = proxy.ChiamaApiPostDownload(JsonConvert.SerializeObject(new { nomeFile = nome })))
                Assert.Equal("<FatturaElettronica versione=\"FPR12\"/>", risposta.Content.ReadAsStringAsync().Result);

            JObject mav = null;
            // Only the MAV creation runs inside Durante, so exactly one request is recorded; its
            // payload must match the one serialized here, and the answer must hold a 17-character
            // codiceMav.
            var ricevute = Outbox.Durante(() => mav = proxy.CreaMAVOnlineNoDoc<JObject>(JsonConvert.SerializeObject(new IntesaRequestDto { payload = "rata 3 Rossi" })));
            Assert.Equal(17, ((string)mav["codiceMav"]).Length);
            Assert.Equal("rata 3 Rossi", (string)ricevute.Single()["Body"]["payload"]);
        }

        [Fact]
        public void CA3_MobypayCheckoutBollettaNonPagata()
        {
            var moby = new MobypayApi();
            // SetToken must come before the other calls: TokenRifiutato_NessunInvio shows that
            // without it they are answered Unauthorized.
            moby.SetToken();
            Assert.StartsWith("http://127.0.0.1:5101/mobypay/checkout/", moby.GetCheckoutUrl(_studio, _installazione).Item.CheckoutUrl);
            Assert.True(moby.SetAccessToken(_studio, _installazione));

            // One checkout with one payer and one bill; the created bill must come back unpaid,
            // with the payer id and checkout reference copied from the request.
            var bolletta = moby.CreateBill(new MobyPayCreateRequestItem
            {
                Checkouts = new List<MobypayCheckout> { new MobypayCheckout {
                    Payer = new MobypayPayer { PayerId = "ROSSI-1", Name = "Rossi Mario" },
                    Bills = new List<MobypayBill> { new MobypayBill { Amount = 120.5f, CheckoutReference = "RATA-3", Currency = "EUR" } } } }
            }).Item.Bills.Single();
            Assert.Equal("unpaid", bolletta.State);
            Assert.Equal("RATA-3", bolletta.CheckoutReference);
            Assert.Equal("ROSSI-1", bolletta.PayerId);

            // Deleting the same bill twice: the first answer is OK and the second NOT FOUND.
            Assert.Equal("OK", moby.DeleteBill(bolletta.BillNumber).Item.Error);
            Assert.Equal("NOT FOUND", moby.DeleteBill(bolletta.BillNumber).Item.Error);
            Assert.True(moby.SendUpdate(new MobyPayReceiveUpdateDto { DbName = "studio_ca3", Json = "{\"state\":\"paid\"}" }).Item);
        }

        [Fact]
        public void ScadenzeFatture_ChiaveDaImpostazioni()
        {
            // the bearer key comes from ScadenzeFattureKey in App.config
            var porta = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            porta.Start();
            var url = $"http://127.0.0.1:{((System.Net.IPEndPoint)porta.LocalEndpoint).Port}/scadenze/";
            porta.Stop();
            using (var server = new System.Net.HttpListener())
            {
                server.Prefixes.Add(url);
                server.Start();
                string autorizzazione = null;
                // The background task serves exactly one request: it records the Authorization
                // header and answers with no client and an empty invoice list.
                var risposta = System.Threading.Tasks.Task.Run(() =>
                {
                    var c = server.GetContext();
                    autorizzazione = c.Request.Headers["Authorization"];
                    var corpo = System.Text.Encoding.UTF8.GetBytes("{\"ClienteDto\":null,\"ElencoFattureAttiveDto\":[]}");
                    c.Response.OutputStream.Write(corpo, 0, corpo.Length);
                    c.Response.Close();
                });

                // The parameterless ClassCallAPI is used, so the bearer checked below comes from
                // its configuration rather than from an argument.
                Assert.Empty(new ClassCallAPI().getScadenzeFatture(url).ElencoFattureAttiveDto);
                // Waiting on the server task ensures autorizzazione has been assigned before it is
                // compared.
                risposta.Wait();
                Assert.Equal("Bearer scadenze-key", autorizzazione);
            }
        }

        [Fact]
        public void TokenRifiutato_NessunInvio()
        {
            // without SetToken the client sends an empty bearer: the API answers 401 and keeps nothing
            var moby = new MobypayApi();
            Result<bool> esito = null;
            var ricevute = Outbox.Durante(() => esito = moby.SendUpdate(new MobyPayReceiveUpdateDto { DbName = "studio_ca3", Json = "{}" }));
            Assert.True(esito.IsError());
            Assert.Equal("Unauthorized", esito.Message);
            Assert.Empty(ricevute);
            // Without a token SetAccessToken also returns false.
            Assert.False(moby.SetAccessToken(_studio, _installazione));
        }
    }
}
