/*
 * Names chat message kinds as sent/received pairs plus a time marker: text is 0–1, voice through
 * image 4–9, PrintMessageTime 3 and Default -1.
 */
using CustomEnum;
using Newtonsoft.Json;

namespace Entity
{
    public enum MessageType
    {
        TextMessage_SendToPeople,
        TextMessage_PeopleSendToMe,
        VoiceMessage_SendToPeople = 4,
        VoiceMessage_PeopleSendToMe,
        FileMessage_SendToPeople,
        FileMessage_PeopleSendToMe,
        ImageMessage_SendToPeople,
        ImageMessage_PeopleSendToMe,
        PrintMessageTime=3,
        Default = -1
    }
}
