/// <summary>
/// A stage's settings: its level number, its time in seconds and how many kinds of sweet it deals.
/// </summary>
[System.Serializable]
public class QuestOrder {
	public int lv;
	public float lifeTime;
	public int itemCnt;
}
