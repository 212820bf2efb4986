/*
 * Applies three bulk defaults through the unit of work. Every StatoPatrimoniale moves to
 * Dettagliata mode, every CategoriaIntervento gets fixed deadline days per priority, and every
 * Operatore is marked MultiStudio. Each query is loaded with ToList so that List.ForEach can run
 * over it.
 */
using System.Linq;
using TormeRa.Common;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Scadenzario;
using TormeRa.Model.Scadenzario.Interventi;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2016
{
    public class DbUpgrade20160211 : IDbUpgrade
    {
        public double Versione => 20160211.2;

        public void Execute(UnitOfWork uow)
        {
            uow.Query<StatoPatrimoniale>().ToList().ForEach(x => x.ModalitaDebitiCrediti = ModalitaDebitiCrediti.Dettagliata);
            
            uow.Query<CategoriaIntervento>().ToList().ForEach(x =>
            {
                // The days shrink as priority rises, from 365 for none down to 1 for urgent.
                x.GiorniScadenzaNessuna = 365;
                x.GiorniScadenzaBassa = 15;
                x.GiorniScadenzaNormale = 5;
                x.GiorniScadenzaAlta = 3;
                x.GiorniScadenzaUrgente = 1;
            });

            uow.Query<Operatore>().ToList().ForEach(x =>
            {
                x.MultiStudio = true;
            });
        }
    }
}
