/*
 * Carries an integer code, a UTF-8 flag and a string payload as plain read-write properties;
 * nothing here checks or converts them.
 */
namespace CyroTro.Entity
{
    public class PIPEDATA
    {
        private int code;

        public int Code
        {
            get { return code; }
            set { code = value; }
        }

        private bool utf8;

        public bool Utf8
        {
            get { return utf8; }
            set { utf8 = value; }
        }

        private string data;

        public string Data
        {
            get { return data; }
            set { data = value; }
        }

    }
}
