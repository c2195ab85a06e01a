// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): plain headless version; one file imports the namespace, no member is used.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
    }
}
