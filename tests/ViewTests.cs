using System.IO.Pipes;
using System.Linq;
using System.Threading;
using DataCache;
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
        // Codes the 3D program handles itself: its SetClientAuthority and its heartbeat.
        Assert.Equal(-2, (int)EnumPipeSendAction.GetAuthority);
        Assert.Equal(6, (int)EnumPipeSendAction.Send);
        // The rest are chosen: distinct, and clear of the 3D program's own codes.
        var chosen = new[] { EnumPipeAction.Connected, EnumPipeAction.LoginSuccess, EnumPipeAction.Close };
        Assert.All(chosen, c => Assert.False((int)c >= -2 && (int)c <= 9));
        Assert.Equal(chosen.Length, chosen.Distinct().Count());
    }
}
