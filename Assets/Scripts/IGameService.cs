/*
 * Declares a game-services contract: setup from a GameObject, player checks, leaderboard and
 * achievement calls, and an icon; fetch methods return nothing directly.
 */
using UnityEngine;


public interface IGameService
{
	void Init( GameObject thisGo );
	bool IsPlayerAuthenticated();
	
	bool IsPlayerUnderage();
	
	void GetFriends( string leaderboard );

	void ShowNativeLeaderboard( string leaderboard );

	void PostScore( int score, string leaderboard );

	void GetScores( string leaderboard );

	void PostAchievement( string name, float percent );
	
	void ShowNativeAchievement();

	Texture2D getGameServiceIcon();
}
