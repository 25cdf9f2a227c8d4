namespace CyroTro.Enum
{
    /// <summary>
    /// Engine protocol numbers the photo upload sends (the same numbers ImagePreview and the older
    /// CameraPreview send as literals).
    /// </summary>
    public static class TwMeetingApi
    {
        public const int TW_API_GET_USER_APPROACH_UPLOAD = 301;
        public const int TW_API_USER_SHOW_CAMERA_UPLOAD = 1013;
    }
}
