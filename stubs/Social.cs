// Stand-in for Unity's Social API and the Google Play Games plug-in behind it (GooglePlayGames):
// no server is asked; the player signs in at once, and scores, achievements and the leaderboard
// and achievement screens print what they are given.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		Texture2D image { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		readonly Texture2D blankImage = new Texture2D(1, 1);

		public bool authenticated { get; internal set; }

		/// <summary>
		/// Always "Player" here, whatever account signs in; the Play Games plug-in gives the
		/// signed-in player's own name.
		/// </summary>
		public string userName { get { return "Player"; } }

		public Texture2D image { get { return blankImage; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("[play games] signed in as " + userName);
			callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// Stays null until PlayGamesPlatform.Activate sets it, so any Social call before that
		/// throws NullReferenceException here. Unity's Social.Active instead falls back to a
		/// default platform.
		/// </summary>
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }

		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();

		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("[play games] score " + score + " to " + board);
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("[play games] achievement " + achievementID + " at " + progress);
			callback(true);
		}

		public void ShowAchievementsUI() { Debug.Log("[play games] achievement screen opens"); }

		public void ShowLeaderboardUI() { Debug.Log("[play games] leaderboard screen opens"); }

		public void SignOut()
		{
			user.authenticated = false;
			Debug.Log("[play games] signed out");
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { }

	public class PlayerStats { }
}

// Namespaces that the plug-in files in src/ open; a type keeps each one.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	internal static class Namespace { }
}

namespace GooglePlayGames.OurUtils
{
	internal static class Namespace { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}
