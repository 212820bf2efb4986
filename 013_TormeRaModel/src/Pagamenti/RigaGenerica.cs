/*
 * Abstract, non-persistent base for payment rows holding a credit and a debit amount, with their
 * net exposed two ways.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;

namespace TormeRa.Model.Pagamenti
{
    [NonPersistent]
    public abstract class RigaGenerica : ConvertedEntity<Guid>
    {
        /// <summary>
        /// The alias lets XPO evaluate the net inside criteria and queries; the getter asks XPO to
        /// evaluate the same expression for this object.
        /// </summary>
        [PersistentAlias("ImportoDebito - ImportoCredito")]
        public decimal NettoRiga => Convert.ToDecimal(EvaluateAlias("NettoRiga"));

        /// <summary>
        /// Computes the same net directly from the fields: debit 150 and credit 40 give 110, and
        /// credit above debit gives a negative result.
        /// </summary>
        public decimal GetNettoRiga()
        {
            return ImportoDebito - ImportoCredito;
        }

        public RigaGenerica()
        {

        }

        public RigaGenerica(Session session) : base(session)
        {

        }

		[DisplayName("ImportoCredito")]
		public decimal ImportoCredito {
			get { return _importoCredito; }
			set { SetPropertyValue("ImportoCredito", ref _importoCredito, value); }
		}

		[DisplayName("ImportoDebito")]
		public decimal ImportoDebito {
			get { return _importoDebito; }
			set { SetPropertyValue("ImportoDebito", ref _importoDebito, value); }
		}

		#region Private fields
		decimal _importoCredito;
		decimal _importoDebito;
		#endregion
    }

    public class RigaGenericaValidator<T> : AbstractValidator<T> where T : RigaGenerica
    {
        public RigaGenericaValidator()
        {
        }
    }
}
