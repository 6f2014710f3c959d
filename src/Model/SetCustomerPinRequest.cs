/*
 * Declares no members, so instances carry no data of their own.
 */
namespace Galritec.Model
{
    public class SetCustomerPinRequest
    {
    }
}
