/*
 * Signs the player in through Unity's Social API, with PlayGamesPlatform activated as its backend,
 * then reports achievements and leaderboard scores and opens the built-in achievement and
 * leaderboard screens. One instance is reached through the lazily resolved Instance property.
 * Start fills the enum-to-ID map and begins sign-in. ShowAchievements and ReportAchievement repeat
 * whichever of those steps has not yet happened, so they can run before Start. Sign-in and
 * reporting finish in callbacks that only log results or update cached completion flags.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// Set once PlayGamesPlatform.Activate has run, so later Authenticate calls skip activation.
	/// </summary>
	private bool _hasGameServicesBeenInitialized = false;
	/// <summary>
	/// Guards InitializeAchievementKeys, because Dictionary.Add throws on a key already present, so
	/// the map may be filled only once.
	/// </summary>
	private bool _achievementsInitialized = false;

	[System.Serializable]
	public class AchievementsInfo
	{
		public string AchievementID;
		public string Comments;
		public int AchievementScore;
		public AchievementTypes AchievementType;
		public bool Completed;
	}

	/// <summary>
	/// Cached per-achievement info; Authenticate only ever updates the Completed flag of entries
	/// whose AchievementID matches a loaded achievement.
	/// </summary>
	private List<AchievementsInfo> _achievements = new List<AchievementsInfo>();

	private AchievementManager() { }
	private static AchievementManager instance = null;

	/// <summary>
	/// Prefers an AchievementManager already in the scene; otherwise instantiates the
	/// "AchievementManager" prefab from Resources and takes its component. The result is cached in
	/// the static field.
	/// </summary>
	public static AchievementManager Instance {
		get {
			if ( instance == null ) {
				AchievementManager managerInScene = FindObjectOfType<AchievementManager>();
				if ( managerInScene != null ) {
					instance = managerInScene.GetComponent<AchievementManager>();
				}
				else {
					GameObject managerGO = Instantiate( Resources.Load( "AchievementManager" ) as GameObject );
					instance = managerGO.GetComponent<AchievementManager>();
				}

			}
			return instance;
		}
	}

    /// <summary>
    /// Maps each Achievements value to the ID string sent to the platform; a value missing here
    /// makes ReportAchievement throw KeyNotFoundException.
    /// </summary>
    private Dictionary<Achievements, string> AchievementKeys = new Dictionary<Achievements, string>();

	void Start()
	{
		if ( !_achievementsInitialized )
		{
			InitializeAchievementKeys();
		}


		Authenticate();
	}

    private void InitializeAchievementKeys()
    {
        AchievementKeys.Add(Achievements.Hard_Worker, "CgkIr7-_nd4NEAIQAQ");
		AchievementKeys.Add(Achievements.True_Warrior, "CgkIr7-_nd4NEAIQAg");
		AchievementKeys.Add(Achievements.True_Pacifist, "CgkIr7-_nd4NEAIQAw");
		AchievementKeys.Add(Achievements.Got_Light_Sword, "CgkIr7-_nd4NEAIQBA");
		AchievementKeys.Add(Achievements.Got_Light_Shield, "CgkIr7-_nd4NEAIQBQ");
		AchievementKeys.Add(Achievements.Balanced_Player, "CgkIr7-_nd4NEAIQBg");
		AchievementKeys.Add(Achievements.Chapter_1_Completed, "CgkIr7-_nd4NEAIQBw");
		AchievementKeys.Add(Achievements.Chapter_2_Completed, "CgkIr7-_nd4NEAIQCA");
		AchievementKeys.Add(Achievements.Chapter_3_Completed, "CgkIr7-_nd4NEAIQCQ");
        AchievementKeys.Add(Achievements.Chapter_4_Completed, "CgkIr7-_nd4NEAIQCg");
		 _achievementsInitialized = true;
	}

	public void Authenticate()
	{
		if ( !_hasGameServicesBeenInitialized ){
			PlayGamesPlatform.Activate();
			_hasGameServicesBeenInitialized = true;
		}

		Debug.Log( this.name + "Authenticating..." );
		if ( !Social.localUser.authenticated ) 
		{
			Social.localUser.Authenticate(( bool success ) =>
			{
				if ( success )
				{
					Debug.Log( "<color=lightblue>AchievementManager</color> :: User Authentication Successful" );

					// Completion states load only after a successful sign-in, and only when the
					// user was not already signed in. Each loaded achievement updates the first
					// cached entry with the same ID; unmatched ones are ignored.
					Social.LoadAchievements( (IAchievement[] achievements ) =>
					{
						Debug.Log( "<color=lightblue>AchievementManager</color> :: " + achievements.Length + "Achievements" );

						foreach ( IAchievement achievement in achievements )
						{
							for ( int a = 0; a < _achievements.Count; a++ )
							{
								if ( _achievements[a].AchievementID.Equals( achievement.id ) )
								{
									_achievements[a].Completed = achievement.completed;
									break;
								}
							}

						}

					});
				}
			});
		}
	}

	public void SignOut()
	{
		// Signing out with no authenticated user only logs an error.
		if ( Social.localUser.authenticated )
			PlayGamesPlatform.Instance.SignOut();
		else
			UnityEngine.Debug.LogError( "Trying to signing out when already signed out!" );
	}

	public void ShowAchievements()
	{
		if ( !Social.localUser.authenticated )
		{
			Authenticate();
		}

		if ( !_achievementsInitialized )
		{
			InitializeAchievementKeys();
		}

		Social.ShowAchievementsUI();
	}

    public void ReportAchievement(Achievements achievementID)
    {
		// Authenticate only starts sign-in and answers through a callback, so the report below is
		// sent without waiting for it.
		if ( !Social.localUser.authenticated )
		{
			Authenticate();
		}

		if ( !_achievementsInitialized )
		{
			InitializeAchievementKeys();
		}

        // 100 is the full progress percentage, which marks the achievement complete; the outcome
        // is only logged.
        Social.ReportProgress( AchievementKeys[achievementID], 100f, ( bool success ) =>
        {
            if ( success )
            {
                Debug.Log( "<color=lightblue>AchievementManager</color> :: Achievement [ " + AchievementKeys[achievementID] + " ] Reported" );
            }
            else
            {
                Debug.Log( "<color=lightblue>AchievementManager</color> :: Failed to report Achievement [ " + AchievementKeys[achievementID] + " ]" );
            }
        } );
    }

	public void ShowLeaderboards()
	{
		Social.ShowLeaderboardUI();
	}

    public void ReportScore(int score, LeaderBoards leaderBoard)
    {
        // The enum member's name is the leaderboard ID, so renaming a LeaderBoards member changes
        // which board receives the score.
        Social.ReportScore( score, leaderBoard.ToString(), ( bool success ) =>
         {
             if ( success )
             {
                 Debug.Log( "<color=lightblue>GameCenterManager</color> :: Score submission successfull to Leaderboard: " + leaderBoard.ToString() );
             }
             else
             {
                 Debug.Log( "<color=lightblue>GameCenterManager</color> :: Failed to report Score to Leaderboard: " + leaderBoard.ToString() );
             }
         } );
    }
}
