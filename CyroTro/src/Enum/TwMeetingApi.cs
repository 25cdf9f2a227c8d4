namespace CyroTro.Enum
{
    /// <summary>
    /// Engine protocol numbers the photo upload sends (CameraPreview and ImagePreview; the older
    /// CameraPreview sends the same numbers as literals).
    /// </summary>
    public static class TwMeetingApi
    {
        public const int TW_API_GET_USER_APPROACH_UPLOAD = 301;
        public const int TW_API_USER_SHOW_CAMERA_UPLOAD = 1013;
    }
}
