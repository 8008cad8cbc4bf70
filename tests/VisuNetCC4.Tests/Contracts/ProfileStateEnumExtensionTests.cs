/*
 * Runs the start and stop extension methods over every ProfileStateEnum value and over null.
 * Distinct drops members that share a value, so each state is tested once, and the expected arrays
 * follow value order.
 */
using System;
using System.Linq;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.Contracts
{
    public class ProfileStateEnumExtensionTests
    {
        private static readonly ProfileStateEnum?[] States = Enum.GetValues(typeof(ProfileStateEnum)).Cast<ProfileStateEnum?>().Distinct().ToArray();

        [Fact]
        public void OnlyIdleDisconnectedOrFailedProfileCanBeStarted()
        {
            var startable = States.Where(s => s.CanProfileBeStarted());

            Assert.Equal(new ProfileStateEnum?[] { ProfileStateEnum.Idle, ProfileStateEnum.Disconnected, ProfileStateEnum.ConnectionFailed }, startable);
            // A null state can be neither started nor stopped.
            Assert.False(((ProfileStateEnum?)null).CanProfileBeStarted());
        }

        [Fact]
        public void OnlyConnectingOrConnectedProfileCanBeStopped()
        {
            var stoppable = States.Where(s => s.CanProfileBeStopped());

            Assert.Equal(new ProfileStateEnum?[] { ProfileStateEnum.Connecting, ProfileStateEnum.Connected }, stoppable);
            Assert.False(((ProfileStateEnum?)null).CanProfileBeStopped());
        }
    }
}
