/// <summary>
/// The stage layouts: one string a row, '.' an empty place and '*' a sweet, all rows of a stage as
/// long. quests holds each stage's QuestOrder, which the scene hands to GameManager.questOrder.
/// </summary>
public class GameStage {

	/// <summary>
	/// Index i is stage i + 1 and pairs with quests[i]. Sizes grow in groups of five: indexes 0-4
	/// are 5 by 5, 5-9 are 6 by 6, 10-14 are 7 by 7, 15-19 are 8 wide with 7 rows, and 20-24 are 8
	/// by 8. Each group keeps one order: full; four corners removed; one hole near the centre; one
	/// hole in the top and bottom rows; a '.' starting every other row from the first. So index 1
	/// has 25 - 4 = 21 places.
	/// </summary>
	public static string[][] stages = {
		new string[] { "*****", "*****", "*****", "*****", "*****" },
		new string[] { ".***.", "*****", "*****", "*****", ".***." },
		new string[] { "*****", "*****", "**.**", "*****", "*****" },
		new string[] { "**.**", "*****", "*****", "*****", "**.**" },
		new string[] { ".****", "*****", ".****", "*****", ".****" },
		new string[] { "******", "******", "******", "******", "******", "******" },
		new string[] { ".****.", "******", "******", "******", "******", ".****." },
		new string[] { "******", "******", "******", "***.**", "******", "******" },
		new string[] { "***.**", "******", "******", "******", "******", "***.**" },
		new string[] { ".*****", "******", ".*****", "******", ".*****", "******" },
		new string[] { "*******", "*******", "*******", "*******", "*******", "*******", "*******" },
		new string[] { ".*****.", "*******", "*******", "*******", "*******", "*******", ".*****." },
		new string[] { "*******", "*******", "*******", "***.***", "*******", "*******", "*******" },
		new string[] { "***.***", "*******", "*******", "*******", "*******", "*******", "***.***" },
		new string[] { ".******", "*******", ".******", "*******", ".******", "*******", ".******" },
		new string[] { "********", "********", "********", "********", "********", "********", "********" },
		new string[] { ".******.", "********", "********", "********", "********", "********", ".******." },
		new string[] { "********", "********", "********", "****.***", "********", "********", "********" },
		new string[] { "****.***", "********", "********", "********", "********", "********", "****.***" },
		new string[] { ".*******", "********", ".*******", "********", ".*******", "********", ".*******" },
		new string[] { "********", "********", "********", "********", "********", "********", "********", "********" },
		new string[] { ".******.", "********", "********", "********", "********", "********", "********", ".******." },
		new string[] { "********", "********", "********", "********", "****.***", "********", "********", "********" },
		new string[] { "****.***", "********", "********", "********", "********", "********", "********", "****.***" },
		new string[] { ".*******", "********", ".*******", "********", ".*******", "********", ".*******", "********" },
	};

	/// <summary>
	/// lv is the index plus one, and lifeTime falls by 2 a stage as 122 - 2 × lv, from 120 at lv 1
	/// to 72 at lv 25. itemCnt is 4 for lv 1-5, 5 for 6-15 and 6 for 16-25, so it steps up at the
	/// first 6 by 6 stage and the first 8-wide stage.
	/// </summary>
	public static QuestOrder[] quests = {
		new QuestOrder { lv = 1, lifeTime = 120, itemCnt = 4 },
		new QuestOrder { lv = 2, lifeTime = 118, itemCnt = 4 },
		new QuestOrder { lv = 3, lifeTime = 116, itemCnt = 4 },
		new QuestOrder { lv = 4, lifeTime = 114, itemCnt = 4 },
		new QuestOrder { lv = 5, lifeTime = 112, itemCnt = 4 },
		new QuestOrder { lv = 6, lifeTime = 110, itemCnt = 5 },
		new QuestOrder { lv = 7, lifeTime = 108, itemCnt = 5 },
		new QuestOrder { lv = 8, lifeTime = 106, itemCnt = 5 },
		new QuestOrder { lv = 9, lifeTime = 104, itemCnt = 5 },
		new QuestOrder { lv = 10, lifeTime = 102, itemCnt = 5 },
		new QuestOrder { lv = 11, lifeTime = 100, itemCnt = 5 },
		new QuestOrder { lv = 12, lifeTime = 98, itemCnt = 5 },
		new QuestOrder { lv = 13, lifeTime = 96, itemCnt = 5 },
		new QuestOrder { lv = 14, lifeTime = 94, itemCnt = 5 },
		new QuestOrder { lv = 15, lifeTime = 92, itemCnt = 5 },
		new QuestOrder { lv = 16, lifeTime = 90, itemCnt = 6 },
		new QuestOrder { lv = 17, lifeTime = 88, itemCnt = 6 },
		new QuestOrder { lv = 18, lifeTime = 86, itemCnt = 6 },
		new QuestOrder { lv = 19, lifeTime = 84, itemCnt = 6 },
		new QuestOrder { lv = 20, lifeTime = 82, itemCnt = 6 },
		new QuestOrder { lv = 21, lifeTime = 80, itemCnt = 6 },
		new QuestOrder { lv = 22, lifeTime = 78, itemCnt = 6 },
		new QuestOrder { lv = 23, lifeTime = 76, itemCnt = 6 },
		new QuestOrder { lv = 24, lifeTime = 74, itemCnt = 6 },
		new QuestOrder { lv = 25, lifeTime = 72, itemCnt = 6 },
	};
}
