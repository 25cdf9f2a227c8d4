namespace Common
{
    /// <summary>
    /// Pipe codes of View/Pipe/PipeHelper (imported there with `using static Common.Enum`). It
    /// lives in the View assembly so that it does not hide System.Enum inside Common.
    /// EventNNNN and GetHandler (0) are the codes the 3D program sends; the others are listed in
    /// the README (pipe code values chosen here).
    /// </summary>
    public static class Enum
    {
        /// <summary>
        /// Codes received from the 3D program.
        /// </summary>
        public enum EnumPipeAction
        {
            GetHandler = 0, Connected = 10, LoginSuccess = 11, Close = 1, RelativelySitaution = 20,
            Event110 = 110, Event300 = 300, Event301 = 301, Event302 = 302, Event303 = 303, Event304 = 304,
            Event305 = 305, Event3997 = 3997, Event3999 = 3999, Event4000 = 4000, Event4001 = 4001, Event4002 = 4002,
            Event4003 = 4003, Event4004 = 4004, Event4005 = 4005, Event4006 = 4006, Event4007 = 4007, Event4008 = 4008,
            Event4009 = 4009, Event4010 = 4010, Event4011 = 4011, Event4012 = 4012, Event4013 = 4013, Event4014 = 4014,
            Event4015 = 4015, Event4016 = 4016, Event4017 = 4017, Event4018 = 4018, Event4019 = 4019, Event4020 = 4020,
            Event4021 = 4021, Event4022 = 4022, Event4023 = 4023, Event4024 = 4024, Event4025 = 4025, Event4026 = 4026,
            Event4027 = 4027, Event4028 = 4028, Event4030 = 4030, Event4031 = 4031, Event4032 = 4032, Event4033 = 4033,
            Event4034 = 4034, Event4035 = 4035, Event4036 = 4036, Event4037 = 4037, Event4040 = 4040, Event4041 = 4041,
            Event4042 = 4042, Event4043 = 4043, Event4045 = 4045, Event4060 = 4060, Event4061 = 4061, Event4066 = 4066,
            Event4080 = 4080, Event4081 = 4081, Event4082 = 4082, Event4083 = 4083, Event4084 = 4084, Event4085 = 4085,
            Event4086 = 4086, Event4087 = 4087, Event4088 = 4088, Event4089 = 4089, Event4090 = 4090, Event4091 = 4091,
            Event4092 = 4092, Event4093 = 4093, Event4100 = 4100, Event4101 = 4101, Event4102 = 4102, Event4103 = 4103,
            Event4104 = 4104, Event4105 = 4105, Event4106 = 4106, Event4107 = 4107, Event4108 = 4108, Event4109 = 4109,
            Event4110 = 4110, Event4111 = 4111, Event4112 = 4112, Event4113 = 4113, Event4115 = 4115, Event4116 = 4116,
            Event4118 = 4118, Event4119 = 4119, Event4120 = 4120, Event4121 = 4121
        }

        /// <summary>
        /// Codes sent to the 3D program: the answer to Connected (its SetClientAuthority) and the
        /// heartbeat (its HeartBeat).
        /// </summary>
        public enum EnumPipeSendAction
        {
            GetAuthority = -2, Send = 6
        }
    }
}
