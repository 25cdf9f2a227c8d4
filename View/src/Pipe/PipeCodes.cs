// Pipe codes that View's files name and no file declares. Values that another file shows
// (the same message sent under a number elsewhere) are taken from there; the others are chosen
// here, distinct and clear of the codes 1-9 and -2 that the 3D program handles itself. The README
// lists them all ("Pipe code values chosen here").
namespace View.Pipe
{
    public enum SendCommand
    {
        FreeEnter = 1003, ChangeMeetingRoomState = 1046, OfficeCancelRequest = 1103, OfficeConfirmEntering = 1104
    }

    public enum PipeCommand
    {
        RestoreMainWindow = 4, SetOfficeAreaLock = 1003
    }

    public static class PipeContentCode
    {
        public const int ContactClick = 1006, UserNavigation = 1007, UserCall = 1009;
    }

    public static class PipeMessageType
    {
        public const int SinkMicphoneOpen = 1109, SinkMicphoneClose = 1110, SinkPutDownAllHand = 1111;
    }

    public enum CS_S4_PE
    {
        Proto_CS_GetUserDetailInfoReq = 1006
    }

    public enum ClientAuthorityType
    {
        General = 0
    }

    public enum CommandDefine
    {
        SendDocFileTransfer = 1105, SendGroupDocFileTransfer = 1106, GetDocFileTransfer = 1107, GetGroupDocFileTransfer = 1108,
        SendChatMessage = 1114, SendGroupChatMessage = 1115
    }

    public enum FileTransferResult
    {
        Complete = 1
    }
}

namespace View
{
    public class EventClass
    {
        public enum ElmentEvents
        {
            LanguageNotify = 9, UpLoadFile = 1013
        }

        public enum SystemCommonEvent
        {
            Language = 1102
        }
    }
}

namespace View.Base
{
    public static class CapabilityEnum
    {
        public const int Menu_MeetingRooms = 1015, Menu_OtherArea = 1101, EnterMeetingOpa = 1003, EnterMeetingRoomApply = 1046, CloseHomePageAllWin = 1113;
    }
}
