// Stand-in for the sign-in and cloud save service (CloudOnce): never signed in.
namespace CloudOnce
{
    public static class Cloud
    {
        public static bool IsSignedIn => false;
    }
}
