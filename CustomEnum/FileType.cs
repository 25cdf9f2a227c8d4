namespace CustomEnum
{
    /// <summary>
    /// File kinds by lower-case extension; FileHelper matches a file's extension against these names.
    /// </summary>
    public enum FileType
    {
        unknown, mp3, wma, wav, asf, avi, flv, wmv, mp4, rmvb, jpg, jpeg, png, bmp, tif, gif, txt, doc, docx, xls, xlsx, pdf, ppt, pptx, zip, rar
    }
}
