// Stand-in for Meeting3D, the native scene engine's C++/CLI wrapper (and the meeting server behind
// it), which is not served. It accepts every call, draws nothing and raises no events by itself.
namespace Meeting3D
{
    public unsafe class twMeeting3DInterface
    {
        public void Create(sbyte* path) { }
        public void SetMeeting3DEventListener(twMeeting3DEventListener listener) { }
        public bool InitView(ulong hwnd, uint width, uint height) { return true; }
        public void SendEvent(int protocol, sbyte* data) { }
        public void Run() { }
        public void CloseView() { }
        public void StartLiveShow(sbyte* name, sbyte* url) { }
        public void ExitLiveShow() { }
        public void ResizeView(uint width, uint height) { }
        public void Resume() { }
        public void OnMouseLeftDown(int x, int y) { }
        public void OnMouseLeftUp(int x, int y) { }
        public void OnMouseRightDown(int x, int y) { }
        public void OnMouseRightUp(int x, int y) { }
        public void OnMouseMove(int x, int y) { }
        public void OnWheel(int x, int y, int notches) { }
        public void OnCharacter(sbyte c) { }
        public void OnKeyDown(int key) { }
        public void OnKeyUp(int key) { }
    }

    /// <summary>One engine event: its protocol number and its text payload.</summary>
    public unsafe class twMeeting3DEvent
    {
        private readonly int protocol;
        private readonly sbyte* data;

        public twMeeting3DEvent(int protocol, sbyte* data)
        {
            this.protocol = protocol;
            this.data = data;
        }

        public int GetPacketProtocol() { return protocol; }
        public sbyte* ReadString() { return data; }
    }

    public class twMeeting3DEventListener
    {
        public virtual void OnEvent(twMeeting3DEvent e) { }
    }
}
