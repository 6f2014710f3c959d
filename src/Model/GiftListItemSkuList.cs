namespace Galritec.Model
{
    public class GiftListItemSkuList
    {
    }
}
