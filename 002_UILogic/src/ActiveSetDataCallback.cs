/// <summary>
/// Answer to HeroData.GetOpenAct: whether the activity data came, and the activity id.
/// </summary>
public delegate void ActiveSetDataCallback(bool success, ushort actId);
