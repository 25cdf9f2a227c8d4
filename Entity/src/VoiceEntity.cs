/*
 * Describes a voice call: a numeric caller/callee role, the call's outcome and a ContactInfo held
 * in MyContact.
 */
using CustomEnum;

namespace Entity
{
    /// <summary>
    /// Members start at 1, so a new VoiceInfo's Result is 0, which matches no named outcome.
    /// </summary>
    public enum VoiceResult
    {
        通话成功 = 1,
        对方没在线 = 2,
        对方忙 = 3,
        拒绝通话 = 4,
        通话结束 = 5,
        超时未接通 = 6
    }
    public class VoiceInfo : PropertyChangedBase
    {
        private int role;
        /// <summary>
        /// 0表示主叫,1被叫
        /// </summary>
        public int Role { get => role; set => role = value; }

        private VoiceResult result;
        /// <summary>
        /// 通话结果
        /// </summary>
        public VoiceResult Result { get => result; set => result = value; }

        public ContactInfo MyContact { get => myContact; set => myContact = value; }

        private ContactInfo myContact;
    }
}
