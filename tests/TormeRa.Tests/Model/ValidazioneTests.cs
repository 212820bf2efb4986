/*
 * Checks that entities are validated through ValidatorFactory by their runtime type, and that the
 * same rules reach editors one property at a time through GetPropertyError. The second test
 * decodes an IBAN into a condominium account and sees a short ABI flagged. It then commits and
 * reloads the account to find the fund created when the account is saved.
 */
using System.Linq;
using DevExpress.Xpo;
using DevExpress.XtraEditors.DXErrorProvider;
using TormeRa.Common.Validation;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.CertificazioniBeniImmobili;
using TormeRa.Model.Condomini;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// MO2: entities are checked by the validator named in their [Validator] attribute, found through
    /// ValidatorFactory and shown to editors through IDXDataErrorInfo.
    /// </summary>
    public class ValidazioneTests
    {
        /// <summary>
        /// One data layer for both units of work in a test, so the reload in the second sees what
        /// the first committed.
        /// </summary>
        readonly IDataLayer _dl = ModelDb.Crea();

        [Fact]
        public void MO2_ValidatoreDaAttributo()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                // Descrizione and Indirizzo are left unset and the year is negative, while a
                // cadastral income of 10 is accepted.
                var cert = new CertificazioneBeniImmobili(uow) { AnnoCertificazione = -1, RenditaCatastale = 10 };
                var result = ValidatorFactory.Current.GetValidator(cert.GetType()).Validate(cert);

                Assert.False(result.IsValid);
                var campi = result.Errors.Select(e => e.PropertyName).ToList();
                Assert.Contains("Descrizione", campi);
                Assert.Contains("AnnoCertificazione", campi);
                Assert.Contains("Indirizzo", campi);
                Assert.DoesNotContain("RenditaCatastale", campi);

                // The same rules reach an editor through IDXDataErrorInfo, one property at a time.
                var info = new ErrorInfo();
                // An empty ErrorText after GetPropertyError means the property has no error.
                cert.GetPropertyError("Descrizione", info);
                Assert.NotEqual(string.Empty, info.ErrorText);
                info = new ErrorInfo();
                cert.GetPropertyError("RenditaCatastale", info);
                Assert.Equal(string.Empty, info.ErrorText);
            }
        }

        [Fact]
        public void ContoCorrente_LunghezzeEFondoAlSalvataggio()
        {
            Guid id;
            using (var uow = new UnitOfWork(_dl))
            {
                var condominio = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                var conto = new ContoCorrenteCondominio(uow) { Condominio = condominio, Istituto = "Banca Test" };
                // The IBAN is written in space-separated groups and still decodes into a valid
                // account.
                conto.DecodificaCodiceIban("IT60 X054 2811 1010 0000 0123 456");
                Assert.True(ValidatorFactory.Current.GetValidator(conto.GetType()).Validate(conto).IsValid);

                // A three-digit ABI, where five digits are expected, is reported through the
                // property error.
                conto.Abi = "054";
                var info = new ErrorInfo();
                conto.GetPropertyError("Abi", info);
                Assert.NotEqual(string.Empty, info.ErrorText);

                // Restored to five digits before the commit.
                conto.Abi = "05428";
                uow.CommitChanges();
                id = conto.Id;
            }

            using (var uow = new UnitOfWork(_dl))
            {
                // Loaded in a new unit of work, so the fund checked below was saved along with the
                // account.
                var conto = uow.GetObjectByKey<ContoCorrenteCondominio>(id);
                // Saving the account gives its building a fund named after bank and account number.
                var fondo = conto.Condominio.Fondi.Single();
                // Built from Istituto, " c/c " and the 12-digit account number taken from the
                // IBAN.
                Assert.Equal("Banca Test c/c 000000123456", fondo.Descrizione);
                Assert.Same(fondo, conto.Fondo);
            }
        }
    }
}
