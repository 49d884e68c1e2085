/*
 * Constant string IDs for one leaderboard and five achievements, so callers use names instead of
 * raw strings.
 */
using UnityEngine;

public static class ShootnHuntClass {
	
	/// <summary>
	/// Const values are compiled into each caller, so changing one means rebuilding the code that
	/// uses it.
	/// </summary>
	public const string leaderboard_score = "CgkI59PkutUJEAIQBQ";
	public const string achievement_shoot_a_total_of_5000_targets_n_ducks = "CgkI59PkutUJEAIQBA";
	public const string achievement_hunt_100_ducks = "CgkI59PkutUJEAIQAA";
	public const string achievement_hunt_500_ducks = "CgkI59PkutUJEAIQAg";
	public const string achievement_shoot_500_targets = "CgkI59PkutUJEAIQAw";
	public const string achievement_shoot_100_targets = "CgkI59PkutUJEAIQAQ";
}
