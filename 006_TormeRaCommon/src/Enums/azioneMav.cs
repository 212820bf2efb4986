/*
 * Defines MAV result-receiving actions, each with display text.
 */
using System.ComponentModel; 
namespace TormeRa.Common.Enums
{
	public enum AzioneMav
	{
		[Description("Ricezione Esiti Mav")]
		BASE = 0,
		[Description("Ricezione Esiti Mav Banca Sondrio")]
		BANCA_SONDRIO = 1,
		[Description("Ricezione Esiti Mav Banca Intesa")]
		BANCA_INTESA = 2
	}
}
