
/*
 * Splits MdDeliveryType values into two groups: SEND_POSTA, with eight values including Sms, and
 * SEND_MAIL, with Email and EmailPec. Both arrays are static and shared by every caller.
 */
namespace TormeRa.ImportExport.Import.Fatture.Multidialogo
{
    public class MdDeliveryTypeUtils
    {

        public static MdDeliveryType[] SEND_POSTA = {MdDeliveryType.Prioritaria, MdDeliveryType.Raccomandata, MdDeliveryType.RaccomandataAr, 
            MdDeliveryType.Raccomandata1, MdDeliveryType.Raccomandata1Ar, MdDeliveryType.Prioritaria1, MdDeliveryType.MultiBox, MdDeliveryType.Sms};

        public static MdDeliveryType[] SEND_MAIL = {MdDeliveryType.Email, MdDeliveryType.EmailPec};

    }
}
