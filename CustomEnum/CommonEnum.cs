namespace CustomEnum
{
    public class CommonEnum
    {
        /// <summary>
        /// CLIENTINFO.ClientAuthority values; 0 is the one that the red style is shown for.
        /// </summary>
        public enum CLIENT_AUTHORITY
        {
            INTERNAL
        }
    }
}
