/// <summary>
/// Character kinds; AchievementManager indexes boss kill counters by this order.
/// </summary>
public enum CharacterType
{
	Orc_Hero,
	Bomb_Goblin,
	Orc_Hero_Wizard,
	Troll_Hero,
	Stone_Golem,
	Skeleton_Hero,
	Oculus,
}
