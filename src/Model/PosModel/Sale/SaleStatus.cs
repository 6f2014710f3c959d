/*
 * Value and text pair set by its only constructor, with public setters that allow later changes.
 */
namespace Galritec.Model.PosModel.Sale
{
    public class SaleStatus
    {
        public SaleStatus(int pValue, string pText)
        {
            Value = pValue;
            Text = pText;
        }

        public string Text { get; set; }

        public int Value { get; set; }
    }
}
