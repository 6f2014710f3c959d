/*
 * Declares an empty type tagged "ProcessImage"; it carries no data members.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("ProcessImage")]
    public class ProcessImageRequest
    {
    }
}
