using System.Windows.Media;

namespace Entity
{
    /// <summary>
    /// One piece of a draft message: text, an image or a file.
    /// </summary>
    public class CPData
    {
        public string Txt { get; set; }
        public ImageSource Img { get; set; }
        public string FilePath { get; set; }
    }
}
