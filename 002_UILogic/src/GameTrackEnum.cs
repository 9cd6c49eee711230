// Token: 0x02000598 RID: 1432
public class GameTrackEnum
{
	// Token: 0x02000599 RID: 1433
	public enum QuestStatus
	{
		// Token: 0x04001B7B RID: 7035
		Start,
		// Token: 0x04001B7C RID: 7036
		Done,
		// Token: 0x04001B7D RID: 7037
		Fail
	}
}
