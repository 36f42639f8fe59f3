/*
 * Holds achievement and leaderboard id strings as const fields in one static class, so callers
 * refer to each id by name. Because they are const, each value is copied into every use site at
 * compile time, so code in another assembly keeps the old value until it is rebuilt.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;

namespace GPGS
{
	/**
	 * BallCatch.cs
	 * @brief 表記で使用する定数
	 */
	public static class BallCatch
	{
		/// <summary>
		/// There are seventeen achievement_ constants; each is its own literal id string, and none
		/// is derived from another.
		/// </summary>
		public const string achievement_nice_start = "YOUR_ACHIEVEMENT_ID_NICE_START";		
		public const string achievement_go_go_go = "YOUR_ACHIEVEMENT_ID_GO_GO_GO";		
		public const string achievement_need_for_speed = "YOUR_ACHIEVEMENT_ID_NEED_FOR_SPEED";		
		public const string achievement_insane_ = "YOUR_ACHIEVEMENT_ID_INSANE";		
		public const string achievement_i_cant_believe_it = "YOUR_ACHIEVEMENT_ID_I_CANT_BELIEVE_IT";		
		public const string achievement_are_you_god = "YOUR_ACHIEVEMENT_ID_ARE_YOU_GOD";		
		public const string achievement_are_you_kidding_me = "YOUR_ACHIEVEMENT_ID_ARE_YOU_KIDDING_ME";		
		public const string achievement_score_2000 = "YOUR_ACHIEVEMENT_ID_SCORE_2000";		
		public const string achievement_score_3000 = "YOUR_ACHIEVEMENT_ID_SCORE_3000";		
		public const string achievement_score_5000 = "YOUR_ACHIEVEMENT_ID_SCORE_5000";		
		public const string achievement_is_it_fun = "YOUR_ACHIEVEMENT_ID_IS_IT_FUN";		
		public const string achievement_keep_going_ = "YOUR_ACHIEVEMENT_ID_KEEP_GOING";		
		public const string achievement_you_were_addicted = "YOUR_ACHIEVEMENT_ID_YOU_WERE_ADDICTED";		
		public const string achievement_do_you_keep_thinking = "YOUR_ACHIEVEMENT_ID_DO_YOU_KEEP_THINKING";		
		public const string achievement_thank_you_player_thank_you = "YOUR_ACHIEVEMENT_ID_THANK_YOU";		
		public const string achievement_game_500 = "YOUR_ACHIEVEMENT_ID_GAME_500";		
		public const string achievement_game_1000 = "YOUR_ACHIEVEMENT_ID_GAME_1000";		
		/// <summary>
		/// This is the only leaderboard id in the class.
		/// </summary>
		public const string leaderboard_scoretest = "YOUR_LEADERBOARD_ID_SCORETEST";
	}
}
