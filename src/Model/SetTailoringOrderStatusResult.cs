/*
 * Adds no members; it is GalritecApiResult under its own name.
 */
namespace Galritec.Model
{
    public class SetTailoringOrderStatusResult : GalritecApiResult
    {
    }
}
