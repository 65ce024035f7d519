// Part of a stand-in for the GREE SDK that lets the game's scripts run here: its sign-in only.
// No GREE service is reachable here, so no player is ever signed in.
namespace Gree
{
    public static class Authorizer
    {
        public static bool IsAuthorized()
        {
            return false;
        }
    }
}
