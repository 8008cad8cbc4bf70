using System.IO;
using System.Runtime.Serialization;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.Contracts
{
    public class EnterMaintenanceModeResponseTests
    {
        [Fact]
        public void EachResponseCarriesItsOutcomeOverTheWire()
        {
            var serializer = new DataContractSerializer(typeof(EnterMaintenanceModeResponse));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, EnterMaintenanceModeResponse.FailedBecauseIncorrectPassword);
            stream.Position = 0;

            var received = (EnterMaintenanceModeResponse)serializer.ReadObject(stream);

            Assert.False(received.WasSuccessful);
            Assert.Equal(EnterMaintenanceModeFailedReasonCode.IncorrectPassword, received.ReasonCode);
            Assert.True(EnterMaintenanceModeResponse.Successful.WasSuccessful);
            Assert.Equal(EnterMaintenanceModeFailedReasonCode.AlreadyInMaintenanceMode, EnterMaintenanceModeResponse.FailedBecauseAlreadyInMaintenanceMode.ReasonCode);
            Assert.Equal(EnterMaintenanceModeFailedReasonCode.OperatorOverrode, EnterMaintenanceModeResponse.FailedBecauseOperatorOverrode.ReasonCode);
            Assert.False(EnterMaintenanceModeResponse.FailedBecauseOperatorOverrode.WasSuccessful);
        }

        [Fact]
        public void ChangingOneResponseLeavesTheNextUntouched()
        {
            EnterMaintenanceModeResponse.Successful.WasSuccessful = false;

            Assert.True(EnterMaintenanceModeResponse.Successful.WasSuccessful);
        }
    }
}
