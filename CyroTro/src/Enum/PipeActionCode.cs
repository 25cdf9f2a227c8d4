namespace CyroTro.Enum
{
    /// <summary>
    /// Codes the 2D program sends that this program handles itself (values as in the older
    /// DrareRa pipe; SetClientAuthority takes the -2 that it parsed as a number). Every other code
    /// goes to the engine.
    /// </summary>
    public enum PipeActionCode
    {
        SetClientAuthority = -2,
        Exit3d = 1,
        LiveShow = 2,
        OutLiveShow = 3,
        ShowMainWindow = 4,
        CloseCameraSelection = 5,
        HeartBeat = 6,
        ChangeCamera = 7,
        DestroyMainWindow = 8,
        Language = 9
    }
}
