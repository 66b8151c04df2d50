/*
 * Measures the player's progress toward every configured achievement and reports it to the game
 * services as a percentage from 0 to 100. Initialize copies the serialized List into a static
 * array, which the static accessors and CheckAchievements read. Update runs the check about every
 * 30 seconds.
 */
using UnityEngine;

public class Achievements: XMLImportSingleton<Achievements>
{
    private const float CHECK_SECONDS = 30.0f;


	//Component
	public Achievement[] List;
    private static float sSeconds;


	private static Achievement[] sAchievements = null;

	public static Achievement[] GetAchievements()
	{
		return sAchievements;
	}

	public static Achievement GetAchievement(int iIndex)
	{
		// Returns null for an index outside the array instead of throwing.
		return (0 <= iIndex && iIndex < sAchievements.Length) ? sAchievements[iIndex] : null;
	}

	public static void CheckAchievements()
	{
		EL_GameServices nGameServices = EL_GameServices.GetInstance();
		// Without a game services instance, nothing is measured or reported.
		if (nGameServices == null)
		{
			return;
		}

		Player nPlayer = Player.GetMyself();
		int nAccumulatedCoin = nPlayer.GetAccumulatedCoin();
		float nLongDistance = nPlayer.GetLongDistance();
		int nHighScore = nPlayer.GetHighScore();

		// nEquipmentNum counts every board, wear and collar, unlocked or not, and is the
		// denominator for ALL_EQUIPMENT_UNLOCK.
		int nEquipmentNum = 0;
		int nUnlockNum = 0;

		int nUnlockedBoardNum = 0;
		foreach (Board nBoard in Boards.GetInstance().GetBoards())
		{
			if (nBoard.IsUnlocked())
				nUnlockedBoardNum++;
			nEquipmentNum++;
		}

		int nUnlockedWearNum = 0;
		foreach (Wear nWear in Wears.GetInstance().GetWears())
		{
			if (nWear.IsUnlocked())
				nUnlockedWearNum++;
			nEquipmentNum++;
		}
		
		int nUnlockedCollarNum = 0;
		foreach (Collar nCollar in Collars.GetInstance().GetCollars())
		{
			if (nCollar.IsUnlocked())
				nUnlockedCollarNum++;
			nEquipmentNum++;
		}
		
		nUnlockNum += nUnlockedBoardNum;
		nUnlockNum += nUnlockedWearNum;
		nUnlockNum += nUnlockedCollarNum;
		
		foreach (Achievement nAchievement in sAchievements)
		{
			switch (nAchievement.Type)
			{
			case AchievementType.COIN:
				// Progress is the count divided by the target, times 100, clamped: 250 coins
				// against a Parameter of 1000 gives 25, and 1500 coins gives 100. A Parameter of 0
				// with a positive count divides to infinity, which the clamp turns into 100.
				float nPercentCoin = Mathf.Clamp((float)nAccumulatedCoin / (float)nAchievement.Parameter * 100.0f, 0.0f, 100.0f);
				nGameServices.ReportAchievement(nAchievement.GetReportID(), nPercentCoin);
				break;
			case AchievementType.DISTANCE:
				float nPercentDistance = Mathf.Clamp(nLongDistance / nAchievement.Parameter * 100.0f, 0.0f, 100.0f);
				nGameServices.ReportAchievement(nAchievement.GetReportID(), nPercentDistance);
				break;
			case AchievementType.BOARD:
				float nPercentBoard = Mathf.Clamp((float)nUnlockedBoardNum / (float)nAchievement.Parameter * 100.0f, 0.0f, 100.0f);
				nGameServices.ReportAchievement(nAchievement.GetReportID(), nPercentBoard);
				break;
			case AchievementType.WEAR:
				float nPercentWare = Mathf.Clamp((float)nUnlockedWearNum / (float)nAchievement.Parameter * 100.0f, 0.0f, 100.0f);
				nGameServices.ReportAchievement(nAchievement.GetReportID(), nPercentWare);
				break;
			case AchievementType.COLLAR:
				float nPercentcollar = Mathf.Clamp((float)nUnlockedCollarNum / (float)nAchievement.Parameter * 100.0f, 0.0f, 100.0f);
				nGameServices.ReportAchievement(nAchievement.GetReportID(), nPercentcollar);
				break;
			case AchievementType.UNLOCK:
				// Parameter here selects a stage. The report is all or nothing, and an unknown
				// stage sends no report.
				Stage nStage = Stages.GetInstance().GetStage(nAchievement.Parameter);
				if (nStage != null)
				{
					float nPercentUnlock = nStage.IsUnlocked() ? 100.0f : 0.0f;
					nGameServices.ReportAchievement(nAchievement.GetReportID(), nPercentUnlock);
				}
				break;
			case AchievementType.SCORE:
				float nPercentScore = Mathf.Clamp((float)nHighScore / (float)nAchievement.Parameter * 100.0f, 0.0f, 100.0f);
				nGameServices.ReportAchievement(nAchievement.GetReportID(), nPercentScore);
				break;
			case AchievementType.ALL_EQUIPMENT_UNLOCK:
				// For example, 3 of 5 boards, 2 of 4 wears and 1 of 3 collars unlocked gives 6 of
				// 12, reported as 50.
				float nPercentAll = Mathf.Clamp((float)nUnlockNum / (float)nEquipmentNum * 100.0f, 0.0f, 100.0f);
				nGameServices.ReportAchievement(nAchievement.GetReportID(), nPercentAll);
				break;
			}
		}
	}
	
	protected override void Initialize()
	{
		sAchievements = this.List;
        sSeconds = 0.0f;
	}

	private void Update()
	{
        // The frame that reaches 30 seconds runs the check without adding its own delta, then the
        // timer restarts from zero.
        if (sSeconds >= CHECK_SECONDS)
        {
		    CheckAchievements();
            sSeconds = 0.0f;
        }
        else
        {
            sSeconds += Time.deltaTime;
        }
	}
}
