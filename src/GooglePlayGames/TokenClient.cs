/*
 * Token client: gives the email directly or through a status-code callback, plus an access token,
 * an ID token for a server client id, and a rationale setter.
 */
using System;
namespace GooglePlayGames
{
	internal interface TokenClient
	{
		string GetEmail();
		void GetEmail(Action<GooglePlayGames.BasicApi.CommonStatusCodes, string> callback);
		string GetAccessToken();
		void GetIdToken(string serverClientId, Action<string> idTokenCallback);
		void SetRationale(string rationale);
	}
}
