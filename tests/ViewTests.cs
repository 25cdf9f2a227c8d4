using System.IO.Pipes;
using System.Linq;
using System.Threading;
using DataCache;
using CyroTro.Enum;
using View.Base;
using View.Pipe;
using Xunit;
using static Common.Enum;

// DataCacheBase.PipeSend is one static: these tests share the DataCache collection.
[Collection("DataCache")]
public class ViewTests
{
    [Fact]
    public void PipeServerHandsItsSenderToTheCaches()
    {
        new Thread(() => PipeHelper.Instance.InitPipe()) { IsBackground = true }.Start();
        using var client = new NamedPipeClientStream(".", "6d7cfb4573123f0f94555596674413dd", PipeDirection.InOut);
        // InitPipe sets PipeSend before it waits for the 3D program, so a DC's SendMessage
        // (AddressBookDC sends 1015, 1053, ...) goes out on this pipe.
        client.Connect(5000);
        Assert.Same(PipeHelper.Instance, DataCacheBase.PipeSend.Target);
        Assert.Equal(nameof(PipeHelper.SendPipeContent), DataCacheBase.PipeSend.Method.Name);
    }

    [Fact]
    public void PipeCodesFollowTheThreeDProgram()
    {
        foreach (var name in System.Enum.GetNames(typeof(EnumPipeAction)).Where(n => n.StartsWith("Event")))
            Assert.Equal(int.Parse(name.Substring(5)), (int)System.Enum.Parse<EnumPipeAction>(name));
        Assert.Equal(0, (int)EnumPipeAction.GetHandler);
        // The 3D window's close is cancelled and left to the 2D program (TDWindow sends 1).
        Assert.Equal(1, (int)EnumPipeAction.Close);
        // Codes the 3D program handles itself.
        Assert.Equal((int)PipeActionCode.SetClientAuthority, (int)EnumPipeSendAction.GetAuthority);
        Assert.Equal((int)PipeActionCode.HeartBeat, (int)EnumPipeSendAction.Send);
        Assert.Equal((int)PipeActionCode.ShowMainWindow, (int)PipeCommand.RestoreMainWindow);
        Assert.Equal((int)PipeActionCode.Language, (int)View.EventClass.ElmentEvents.LanguageNotify);
        // The chosen ones stay clear of them.
        var own = System.Enum.GetValues<PipeActionCode>().Select(c => (int)c);
        var chosen = new[] { (int)EnumPipeAction.Connected, (int)EnumPipeAction.LoginSuccess,
            (int)SendCommand.OfficeCancelRequest, (int)SendCommand.OfficeConfirmEntering, (int)CommandDefine.SendDocFileTransfer,
            PipeMessageType.SinkMicphoneOpen, CapabilityEnum.Menu_OtherArea, CapabilityEnum.CloseHomePageAllWin,
            (int)PipeHelper.EnumPipeType.PlaySongByCycle, (int)View.EventClass.SystemCommonEvent.Language };
        Assert.Empty(chosen.Intersect(own));
    }
}
