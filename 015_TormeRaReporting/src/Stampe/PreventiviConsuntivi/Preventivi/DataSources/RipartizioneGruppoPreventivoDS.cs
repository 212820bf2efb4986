using TormeRa.Model.Gestioni.PreventiviConsuntivi;


namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources
{
    /// <summary>
    /// Grouping key for the breakdown; two instances with the same type, category and grouping
    /// compare equal.
    /// </summary>
    public class RipartizioneGruppoPreventivoDS
    {
        public TipoRaggruppamentoPreventivoConsuntivo Tipo { get; set; }
        public string Categoria { get; set; }
        public string Raggruppamento { get; set; }


        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal keys share a hash; a null
        /// Raggruppamento or Categoria hashes as zero.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 13;
                hash = (hash * 7) + Tipo.GetHashCode();
                hash = (hash * 7) + (Raggruppamento == null ? 0 : Raggruppamento.GetHashCode());
                hash = (hash * 7) + (Categoria == null ? 0 : Categoria.GetHashCode());

               return hash;
            }


        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            var other = obj as RipartizioneGruppoPreventivoDS;
            if (other == null) return false;

            return (Tipo == other.Tipo && Raggruppamento == other.Raggruppamento && Categoria == other.Categoria);

        }
    }
}
