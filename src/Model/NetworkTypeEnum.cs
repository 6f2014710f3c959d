/*
 * Byte enum of network kinds numbered 1 to 5; Other is 5.
 */
namespace Galritec.Model
{
    public enum NetworkTypeEnum : byte
    {
        Email = 1,

        Facebook,

        Instagram,

        Twitter,

        Other
    }
}
