// The send states and the cancel command that SendImageDT names; the values are the ones
// SendFileDT uses for the same states and the same cancel message.
namespace Utility
{
    public enum FileTransferResultEnum
    {
        Sending = -1, Fail = 0, Success = 1, HasCancle = 2
    }

    public enum PipeMsgCmdEnum
    {
        CancleFileTransfor = 1019
    }
}
