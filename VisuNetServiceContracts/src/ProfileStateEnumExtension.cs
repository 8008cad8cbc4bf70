/*
 * Extension methods on a nullable profile state that decide whether a start or stop action
 * applies.
 */
using VisuNetServiceContracts.DataTypes;

namespace VisuNetServiceContracts
{
    public static class ProfileStateEnumExtension
    {
        /// <summary>
        /// True only for NotConnected, Disconnected and ConnectionFailed. Null and every other
        /// state fall to the default case and give false.
        /// </summary>
        public static bool CanProfileBeStarted(this ProfileStateEnum? state)
        {
            switch (state)
            {
                case ProfileStateEnum.NotConnected:
                case ProfileStateEnum.Disconnected:
                case ProfileStateEnum.ConnectionFailed:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// True only while Connecting or Connected. Null falls to the default case and returns
        /// false.
        /// </summary>
        public static bool CanProfileBeStopped(this ProfileStateEnum? state)
        {
            switch (state)
            {
                case ProfileStateEnum.Connecting:
                case ProfileStateEnum.Connected:
                    return true;

                default:
                    return false;
            }
        }
    }
}
