/// <summary>
/// Holds three integer arrays of hero experience, ranks and rank-up requirements, which Unity can
/// serialize.
/// </summary>
[System.Serializable]
public class HeroLevelInfo
{
   public int[] heroExperience;
   public int[] heroRank;
   public int[] requiredToRankUp;
}
