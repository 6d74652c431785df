namespace TortaVo.Common.Function
{
    /// <summary>
    /// 局域网收发状态（SocketManager 经 SetState 事件通知主窗体）
    /// </summary>
    public enum TransmitState
    {
        Receiving,
        ReceiveError,
        Sending,
        SendCompleted,
        SendError
    }
}
