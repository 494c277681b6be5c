// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (ISocialPlatform, ILocalUser):
// the active platform is the one activated (GooglePlayGames.PlayGamesPlatform.Activate), Play Games by default.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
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
