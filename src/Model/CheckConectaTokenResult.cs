namespace Galritec.Model
{
    public class CheckConectaTokenResult : GalritecApiResult
    {
        public string UserName { get; set; }

        /// <summary>
        /// A new token for the user; empty on first access, when none is made.
        /// </summary>
        public string Token { get; set; }
    }
}
