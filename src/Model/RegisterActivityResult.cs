namespace Galritec.Model
{
    public class RegisterActivityResult : GalritecApiResult
    {
        /// <summary>
        /// Id of the customer activity registered (CustomerActivityDetail.Id).
        /// </summary>
        public int Id { get; set; }
    }
}
