/*
 * Checks how VisuNetCCClient builds service addresses and picks a WCF endpoint. Endpoints and
 * Endpoint build an in-memory ServiceEndpointCollection with one endpoint per contract type, all
 * at the same net.tcp address, so the selection runs on descriptions alone. The tests check which
 * endpoint comes back and how its binding's timeouts, message quota and clock-skew tolerance are
 * set.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using VisuNetCC4.Infrastructure.Services;
using VisuNetCC4.ServiceClient;
using VisuNetLanroLin4ServiceClient.Interfaces;
using Xunit;

namespace VisuNetCC4.Tests.Communication
{
    public class VisuNetCCClientTests
    {
        [Fact]
        public void ServiceAndMetadataAddressesAreBuiltFromHostAndPort()
        {
            // Without a port, the default 8023 is used.
            Assert.Equal("net.tcp://panel-1:8023/VisuNetCC4Service", VisuNetCCClient.GetServiceAddress("panel-1").AbsoluteUri);
            // An explicit port replaces the default, and Append adds the metadata path.
            Assert.Equal("net.tcp://127.0.0.1:9000/VisuNetCC4Service/mex", VisuNetCCClient.GetServiceAddress("127.0.0.1", 9000).Append("/mex").AbsoluteUri);
            // An empty host gives no address and no exception.
            Assert.Null(VisuNetCCClient.GetServiceAddress(string.Empty));
        }

        [Fact]
        public void EndpointIsChosenByContractNameAndNamespace()
        {
            var endpoints = Endpoints(
                Endpoint(typeof(ILanroLin5UploadServiceClient), new NetTcpBinding(SecurityMode.None) { TransferMode = TransferMode.Streamed }),
                Endpoint(typeof(ILanroLin4ServiceClient), new NetTcpBinding(SecurityMode.None) { TransferMode = TransferMode.Streamed }));

            // Matched by the contract's name and namespace, so the second endpoint is chosen even
            // though both use the same kind of binding.
            var endpoint = VisuNetCCClient.GetEndpointForServiceInterface(endpoints, typeof(ILanroLin4ServiceClient));

            Assert.Same(endpoints[1], endpoint);
            // The returned binding's timeouts are rewritten: five minutes to send, and the
            // settings service's OpenCloseTimeout, in seconds, to open.
            Assert.Equal(TimeSpan.FromMinutes(5), endpoint.Binding.SendTimeout);
            Assert.Equal(TimeSpan.FromSeconds(VisuNetCCSettingsService.Instance.OpenCloseTimeout), endpoint.Binding.OpenTimeout);
            Assert.True(VisuNetCCClient.IsInterfaceSupported(endpoints, typeof(ILanroLin5UploadServiceClient)));
            Assert.False(VisuNetCCClient.IsInterfaceSupported(endpoints, typeof(ILanroLin4MaintenanceServiceClient)));
            // Asking for a contract that no endpoint has throws.
            Assert.Throws<InvalidOperationException>(() => VisuNetCCClient.GetEndpointForServiceInterface(endpoints, typeof(ILanroLin4MaintenanceServiceClient)));
        }

        [Fact]
        public void BufferedMessageSecurityEndpointGetsLargeQuotasAndTolerantClockSkew()
        {
            // A buffered binding with message security and user-name credentials, which comes back
            // as a CustomBinding.
            var binding = new NetTcpBinding(SecurityMode.Message);
            binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
            var endpoints = Endpoints(Endpoint(typeof(ILanroLin4ServiceClient), binding));

            var endpoint = VisuNetCCClient.GetEndpointForServiceInterface(endpoints, typeof(ILanroLin4ServiceClient));

            var security = ((CustomBinding)endpoint.Binding).Elements.Find<SymmetricSecurityBindingElement>();
            // The clock-skew tolerance on the symmetric security element is widened to twelve
            // days.
            Assert.Equal(TimeSpan.FromDays(12), security.LocalClientSettings.MaxClockSkew);
            // Checked on the original binding object, so the quota is set on the binding that was
            // passed in.
            Assert.Equal(10000000, binding.MaxReceivedMessageSize);
        }

        private static ServiceEndpointCollection Endpoints(params ServiceEndpoint[] endpoints)
        {
            // A fresh ServiceDescription supplies an empty endpoint collection to fill.
            var collection = new ServiceDescription().Endpoints;
            foreach (var endpoint in endpoints)
            {
                collection.Add(endpoint);
            }

            return collection;
        }

        private static ServiceEndpoint Endpoint(Type contract, Binding binding)
        {
            return new ServiceEndpoint(ContractDescription.GetContract(contract), binding,
                new EndpointAddress("net.tcp://127.0.0.1:8023/VisuNetCC4Service"));
        }
    }
}
