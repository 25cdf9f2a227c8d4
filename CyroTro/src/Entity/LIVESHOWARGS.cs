/*
 * Holds a name and a URL as two plain read-write properties, with no checks or defaults.
 */
namespace CyroTro.Entity
{
    public class LIVESHOWARGS
    {
        private string name;
        private string url;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        
        public string Url
        {
            get { return url; }
            set { url = value; }
        }
    }
}
