/*
 * Byte enum of phone kinds numbered 1 to 5; Sms is 5.
 */
namespace Galritec.Model
{
    public enum PhoneTypeEnum : byte
    {
        Residencial = 1,

        Celular,

        Comercial,

        Outros,

        Sms
    }
}
