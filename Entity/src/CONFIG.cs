namespace Entity
{
    /// <summary>
    /// The contents of CBSConfig.xml.
    /// </summary>
    public class CONFIG
    {
        public CLIENTINFO MyClientInfo { get; set; }
        public MEETINGMAINLOCATION MyMeetingMainLocation { get; set; }
    }
}
