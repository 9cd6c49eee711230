/*
 * Pairs a timestamp with a message string for one faction news entry.
 */
using System;

public struct FactionNewsInfoData
{
    public DateTime InfoTime;	//事件發生時間
    public string Information;	//事件訊息
}
