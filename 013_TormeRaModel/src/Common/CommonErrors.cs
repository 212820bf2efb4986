/*
 * Italian validation messages: Length(1, 50) yields "Deve essere compreso tra 1 e 50.", and
 * NOTNULL returns a fixed text.
 */
namespace TormeRa.Model.Common
{
    public static class CommonErrors
    {
        public static string NOTNULL
        {
            get
            {
                return "Deve essere compilato.";
            }
        }

        public static string Length(int minValue, int maxValue)
            => string.Format("Deve essere compreso tra {0} e {1}.", minValue, maxValue);

        public static string GreaterThanOrEqualTo(int minValue)
            => string.Format("Deve essere maggiore di {0}.", minValue);
    }
}
