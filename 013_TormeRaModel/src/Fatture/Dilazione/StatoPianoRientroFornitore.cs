/*
 * State of a supplier repayment plan: prepared (0, the default) or confirmed (1).
 */
namespace TormeRa.Model.Fatture.Dilazione
{
	public enum StatoPianoRientroFornitore
	{
		Preparato = 0, 
		Confermato = 1
	}
}
