/*
 * Plain holder for one message: an integer code, a flag named Utf8 and a string payload, with no
 * change notification and no checks on any value.
 */
namespace Entity
{
    public class PIPEDATA
    {
        private int code;
        private bool utf8;
        private string data; 
       
        public int Code
        {
            get { return code; }
            set { code = value; }
        }
        public bool Utf8
        {
            get { return utf8; }
            set { utf8 = value; }
        }
        public string Data
        {
            get { return data; }
            set { data = value; }
        }

    }
}
