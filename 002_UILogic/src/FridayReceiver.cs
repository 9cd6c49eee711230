/*
 * Receives Friday SDK results as strings and forwards them to CashFlowManager. JsonMessgae parses
 * a JSON object with MiniJSON into the data dictionary and copies the known keys into
 * mFridayReturnData. It then branches on the parsed status to PayCompleted, PayFail or PayCancel,
 * each of which calls the matching CashFlowManager receiver. The struct holds one parsed reply and
 * is reset before each parse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct sFridayReturnData
{
    public eFridayStatus Status;
    public string ProductId;
    public int Amount;
    public string CustId;
    public string Sn;
    public string ErrorCode;

    /// <summary>
    /// 생성자 어차피 기본형 타입의 경우 bool 이거든..
    /// </summary>
    /// <param name="bol"></param>
    public sFridayReturnData(bool bol)
    {
        // The constructor and Clear set identical defaults; the bool argument is not read.
        this.Status = eFridayStatus.None;
        this.ProductId = string.Empty;
        this.Amount = 0;
        this.CustId = string.Empty;
        this.Sn = string.Empty;
        this.ErrorCode = string.Empty;
    }

    public void Clear()
    {
        this.Status = eFridayStatus.None;
        this.ProductId = string.Empty;
        this.Amount = 0;
        this.CustId = string.Empty;
        this.Sn = string.Empty;
        this.ErrorCode = string.Empty;
    }
}

public class FridayReceiver : MonoBehaviourEx
{

    #region 프라이데이 데이터 키값
    /// <summary>
    /// Matched case-sensitively against the JSON keys; keys not listed here are ignored.
    /// </summary>
    private const string DATAKEY_Status = "Status";
    private const string DATAKEY_ProductId = "ProductId";
    private const string DATAKEY_Amount = "Amount";
    private const string DATAKEY_CustId = "CustId";
    private const string DATAKEY_Sn = "Sn";
    private const string DATAKEY_ErrorCode = "ErrorCode";
    #endregion


    public sFridayReturnData mFridayReturnData = new sFridayReturnData(true);

    private Dictionary<string, object> data = new Dictionary<string, object>();

    public void PayCompleted(string result)
    {
        Singleton<CashFlowManager>.Inst.FridayReceiver(result);
    }

    public void PayCancel(string result)
    {
        Singleton<CashFlowManager>.Inst.FridayReceiverCancel(result);
    }

    public void PayFail(string result)
    {
        Singleton<CashFlowManager>.Inst.FridayReceiverFail(result);
    }

    public void Messgae(string msg)
    {
        Debug.LogError(msg);
    }

    public void JsonMessgae(string json)
    {
        Debug.Log(json);
        data.Clear();
        data = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

        JsonDataToFridayReturnData();
        SwichPayResult();
    }

    private void JsonDataToFridayReturnData()
    {
        // Reset first, so a key missing from this reply keeps its default; for example, no Status
        // key leaves None.
        mFridayReturnData.Clear();

        foreach (var key in data.Keys)
        {
            // Each key is converted in its own try, so a bad value reports PayFail("Convert
            // Error") and the loop continues with the remaining keys; SwichPayResult still runs
            // afterwards and can report again.
            try
            {
                switch (key)
                {
                    case DATAKEY_Status: mFridayReturnData.Status = (eFridayStatus)GUtil.ToInt(data[DATAKEY_Status]); break;
                    case DATAKEY_ProductId: mFridayReturnData.ProductId = data[DATAKEY_ProductId].ToString(); break;
                    case DATAKEY_Amount: mFridayReturnData.Amount = GUtil.ToInt(data[DATAKEY_Amount]); break;
                    case DATAKEY_CustId: mFridayReturnData.CustId = data[DATAKEY_CustId].ToString(); break;
                    case DATAKEY_Sn: mFridayReturnData.Sn = data[DATAKEY_Sn].ToString(); break;
                    case DATAKEY_ErrorCode: mFridayReturnData.ErrorCode = data[DATAKEY_ErrorCode].ToString(); break;
                }
            }
            catch (Exception exe)
            {
                Debug.LogError("JsonDataToFridayReturnData Error:" + exe.Message);
                PayFail("Convert Error");
            }
        }
    }

    private void SwichPayResult()
    {

        // Status None, from a missing or failed Status key, falls into the default branch together
        // with Error.
        switch (mFridayReturnData.Status)
        {
            //결제에 성공했다면 
            case eFridayStatus.Success:
                // Only success passes the serial number; the other branches pass the status name,
                // such as "Fail".
                PayCompleted(mFridayReturnData.Sn); break;
            case eFridayStatus.Fail:
                PayFail(mFridayReturnData.Status.ToString()); break;
            case eFridayStatus.Cancel:
                PayCancel(mFridayReturnData.Status.ToString()); break;
            case eFridayStatus.Error:
            default:
                PayFail(mFridayReturnData.Status.ToString());
                ShowFridayError();
                break;
        }
    }

    private void ShowFridayError()
    {

    }


    private object GetDateValue(string Key)
    {
        // A missing key gives an empty string, not null.
        if (data.ContainsKey(Key))
            return data[Key];

        return string.Empty;
    }

}
