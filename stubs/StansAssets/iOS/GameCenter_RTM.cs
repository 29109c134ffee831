// Stand-in for GameCenter_RTM (Stan's Assets iOS Native): Game Center real-time matches; no player is signed in and there is no match, so data sent is logged and dropped.
using UnityEngine;

public class GameCenter_RTM : ISN_Singleton<GameCenter_RTM>
{
    public void SendDataToAll(byte[] data, GK_MatchSendDataMode dataMode)
    {
        int length = data == null ? 0 : data.Length;
        Debug.Log("[iOS Native] GameCenter_RTM.SendDataToAll(" + length + " bytes, " + dataMode + "): not connected");
    }
}
