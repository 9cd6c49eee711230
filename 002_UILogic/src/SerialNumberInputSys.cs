/*
 * Collects a serial number, and for card kinds a password, then packs it into a request for the
 * chosen redemption kind. OpenUI passes the kind to the input screen as an integer parameter, and
 * the screen fills SerialNumber and PassWord before one of the send methods runs. Each send method
 * checks its own input rule and shows a notice instead of sending when the rule fails.
 */
using UnityEngine;

public class SerialNumberInputSys : Singleton<SerialNumberInputSys>
{
	/// <summary>
	/// Values start at 2 after None, so MyCard is 2, NineCard 3, ChangePrize 4 and MobilePhone 5;
	/// the numeric value is sent as a word.
	/// </summary>
	public enum eSNKind
	{
		None,
		MyCard = 2,
		NineCard,
		ChangePrize,
		MobilePhone
	}

	public readonly Vector2 ORIGINAL_POS = new Vector2(0f, 70f);

	public readonly Vector2 ONE_FIELD_POS = Vector2.zero;

	public readonly byte MYCARD_LIMIT = 16;

	public readonly byte NINECARD_LIMIT = 10;

	public readonly byte CHANGE_PRIZE_LIMITE = 13;

	public readonly byte MOBILE_PHONE_LIMITE = 10;

	public string SerialNumber = string.Empty;

	public string PassWord = string.Empty;

	private readonly int ANDROID_PLATFORM = 1;

	private readonly int IOS_PLATFORM = 2;

	private UI093_SerialNumberInput UI
	{
		get
		{
			return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.SerialNumberInput) as UI093_SerialNumberInput;
		}
	}

	public void OpenUI(SerialNumberInputSys.eSNKind Kind)
	{
		MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.SerialNumberInput, new int[]
		{
			GUtil.ToInt<SerialNumberInputSys.eSNKind>(Kind)
		});
	}

	public void NineCardProtocal()
	{
		this.CardProtocal(SerialNumberInputSys.eSNKind.NineCard);
	}

	public void MyCardProtocal()
	{
		this.CardProtocal(SerialNumberInputSys.eSNKind.MyCard);
	}

	/// <summary>
	/// Blocks the send only when both the serial and the password are empty; the packet carries the
	/// kind, then the serial, then the password.
	/// </summary>
	public void CardProtocal(SerialNumberInputSys.eSNKind cardKind)
	{
		if (this.CheckMechanism())
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeLow, GText.Get(38228u, new string[0]));
			return;
		}
		TPacket.PushWord(GUtil.ToUshort<SerialNumberInputSys.eSNKind>(cardKind));
		TPacket.PushString(this.SerialNumber);
		TPacket.PushString(this.PassWord);
		GSocket.SendMsg(1, 100, true, null);
	}

	public void ChangePrize()
	{
		if (string.IsNullOrEmpty(this.SerialNumber))
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeLow, GText.Get(38228u, new string[0]));
			return;
		}
		// The platform sent is always the Android value 1, followed by the package name and the
		// serial.
		string packageName = PackageNameUtil.PackageName;
		TPacket.PushDWord((int)this.ANDROID_PLATFORM);
		TPacket.PushString(packageName);
		TPacket.PushString(this.SerialNumber);
		GSocket.SendMsg(1, 111, true, null);
	}

	/// <summary>
	/// Rejects numbers that are empty or shorter than 10 characters, and also stops when flag 195
	/// is already set.
	/// </summary>
	public void MobilePhoneProtocal()
	{
		if (this.CheckMobilePhone())
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeLow, GText.Get(240174u, new string[0]));
			return;
		}
		if (Singleton<GPlayerData>.Inst.CheckFlagAy(195))
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeLow, GText.Get(240175u, new string[0]));
			return;
		}
		TPacket.PushString(this.SerialNumber);
		GSocket.SendMsg(15, 104, true, null);
	}

	private bool CheckMechanism()
	{
		return string.IsNullOrEmpty(this.SerialNumber) && string.IsNullOrEmpty(this.PassWord);
	}

	public bool CheckMobilePhone()
	{
		return string.IsNullOrEmpty(this.SerialNumber) || (int)this.SerialNumber.Length < (int)this.MOBILE_PHONE_LIMITE;
	}
}
