// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (ISocialPlatform, ILocalUser, IUserProfile):
// the active platform is the one activated (GooglePlayGames.PlayGamesPlatform.Activate), Play Games by default.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void Authenticate(ILocalUser user, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static SocialPlatforms.ISocialPlatform s_active;
        public static SocialPlatforms.ISocialPlatform Active { get => s_active ?? GooglePlayGames.PlayGamesPlatform.Instance; set => s_active = value; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
    }
}
