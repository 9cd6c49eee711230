using System;

/// <summary>
/// BingoSys's answers (49-1..4; the layouts are inferred from what the board reads after each
/// request, NetNumbers.md):
/// 49-1 (ChangeBingoMap): the new board, MAX_BINGO_COUNT BingoData_C indices (bytes).
/// 49-2 (SetDoubleProtocol): the coins left (dword); the double's flag comes as a flag (18-2).
/// 49-3 (UseCoin; also the bingo's state after the login): the coins (dword), the coins inserted
/// (byte), then the board as 49-1's.
/// 49-4 (PlayBingo): the light's runs (count byte, then the BingoData_C index won and a bingo
/// bool each), the prizes (count byte, sPrizeReward each), then the balance they changed (value
/// kind byte, dword).
/// </summary>
public partial class BingoSys
{
    public void RecMsg_ChangeMap(ref TNetMsg Msg)
    {
        SetBingoMap(ref Msg);
        ShowBingoMap();
        RefreshBingoButton();
    }

    public void RecMsg_Double(ref TNetMsg Msg)
    {
        bingoCoin = TPacket.GetBufToDWord(ref Msg.Value);
        UpdateBingoCoinShow();
        SetBingoUI(EBingo_Status.Ready);
    }

    public void RecMsg_UseCoin(ref TNetMsg Msg)
    {
        bingoCoin = TPacket.GetBufToDWord(ref Msg.Value);
        insertCount = TPacket.GetBufToByte(ref Msg.Value);
        insertCountShow = insertCount;
        SetBingoMap(ref Msg);
        UpdateBingoCoinShow();
        SetBingoUI(HaveInsertCoin() ? EBingo_Status.Ready : EBingo_Status.NotReady);
        ShowBingoMap();
    }

    public void RecMsg_Play(ref TNetMsg Msg)
    {
        rewardCount = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < rewardCount; i++)
        {
            bingoIdx = TPacket.GetBufToByte(ref Msg.Value);
            getBingoAy[i] = TPacket.GetBufToByte(ref Msg.Value) != 0;
            infoRewardAy[i] = Singleton<GData>.Inst.GetBingoData(bingoIdx);
            // The light stops on a shown cell holding the index won (the board is shuffled here),
            // one an earlier run of this spin has not taken.
            rewardIdxAy[i] = 0;
            foreach (var cell in infoMapDic)
            {
                if (cell.Value.Idx == bingoIdx && Array.IndexOf(rewardIdxAy, (byte)cell.Key, 0, i) < 0)
                {
                    rewardIdxAy[i] = (byte)cell.Key;
                    break;
                }
            }
        }
        SetRewardRes(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value));
        byte valueKind = TPacket.GetBufToByte(ref Msg.Value);
        Singleton<StoreSys>.Inst.SetItemValue(valueKind, TPacket.GetBufToDWord(ref Msg.Value));
        SetBingoUI(EBingo_Status.Move);
    }

    /// <summary>The board's cells from an answer, laid out as UI094 shows them.</summary>
    private void SetBingoMap(ref TNetMsg Msg)
    {
        for (int i = 0; i < bingoMapIdxAy.Length; i++)
        {
            bingoMapIdxAy[i] = TPacket.GetBufToByte(ref Msg.Value);
        }
        infoMapAy = GetBingoMapFromServer();
        GetShowBingoMapFromServer();
    }
}
