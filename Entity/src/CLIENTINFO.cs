/*
 * Plain holder of a client version string and an integer authority value; unlike the bindable
 * classes, its setters raise no change notification.
 */
namespace Entity
{
    public class CLIENTINFO
    {
        private string clientVersion;
        private int clientAuthority;

        public string ClientVersion
        {
            get { return clientVersion; }
            set { clientVersion = value; }
        }
        public int ClientAuthority
        {
            get { return clientAuthority; }
            set { clientAuthority = value; }
        }
    }
}
