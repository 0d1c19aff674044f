/*
 * Implements Unity's ISocialPlatform with members that do nothing. No callback is ever invoked,
 * the Create methods and localUser return null, and GetLoading reports false. Activate installs
 * the shared instance as Social.Active and creates a GameObject named "KongregateManager" holding
 * a KongregatePlatform component. Code written against Social therefore keeps running with no
 * service behind it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

class KongregatePlatform : MonoBehaviour, ISocialPlatform
{
    private static KongregatePlatform sInstance = null;
    private GameObject thisGameObject;
    /// <summary>
    /// Created on first access; Activate goes through this getter, so sInstance is set before its
    /// thisGameObject field is assigned.
    /// </summary>
    public static KongregatePlatform Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new KongregatePlatform();
            }

            return sInstance;
        }

    }

    public static KongregatePlatform Activate()
    {
        Social.Active = Instance;
        GameObject managerObject = new GameObject("KongregateManager");
        sInstance.thisGameObject = managerObject;
        managerObject.AddComponent<KongregatePlatform>();
        return Instance;
    }

    #region ISocialPlatform implementation

    /// <summary>
    /// The callback is never called, so a caller that waits on it will not go on.
    /// </summary>
    public void Authenticate(ILocalUser user, System.Action<bool> callback)
    {
    }

    public IAchievement CreateAchievement()
    {
        return null;
    }

    public ILeaderboard CreateLeaderboard()
    {
        return null;
    }

    public bool GetLoading(ILeaderboard board)
    {
        return false;
    }

    public void LoadAchievementDescriptions(System.Action<IAchievementDescription[]> callback)
    {
    }

    public void LoadAchievements(System.Action<IAchievement[]> callback)
    {
    }

    public void LoadFriends(ILocalUser user, System.Action<bool> callback)
    {
    }

    public void LoadScores(ILeaderboard board, System.Action<bool> callback)
    {
    }

    public void LoadScores(string leaderboardID, System.Action<IScore[]> callback)
    {
    }

    public void LoadUsers(string[] userIDs, System.Action<IUserProfile[]> callback)
    {
    }

    public void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
    {
    }

    public void ReportScore(long score, string board, System.Action<bool> callback)
    {
    }

    public void ShowAchievementsUI()
    {
    }

    public void ShowLeaderboardUI()
    {
    }

    public ILocalUser localUser
    {
        get
        {
            return null;
        }
    }
    #endregion
}
