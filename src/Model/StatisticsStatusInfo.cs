/*
 * A message string with an integer Status; this type has no base result type.
 */
namespace Galritec.Model
{
    public class StatisticsStatusInfo
    {
        public string Message { get; set; }

        public int Status { get; set; }
    }
}
