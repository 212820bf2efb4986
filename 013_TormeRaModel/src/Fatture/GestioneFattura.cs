/*
 * How an invoice is handled: normal (the default 0), exclude or include.
 */
namespace TormeRa.Model.Fatture
{
    public enum GestioneFattura { 
    Normale = 0,
    Escludi = 1,
    Includi = 2    
    }
}
